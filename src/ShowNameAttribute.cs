/*
 * Parameterless PropertyAttribute marker that stores no data of its own.
 */
using UnityEngine;

public class ShowNameAttribute : PropertyAttribute
{

	public ShowNameAttribute ()
	{
	}

}
