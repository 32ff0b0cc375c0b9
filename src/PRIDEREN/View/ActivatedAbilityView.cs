using PRIDEREN.Model;
using TMPro;
using UnityEngine;

namespace PRIDEREN.View
{
	/// <summary>
	/// The overlay of an ability or support gem: its countdown or shield, the reinforced and
	/// ability-ready marks, the card-back mark, and the owner's side colouring.
	/// </summary>
	public class ActivatedAbilityView : MonoBehaviour
	{
		[SerializeField] private GameObject _countdownRoot;
		[SerializeField] private TextMeshProUGUI _countdownText;
		[SerializeField] private GameObject _shieldRoot;
		[SerializeField] private TextMeshProUGUI _shieldText;
		[SerializeField] private GameObject _reinforced;
		[SerializeField] private GameObject _abilityReady;
		[SerializeField] private GameObject _cardBackSide;
		[SerializeField] private Renderer[] _sideRenderers;

		public void ShowCountdown()
		{
			_countdownRoot.SetActive(true);
		}

		public void HideCountdown()
		{
			_countdownRoot.SetActive(false);
		}

		public void SetCountdown(string countdown)
		{
			_shieldRoot.SetActive(false);
			_countdownRoot.SetActive(true);
			_countdownText.text = countdown;
		}

		/// <summary>
		/// The card is the support the shield belongs to, or null for an ability's shield.
		/// </summary>
		public void SetShield(int shield, Card card)
		{
			_countdownRoot.SetActive(false);
			_shieldRoot.SetActive(true);
			_shieldText.text = shield.ToString();
		}

		public void SetReinforced(bool reinforced)
		{
			_reinforced.SetActive(reinforced);
		}

		public void SetAbilityReady(bool ready)
		{
			_abilityReady.SetActive(ready);
		}

		public void SetCardBackSide(bool backSide)
		{
			_cardBackSide.SetActive(backSide);
		}

		/// <summary>
		/// The left side is the human player's: its gems take the player's material.
		/// </summary>
		public void SetSide(bool leftSide)
		{
			BoardViewFactory factory = Lorrorio.Core.SingletonBehaviour<BoardViewFactory>.Instance;
			Material material = leftSide ? factory.GetPlayerControlledActivatedAbilityMaterial() : factory.GetOpponentControlledActivatedAbilityMaterial();
			if (_sideRenderers == null || material == null)
				return;
			for (int i = 0; i < _sideRenderers.Length; ++i)
				if (_sideRenderers[i] != null)
					_sideRenderers[i].material = material;
		}
	}
}
