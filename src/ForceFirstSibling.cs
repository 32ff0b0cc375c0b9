/*
 * Each LateUpdate, returns this object to sibling index 0 if moved.
 */
using UnityEngine;

public class ForceFirstSibling : MonoBehaviour
{
  void LateUpdate()
  {
    if( transform.GetSiblingIndex() != 0 )
    {
      transform.SetAsFirstSibling();
    }
  }
}
