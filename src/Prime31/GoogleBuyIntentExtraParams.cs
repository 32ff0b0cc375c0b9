/*!
 * https://developer.android.com/google/play/billing/billing_subscriptions.html#client
 * https://www.npmjs.com/package/google-play-billing-validator
*/

using UnityEngine;
using System;
using System.Collections.Generic;


namespace Prime31
{
	/// <summary>
	/// Extra options for a buy intent that replaces existing subscriptions. skusToReplace starts as
	/// an empty list, so items can be added without a null check.
	/// </summary>
	public class GoogleBuyIntentExtraParams
	{
		/*!
		 * https://developer.android.com/reference/android/app/PendingIntent.html#getIntentSender()
		 * intent.putExtra("replaceSkusProration", param.replaceSkusProration);
		 */
		public bool replaceSkusProration = false;

		/*!
		 * intent.putExtra("accountId", param.accountId);
		 */
		public String accountId;

		/*!
		 * Replaces the input skus with new ones.
		 */ 
		public List<String> skusToReplace = new List<string>();
	}
}
