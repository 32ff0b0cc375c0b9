/*
 * Opens a prefilled tweet page by building a tweet intent URL from escaped parameters.
 */
using UnityEngine;

namespace Lorrorio.Social
{
	public abstract class Twitter
	{
		const string kAddress = "http://twitter.com/intent/tweet";
		
		protected Twitter()
		{}
		
		public static void Tweet(string text, string linkUrl, string related, string language)
		{
			string sRequest = kAddress + "?text=" + WWW.EscapeURL(text) + "&lang=" + WWW.EscapeURL(language);
			
			// Text and language are always added, even when empty; the link and the related
			// account are appended only when non-empty.
			if (!string.IsNullOrEmpty(linkUrl))
			{
				sRequest += "&url=" + WWW.EscapeURL(linkUrl);
			}
			
			if (!string.IsNullOrEmpty(related))
			{
				sRequest += "&related=" + WWW.EscapeURL(related);
			}
			
			Application.OpenURL(sRequest);
		}
	}
}
