/*
 * Slides an edit panel in and out with tween groups: Show chooses the edit or read-only top bar
 * and plays the up tween, Hide plays the down tween. Each coroutine ends when its tween stops
 * playing.
 */
using System.Collections;
using Lorrorio.Tween;
using UnityEngine;

public class UGUIEditView : MonoBehaviour
{
	[SerializeField]
	private GameObject _tabEditMode;

	[SerializeField]
	[ShowName]
	private TweenGroup _moveUpTween;
	[SerializeField]
	[ShowName]
	private TweenGroup _moveDownTween;

	[SerializeField]
	private GameObject _editTopBar;

	[SerializeField]
	private GameObject _readOnlyTopBar;
	

	public IEnumerator Show(bool showReadOnly = false)
	{
		_tabEditMode.SetActive(!showReadOnly);
		_editTopBar.SetActive(!showReadOnly);
		_readOnlyTopBar.SetActive(showReadOnly);
		StartFromCurrentValue(_moveUpTween, true);
		_moveUpTween.PlayGroup();
		while (_moveUpTween.IsPlaying)
		{
			yield return null;
		}
		StartFromCurrentValue(_moveUpTween, false);
	}

	public IEnumerator Hide()
	{
		StartFromCurrentValue(_moveDownTween, true);
		_moveDownTween.PlayGroup();
		while (_moveDownTween.IsPlaying)
		{
			yield return null;
		}
		StartFromCurrentValue(_moveDownTween, false);
	}

	/// <summary>
	/// Sets startFromCurrentValue on every tween parameter; it is enabled only while a tween plays,
	/// so motion starts from the panel's current position.
	/// </summary>
	private void StartFromCurrentValue(TweenGroup group, bool value)
	{
		foreach (var i in group.tweenParameter)
		{
			i.startFromCurrentValue = value;
		}
	}
}
