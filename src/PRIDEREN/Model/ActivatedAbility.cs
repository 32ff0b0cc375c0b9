/*
 * Holds the per-battle counters of one ability: an active flag, a cooldown, a countdown, a shield
 * and a trap release. The countdown and shield start from the ability's filter values Count and
 * Toughness, and the trap from Counters. Every Subtract method stops at zero and ignores negative
 * amounts with a warning. Most members read _ability.Data, so Ability must be set before they are
 * used.
 */
using PRIDEREN.Controller;
using UnityEngine;
using Lorrorio.Core;

namespace PRIDEREN.Model
{
	public class ActivatedAbility : CoreMonoBehaviour
	{
		private bool _active;
		public bool IsActive { get { return _active; } }

		private Ability _ability;
		public Ability Ability
		{
			get { return _ability; }
			set { _ability = value; }
		}

		private int _cooldown;
		public bool IsOnCooldown { get { return _cooldown > 0; } }
		public int Cooldown { get { return _cooldown; } }

		private int _countdown;
		public int Countdown { get { return _countdown; } }

		private int _shield;
		public int Shield { get { return _shield; } }

		/// <summary>
		/// A Count of null or 0 means no countdown. For example, with Count 3, subtracting 2 and
		/// then 2 clamps _countdown at 0, so IsCountdownComplete turns true.
		/// </summary>
		public bool HasCountdown { get { return (_ability.Data.Filter.Count != null) && (_ability.Data.Filter.Count.Value > 0); } }
		public bool IsCountdownComplete { get { return HasCountdown && (_countdown <= 0); } }

		public bool HasShield { get { return _shield > 0; } }

		private bool _trapReleased;
		/// <summary>
		/// The trap comes from a positive Counters value until it is released by setting false;
		/// setting true only clears the release and still needs Counters above 0.
		/// </summary>
		public bool IsTrapped { get { return !_trapReleased && (_ability.Data.Filter.Counters != null) && (_ability.Data.Filter.Counters.Value > 0); } set { _trapReleased = !value; } }

		public bool IsAdapted { get { return (_ability.Data.Filter.ConvertedCost != null) && (_ability.Data.Filter.ConvertedCost.Value > 0); } }

		public void SetActive(bool active)
		{
			_active = active;
		}

		/// <summary>
		/// If Count is null, the previous _countdown is kept.
		/// </summary>
		public void ResetCountdown()
		{
			if (_ability.Data.Filter.Count != null)
				_countdown = _ability.Data.Filter.Count.Value;
		}

		public void SubtractCountdown(int amount)
		{
			if (amount < 0)
			{
				Debug.LogWarning("[Ability] SubtractCountdown called with a negative value");
				return;
			}

			_countdown -= amount;
			if (_countdown < 0)
				_countdown = 0;
		}

		public void AddCooldown(int amount)
		{
			if (amount < 0)
			{
				Debug.LogWarning("[Ability] AddCooldown called with a negative value");
				return;
			}

			// The cooldown has no upper limit.
			_cooldown += amount;
		}

		public void SubtractCooldown(int amount)
		{
			if (amount < 0)
			{
				Debug.LogWarning("[Ability] SubtractCooldown called with a negative value");
				return;
			}

			_cooldown -= amount;
			if (_cooldown < 0)
				_cooldown = 0;
		}

		public void ResetShield()
		{
			if (_ability.Data.Filter.Toughness != null)
				_shield = _ability.Data.Filter.Toughness.Value;
		}

		public void SubtractShield(int amount)
		{
			if (amount < 0)
			{
				Debug.LogWarning("[Ability] SubtractShield called with a negative value");
				return;
			}

			_shield -= amount;
			if (_shield < 0)
				_shield = 0;
		}

		/// <summary>
		/// Reads the card's controller directly, so an override set through Ability.Controller is
		/// not used here.
		/// </summary>
		public PlayerController GetOwner()
		{
			if (this.Ability != null && this.Ability.Card != null)
				return this.Ability.Card.Controller;

			return null;
		}
	}
}
