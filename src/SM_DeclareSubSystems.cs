/*
 * Holds the array that SM_ActivateSubSystems switches, and passes false to SetAllActive on it at
 * Start and on disable, also in the editor.
 */
using UnityEngine;
using Lorrorio.Core.Extensions;

[ExecuteInEditMode]
public class SM_DeclareSubSystems : MonoBehaviour
{
    public GameObject[] subSystemList;

    private void Start()
    {
        for (int i=0; i < subSystemList.Length; i++)
        {
            subSystemList.SetAllActive(false);
        }
    }

    private void OnDisable()
    {
        for (int i = 0; i < subSystemList.Length; i++)
        {
            subSystemList.SetAllActive(false);
        }
    }
}
