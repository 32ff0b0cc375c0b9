namespace Lorrorio.UI
{
	using System;
	using UnityEngine;
	using UnityEngine.UI;
	using UnityEngine.EventSystems;

	/// <summary>
	/// Base for rows created by ListViewController, which sets Index and Controller before use.
	/// </summary>
	[DisallowMultipleComponent]
	public abstract class ListViewItemBase : Selectable, IPointerClickHandler
	{
		/// <summary>
		///  The height of the current item, directly read from the transfrom.
		/// </summary>
		public float ItemHeight
		{
			get
			{
				// Read live from the RectTransform, so the prefab's height defines the row
				// spacing.
				return (transform as RectTransform).GetHeight();
			}
		}

		/// <summary>
		///  Tells which index the item is in the list, which is directly linked to the data list.
		/// </summary>
		public int Index
		{
			get;
			set;
		}

		/// <summary>
		///  Initialization function that tells the controller on which the list of data is based on.
		/// </summary>
		public IListViewController Controller
		{
			get;
			set;
		}

		public bool Selected
		{
			get
			{
				return _isSelected;
			}

			set
			{
				_isSelected = value;
			}
		}

		public UnityEngine.UI.Image m_pRowImage;

		private bool _isSelected = false;

		public void OnPointerClick(PointerEventData eventData)
		{
			// Controller selection runs before the row's own handling; a row not created by a
			// controller has no Controller.
			Controller.OnItemClicked(this, eventData);
			OnPointerClickCustom(eventData);
		}

		protected virtual void OnPointerClickCustom(PointerEventData eventData)
		{
		}
	}
}
