/*
 * Showcase entry for a card, with a title, a type icon and a row of colour swatches that SetColor
 * rebuilds from mana data.
 */
using System.Collections.Generic;
using Lorrorio.Core.Extensions;
using PRIDEREN.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
	public class UGUIShowcaseCardView : UGUIShowcaseItemView
	{
		[SerializeField]
		private TextMeshProUGUI _title;
		[SerializeField]
		private Image _typeIcon;
		[SerializeField]
		private Transform _colorRoot;
		[SerializeField]
		private GameObject _colorPrefab;

		public TextMeshProUGUI Title
		{
			get { return _title; }
		}

		public Image TypeIcon
		{
			get { return _typeIcon; }
		}

		/// <summary>
		/// Removes any earlier swatches, then adds one _colorPrefab instance per colour returned by
		/// ManaUtilities.GetCardColors. The prefab needs a UGUIDeckColorView, and the instances are
		/// parented without keeping world position.
		/// </summary>
		public void SetColor(ManaData manaData)
		{
			_colorRoot.DestroyAllChildrenImmediate();

			List<Color> colors = ManaUtilities.GetCardColors(manaData);

			foreach (var color in colors)
			{
				GameObject temp = Instantiate(_colorPrefab) as GameObject;
				temp.GetComponent<UGUIDeckColorView>().SetDeckColor(color);

				RectTransform tempRect = temp.GetComponent<RectTransform>();
				tempRect.SetParent(_colorRoot, false);
			}
		}
	}
}
