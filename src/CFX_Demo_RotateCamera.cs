/*
 * Orbits the object around rotationCenter's position on the world up axis at speed degrees per
 * second. It does so only while the static rotating flag, shared by every instance, is true.
 */
using UnityEngine;

public class CFX_Demo_RotateCamera : MonoBehaviour 
{
	public static bool rotating=true;
	public Transform rotationCenter;
	public float speed=30;

	void  Update (){
		if(rotating)transform.RotateAround(rotationCenter.position,Vector3.up,speed*Time.deltaTime);
	}
}
