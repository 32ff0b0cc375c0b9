/*
 * Shows counts for six mana colors in separate labels and animates mana gains. SetMana copies each
 * ManaData field into its matching label. DoAnimateManaGain goes through the matches of a
 * MatchResult. For each match it points the shared gain tween at the parent of that color's label
 * and starts the tween as a CoreTask.
 */
using UnityEngine;
using UnityEngine.UI;

using PRIDEREN.Data;

using Lorrorio.Core;
using Lorrorio.Tween;

using System.Collections;
using PRIDEREN.Model;
using System.Collections.Generic;

public class UGUIManaPoolView : MonoBehaviour
{

	#region Private members
	#region Inspector
	[SerializeField]
	private RectTransform _manaPool;

	[SerializeField][ShowName]
	private TweenGroup _onManaGain;

	[SerializeField]
	private Text _whiteManaCount;

	[SerializeField]
	private Text _blueManaCount;

	[SerializeField]
	private Text _blackManaCount;

	[SerializeField]
	private Text _redManaCount;

	[SerializeField]
	private Text _greenManaCount;

	[SerializeField]
	private Text _colorlessManaCount;
	#endregion

	private bool _active;
	#endregion

	#region MonoBehaviour methods
	public void Start()
	{
	}
	#endregion

	#region Public methods
	public void SetMana(ManaData mana)
	{
		_greenManaCount.text = mana.Green.ToString();
		_redManaCount.text = mana.Red.ToString();
		_blueManaCount.text = mana.Blue.ToString();
		_blackManaCount.text = mana.Black.ToString();
		_whiteManaCount.text = mana.White.ToString();
		_colorlessManaCount.text = mana.Colorless.ToString();
	}

	public IEnumerator DoAnimateManaGain(MatchResult matchResult)
	{
		List<Match> matches = matchResult.Matches;

		for(int i = 0; i < matches.Count; ++i)
		{
			// A color with no case leaves the target as the previous match set it.
			switch (matches[i].Color)
			{
				case ManaColor.Green:
					// One shared tween group is used for every match. Its first parameter is
					// retargeted before each task is made.
					_onManaGain.tweenParameter[0].target = _greenManaCount.transform.parent;
					break;
				case ManaColor.Red:
					_onManaGain.tweenParameter[0].target = _redManaCount.transform.parent;
					break;
				case ManaColor.Blue:
					_onManaGain.tweenParameter[0].target = _blueManaCount.transform.parent;
					break;
				case ManaColor.Black:
					_onManaGain.tweenParameter[0].target = _blackManaCount.transform.parent;
					break;
				case ManaColor.White:
					_onManaGain.tweenParameter[0].target = _whiteManaCount.transform.parent;
					break;
				case ManaColor.Colorless:
					_onManaGain.tweenParameter[0].target = _colorlessManaCount.transform.parent;
					break;
			}

			// PlayAndWait is wrapped in a CoreTask, which starts as a coroutine only when Prime
			// returns true.
			CoreTask task = CoreTask.Wrap(_onManaGain.PlayAndWait());
			if(task.Prime())
			{
				StartCoroutine(task);
			}
		}

		// The method never waits on the tasks, so a caller yielding on it resumes right away.
		// Three matches start three tasks in the same frame.
		yield break;
	}
	#endregion
}
