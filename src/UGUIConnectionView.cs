using UnityEngine;

/// <summary>
/// The connection screen shown while the game reaches its server; the connection state binds it.
/// </summary>
public class UGUIConnectionView : MonoBehaviour
{
}
