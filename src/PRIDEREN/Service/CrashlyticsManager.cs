/*
 * Forwards diagnostic breadcrumbs to the Crashlytics bridge from a persistent singleton behaviour.
 * Start initializes the bridge and subscribes to run-state events, and OnDestroy undoes both.
 * Analytics events can also be logged explicitly through LogTrackMixpanelEvent.
 */
using System.Collections.Generic;
using Lorrorio.Core;
using Lorrorio.FabricCrashlytics;
using Lorrorio.Mixpanel;
using Lorrorio.Unity.PresentationManager;
using UnityEngine;

namespace PRIDEREN.Service
{
    public class CrashlyticsManager : IndestructibleSingletonBehaviour<CrashlyticsManager>
    {
        private void Start()
        {
            Debug.Log("CrashlyticsManager started!");
            CrashlyticsBridge.Initialize();
            RunSubPresentation.OnRunEvent += RunSubPresentation_OnRunEvent;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            RunSubPresentation.OnRunEvent -= RunSubPresentation_OnRunEvent;
            CrashlyticsBridge.OnDestroy();
        }

        public void LogTrackMixpanelEvent(MixpanelEvent mpEvent)
        {
            string strProperties = string.Empty;
            foreach (KeyValuePair<string, IMixpanelProperty> prop in mpEvent.PropertiesRaw)
            {
                // Properties are joined with ", " in enumeration order, each written as
                // key[value]; for example, an event Buy with count=2 then sku=x logs
                // "##Buy##\n>>count[2], sku[x]<<".
                strProperties = string.Format("{0}{1}[{2}]", 
                                              strProperties == string.Empty ? strProperties : strProperties + ", ", 
                                              prop.Key, 
                                              prop.Value.GetPropertyValue());
            }

            strProperties = string.Format("##{0}##\n>>{1}<<", mpEvent.Name, strProperties);
            CrashlyticsBridge.Log(strProperties);
        }

        private void RunSubPresentation_OnRunEvent(string[] vStates)
        {
            // An empty state array logs nothing; otherwise each state is wrapped in brackets and
            // followed by a space, e.g. "[A] [B] ".
            if (vStates.Length > 0)
            {
                string strStates = string.Empty;
                foreach (string state in vStates)
                {
                    strStates += string.Format("[{0}] ", state);
                }

                CrashlyticsBridge.Log(string.Format("RunSubPresentation: " + strStates));
            }
        }
    }
}
