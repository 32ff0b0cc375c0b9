/*
 * Logs the static data change date and the asset bundle manager when the component is enabled,
 * then writes every BuildInfo entry to the log in chunks of up to 21 lines.
 */
using UnityEngine;

using Lorrorio.Unity.BuildTools;
using PRIDEREN.Service;

public class BuildInfoPrinter : MonoBehaviour {
	
	void OnEnable() {
		PrintBuildInfo();
	}
	
	public static void PrintBuildInfo() {
		Debug.Log("static data change: " + PRIDEREN.View.UGUIStaticDataVersion.GetChangeDate());
        Debug.Log("Asset Bundle Manager: " + ApplicationContextProxy.AssetBundleManager);

		var build = string.Empty;
		
		var count = 0;
		
		foreach (var kvp in BuildInfo.Datas) {
			if (count == 0) {
				build = "---- build info:";
			}
			
			build += "[" + kvp.Key + "]: " + kvp.Value + "\n";
			
			count++;
			// The counter wraps back to 0 after the 21st entry, which flushes that chunk here; the
			// next entry then starts a fresh chunk with the header.
			count = count > 20 ? 0 : count;
			if (count == 0) {
				Debug.Log(build);
			}
		}
		
		Debug.Log(build);
	}
}
