using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour {
	public bool gravity=false;
	public float speed=30;
	public Vector3 rotation=Vector3.forward;
	public Vector3 axis=Vector3.forward;

	private Vector3 dir;
	
	// Use this for initialization
	void  Start (){
		// Each component is scaled by the matching rotation component. With the default forward
		// (0,0,1), only Z keeps a random angle: (120,45,300) becomes (0,0,300).
		dir=new Vector3(Random.Range(0f,360f),Random.Range(0f,360f),Random.Range(0f,360f));
		dir.Scale(rotation);
		transform.localEulerAngles=dir;
	}
	
	// Update is called once per frame
	void  Update (){
		// Moves along axis in local space at speed units per second, so a random starting angle
		// changes the world direction.
		transform.Translate (axis*speed*Time.deltaTime,Space.Self);
	}
}
