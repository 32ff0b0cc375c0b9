// Stand-in for the Facebook SDK example menus' base (an IMGUI test menu, not rebuilt): it draws its menu
// from OnGUI; headless there is no IMGUI, so no button is ever pressed and text fields keep their text.
using System;
using UnityEngine;

namespace Facebook.Unity.Example
{
	internal abstract class MenuBase : MonoBehaviour
	{
		protected abstract void GetGui();

		private void OnGUI()
		{
			GetGui();
		}

		protected bool Button(string label)
		{
			return false;
		}

		protected void LabelAndTextField(string label, ref string text)
		{
		}

		protected void HandleResult(IResult result)
		{
			Console.WriteLine("[Facebook] " + (result == null ? "null result" : result.Cancelled ? "cancelled" : "error: " + result.Error));
		}
	}
}
