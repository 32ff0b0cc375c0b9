using PRIDEREN;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PRIDEREN.View
{
	/// <summary>
	/// One day of the daily rewards: its icon (and booster icon), the amount, and its state:
	/// collected, out of reach this month, to come, ready to collect (its button raises
	/// CollectEvent), or loading while the claim runs.
	/// </summary>
	public class ActivityLogDailyRewardItemView : MonoBehaviour
	{
		[SerializeField] private RawImage _icon;
		[SerializeField] private RawImage _boosterIcon;
		[SerializeField] private TextMeshProUGUI _count;
		[SerializeField] private GameObject _complete;
		[SerializeField] private GameObject _disabled;
		[SerializeField] private GameObject _toCollect;
		[SerializeField] private GameObject _loading;
		[SerializeField] private GameObject _special;
		[SerializeField] private Button _collectButton;

		private readonly UnityEvent _collectEvent = new UnityEvent();

		public RawImage Icon { get { return _icon; } }
		public RawImage BoosterIcon { get { return _boosterIcon; } }
		public UnityEvent CollectEvent { get { return _collectEvent; } }
		public ArtManager.Texture2DRequest IconArtRequest { get; set; }
		public ArtManager.Texture2DRequest BoosterArtRequest { get; set; }

		private void Awake()
		{
			_collectButton.onClick.AddListener(_collectEvent.Invoke);
		}

		/// <summary>
		/// rect is the icon's area in the texture, in pixels.
		/// </summary>
		public void SetIcon(Texture2D texture, Rect rect)
		{
			_icon.texture = texture;
			if (texture != null && texture.width > 0 && texture.height > 0)
				_icon.uvRect = new Rect(rect.x / texture.width, rect.y / texture.height, rect.width / texture.width, rect.height / texture.height);
		}

		public void SetCount(int count)
		{
			_count.text = count > 0 ? count.ToString() : string.Empty;
		}

		/// <summary>
		/// An extra reward of a day shows no amount of its own; it is reached once the player's
		/// daily index gets to that day.
		/// </summary>
		public void SetExtraRewardCount(int dailyRewardIndex, int index)
		{
			_count.text = string.Empty;
			_complete.SetActive(index < dailyRewardIndex);
		}

		public void SetSpecial(bool special)
		{
			_special.SetActive(special);
		}

		private void SetState(bool complete, bool disabled, bool toCollect, bool loading)
		{
			_complete.SetActive(complete);
			_disabled.SetActive(disabled);
			_toCollect.SetActive(toCollect);
			_loading.SetActive(loading);
			_collectButton.interactable = toCollect;
		}

		public void SetComplete()
		{
			SetState(true, false, false, false);
		}

		public void SetDisabled()
		{
			SetState(false, true, false, false);
		}

		public void SetNormal()
		{
			SetState(false, false, false, false);
		}

		public void SetToCollect()
		{
			SetState(false, false, true, false);
		}

		public void SetLoading()
		{
			SetState(false, false, false, true);
		}
	}
}
