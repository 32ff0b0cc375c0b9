/*
 * Declares a concrete UnityEvent type with an int and a Planeswalker argument.
 */
using UnityEngine;
using PRIDEREN;
using PRIDEREN.Model;

namespace PRIDEREN.View
{
	public class OnCastClickEvent:UnityEngine.Events.UnityEvent<int, Planeswalker> 
	{
       
	}
}
