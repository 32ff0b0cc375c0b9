/*
 * Base receiver with empty virtual drag callbacks for subclasses to override; the event data
 * arrives as a plain object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DragReceiver : UIBehaviour
{
	public virtual void OnBeginDrag (object eventDataObject)
	{
	}

	public virtual void OnDrag (object eventDataObject)
	{
	}
	
	public virtual void OnEndDrag (object eventDataObject)
	{
	}
}
