/*
 * Shows several messages in one widget by stacking child views, one per message, under a list and
 * rotating through them. AddMessage instantiates a child from the prefab and records it. Start
 * launches a coroutine that, every _delayBetweenCycle seconds, brings the next child to the front
 * and copies its title, message and call-to-action buttons into this view's shared header fields.
 * LoadContent and UnloadContent are passed on to every recorded child.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.UI;
using Lorrorio.Tween;
using System.Collections.Generic;
using System.Linq;
using Lorrorio.Core.Generic;
using PRIDEREN.Data;

namespace PRIDEREN.View
{
public class ActivityLogWidgetMultipleMessageView : ActivityLogWidgetViewBase
{
	#region Inspector Properties
	[SerializeField]
	private RectTransform _list;

	[SerializeField]
	private TweenGroup _cycleTweenIn;

	[ShowName]
	[SerializeField]
	private TweenGroup _cycleTweenOut;

	[SerializeField]
	private GameObject _childPrefab;

	[SerializeField]
	private Text _title;

	[SerializeField]
	private Text _message;

	[SerializeField]
	private Button _callToAction1;

	[SerializeField]
	private Button _callToAction2;

	[SerializeField]
	private Text _callToAction1Text;

	[SerializeField]
	private Text _callToAction2Text;

	[SerializeField]
	private float _delayBetweenCycle = 2.0f;
	#endregion

	#region Private Properties
	private List<ActivityLogWidgetMultipleMessageChild> _children = new List<ActivityLogWidgetMultipleMessageChild>();
	#endregion
	#region Public Methods
	public void AddMessage(ActivityLogMessageData messageData)
	{
		var childGO = GameObject.Instantiate(_childPrefab);
		var child = childGO.GetComponent<ActivityLogWidgetMultipleMessageChild>();
		child.SetData(messageData);
		_children.Add(child);
		// Passing false keeps the prefab's local layout values relative to _list instead of
		// preserving its world position.
		childGO.transform.SetParent(_list, false);
	}
	#endregion

	#region Private Concatenation
	private void Start()
	{
		StartCoroutine(CycleMessages());
	}

	public override void LoadContent()
	{
		base.LoadContent();
		// Each child starts its own background download here, so the views load together rather
		// than one at a time as they are cycled.
		foreach(var child in _children)
		{
			child.LoadContent();
		}
	}

	public override void UnloadContent()
	{
		base.UnloadContent();
		foreach(var child in _children)
		{
			child.UnloadContent();
		}
	}

	private void RefreshData(ActivityLogMessageData messageData)
	{
		_title.text = messageData.Title;
		_message.text = messageData.Message;
		SetCallToAction(_callToAction1, _callToAction1Text, messageData.CallToAction1, ActivityLogWidgetFactory.Instance.CreateCallToActionCallback(messageData.CallToAction1, string.Empty, string.Empty, null, ReferralType.None));
		SetCallToAction(_callToAction2, _callToAction2Text, messageData.CallToAction2, ActivityLogWidgetFactory.Instance.CreateCallToActionCallback(messageData.CallToAction2, string.Empty, string.Empty, null, ReferralType.None));
	}

	public void SetCallToAction(Button button, Text text, CallToActionData data, UnityAction action)
	{
		if (data == null || data.Type == CallToActionType.None)
			button.gameObject.SetActive(false);
		else
		{
			button.gameObject.SetActive(true);
			if (text != null)
			{
				// Text is chosen from the user's locale entry, or else from the first entry in the
				// map. Plain data.Text is assigned as is, without a localization lookup.
				if (data.TextLocalizationMap != null)
				{
					var userLocale = Lorrorio.Localization.Localization.GetLocale();
					if (data.TextLocalizationMap.ContainsKey(userLocale))
					{
						// Localized (matching user locale) message.
						text.text = data.TextLocalizationMap[userLocale];
					}
					else
					{
						// Use the first message in the map.
						text.text = data.TextLocalizationMap.First().Value;
					}
				}
				else if (data.Text != null)
				{
					text.text = data.Text;
				}
			}
		}
		// Listeners are cleared on every refresh, even for a hidden button, so a click runs only
		// the current message's action and not the actions of earlier cycles.
		button.onClick.RemoveAllListeners();
		if (action != null)
		{
			button.onClick.AddListener(action);
		}
	}
	private IEnumerator CycleMessages()
	{
		int i = 0;
		while(true)
		{
			// The index is advanced before it is used. With three children the order is 1, 2, 0,
			// 1, and so on; with one child it wraps to 0 each time.
			i++;
			if (i >= _children.Count)
			{
				i = 0;
			}

			var view = _children[i];
			view.Background.color = new Color(1f, 1f, 1f, 1f);
			// The last sibling under _list is drawn on top, so this child covers the others.
			view.transform.SetAsLastSibling();
			RefreshData(view.MessageData);
			yield return new WaitForSeconds(_delayBetweenCycle);
		}
	}
	#endregion
}
}
