/*
 * Holds a serialized list of tutorial popup prefabs and instantiates one by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialPopupFactory : MonoBehaviour
{

    //========================================================
    //		System Members
    //========================================================
    #region System members

    [SerializeField]
    private List<GameObject> _popupList = new List<GameObject>();
    #endregion

    //========================================================
    //		Public Methods
    //========================================================

    public GameObject CreateTutorialPopup(int index)
    {
        // Negative or out-of-range indices and empty slots return null instead of throwing. Valid
        // ones are instantiated at the world origin with no rotation.
        if (index >= 0 && _popupList.Count > index && _popupList[index] != null)
        {
            GameObject lInstance = (GameObject)GameObject.Instantiate(_popupList[index], Vector3.zero, Quaternion.identity);
            return lInstance;
        }

        return null;
    }

    public List<GameObject> GetPopupsList()
    {
        // Returns the list itself, so changes made by callers alter what the factory creates.
        return _popupList;
    }
}
