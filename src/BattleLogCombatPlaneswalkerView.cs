/*
 * Holds the damage, name and health labels of one attacked player's row and exposes them
 * read-only, so the combat entry view can fill them.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BattleLogCombatPlaneswalkerView : MonoBehaviour {

	[SerializeField] private TextMeshProUGUI _damage;
	[SerializeField] private TextMeshProUGUI _name;
	[SerializeField] private TextMeshProUGUI _health;

	public TextMeshProUGUI Health
	{
		get
		{
			return _health;
		}
	}

	public TextMeshProUGUI Damage
	{
		get
		{
			return _damage;
		}
	}

	public TextMeshProUGUI Name
	{
		get
		{
			return _name;
		}
	}
}
