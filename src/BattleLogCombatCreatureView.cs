/*
 * Holds four TextMeshPro labels assigned in the Unity Inspector for one creature in a battle-log
 * combat row: power, toughness, damage and name. Read-only properties hand them out so other code
 * can set their text.
 */
using UnityEngine;
using TMPro;

public class BattleLogCombatCreatureView : MonoBehaviour 
{
    [SerializeField]
    private TextMeshProUGUI _power;
    [SerializeField]
    private TextMeshProUGUI _toughness;
    [SerializeField]
    private TextMeshProUGUI _damage;
    [SerializeField]
    private TextMeshProUGUI _name;

    public TextMeshProUGUI Power
    {
        get
        {
            return _power;
        }
    }

    public TextMeshProUGUI Toughness
    {
        get
        {
            return _toughness;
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
