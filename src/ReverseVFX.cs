/*
 * Mirrors an effect between left and right. RefreshSide flips meshes by negating local z scale,
 * turns root objects to a 180-degree yaw, and enables only the particle objects for the chosen
 * side. Any array left null is skipped.
 */
using UnityEngine;

public class ReverseVFX : MonoBehaviour
{
    public GameObject[] meshToFlip;
    public GameObject[] rootToRotate;
    public GameObject[] psLeft;
    public GameObject[] psRight;
    /// <summary>
    /// Yaw in degrees applied to rootToRotate for the left side.
    /// </summary>
    private float rootRotate = 180;

    public void RefreshSide(bool leftSide)
    {
        if (leftSide)
        {
            if(meshToFlip != null)
                foreach (GameObject go in meshToFlip) { go.transform.localScale = new Vector3(1, 1, -1); }

            if(rootToRotate != null)
                foreach (GameObject go in rootToRotate) { go.transform.eulerAngles = new Vector3(0, rootRotate, 0); }

            if(psLeft != null)
                foreach (GameObject ps in psLeft) { ps.SetActive(true); }

            if(psRight != null)
                foreach (GameObject ps in psRight) { ps.SetActive(false); }
        }
        else
        {
            if(meshToFlip != null)
                foreach (GameObject go in meshToFlip) { go.transform.localScale = new Vector3(1, 1, 1); }

            if(rootToRotate != null)
                foreach (GameObject go in rootToRotate) { go.transform.eulerAngles = new Vector3(0, 0, 0); }

            if(psLeft != null)
                foreach (GameObject ps in psLeft) { ps.SetActive(false); }

            if(psRight != null)
                foreach (GameObject ps in psRight) { ps.SetActive(true); }
        }
    }
}
