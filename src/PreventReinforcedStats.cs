using UnityEngine;

//=====================================================
/// <summary>
/// Junk class for now...
/// </summary>
//=====================================================
public class PreventReinforcedStats : MonoBehaviour
{
	#region --- STANDARD METHODS ----------------------------
	//-----------------------------------------------------
	void Start ()
    {
	}
	
	//-----------------------------------------------------
	void Update ()
    {	
	}
	#endregion
}
