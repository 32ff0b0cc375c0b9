using UnityEngine;

/// <summary>
///    This script will automatically destroy the gameObject when a hierarchic tree have no more children.
///    Usefull for a root owning sub emitters in a tree
///
///    Updated for Shuriken particle system
/// </summary>
public class CFX_AutodestructWhenNoChildren : MonoBehaviour
{
    void Update()
    {
        // Checked every frame, so a root that starts with no children is destroyed on its first
        // Update.
        if (transform.childCount == 0)
            GameObject.Destroy(gameObject);
    }
}
