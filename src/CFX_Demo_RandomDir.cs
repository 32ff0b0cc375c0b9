/*
 * On wake, sets the world rotation once to random Euler angles, each axis drawn between its min
 * and max values.
 */
using UnityEngine;

public class CFX_Demo_RandomDir : MonoBehaviour {
	public Vector3 min=new Vector3(0,0,0);
	public Vector3 max=new Vector3(0,360,0);
	
	void  Awake (){
		transform.eulerAngles=new Vector3(Random.Range(min.x,max.x),Random.Range(min.y,max.y),Random.Range(min.z,max.z));
	}
}
