using UnityEngine;

/// <summary>
/// Logs presses of drop-down list items; the handlers are public so UI events can call them.
/// </summary>
public class DropDownListTest : MonoBehaviour {
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnItem0Pressed() {
        Debug.Log("-DropDownListTest ITEM 0 PRESSED ");
    }

    public void OnItem3Pressed() {
        Debug.Log("-DropDownListTest ITEM 1 PRESSED ");
    }

    public void OnItem2Pressed() {
        Debug.Log("-DropDownListTest ITEM 2 PRESSED ");
    }
}
