/*
 * Registers its game object in a static lookup on Awake, keyed by Id or, when Id is empty, by the
 * object's name, and removes the entry on destroy. The static getters return the object or one of
 * its components, or null when the Id is unknown.
 */
using System.Collections.Generic;
using UnityEngine;

public class RegisterComponent : MonoBehaviour 
{
	public string Id;
	
	private static Dictionary<string, GameObject> registeredGameObject;
	
	private void Awake () 
	{
		RegisterGameObject();
	}

	private void RegisterGameObject() 
	{
		if (registeredGameObject ==  null) 
		{
			registeredGameObject = new Dictionary<string, GameObject>();
		}
		
		if (string.IsNullOrEmpty(Id)) {
			Id = gameObject.name;
		}

		// A duplicate Id overwrites the earlier entry, and destroying either object removes the
		// shared key.
		registeredGameObject[Id] = gameObject;
	}

	public static GameObject GetGameObject(string desiredId) 
	{
		if (registeredGameObject != null) 
		{
			if (registeredGameObject.ContainsKey(desiredId)) {
				return registeredGameObject[desiredId];
			}

			return null;
		}

		return null;
	}

	public static T GetComponent<T>(string desiredId) where T : Component 
	{
		if (registeredGameObject != null) 
		{
			if (registeredGameObject.ContainsKey(desiredId) && registeredGameObject[desiredId] != null) {
				return registeredGameObject[desiredId].GetComponent<T>();
			}
			return default(T);
		}

		return default(T);
	}

	private void OnDestroy()
	{
		//Assuming Unique ObjectName
		registeredGameObject.Remove(Id);
	}
}
