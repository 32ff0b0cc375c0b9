using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    /// <summary>
    /// Shows the static data version stamp, taken from the configuration entry
    /// "__staticDataVersion", together with its age.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class UGUIStaticDataVersion : UGUIBaseDateVersion
    {
        // Private Fields

        private Text _text;

        // Unity Lifecycle
        private void Start() {
            _text = GetComponent<Text>();
            _text.text = GetChangeDate();
        }

        // Public Methods
        public static string GetStaticDataChangeDate()
        {
            // - Check if we're running in the editor and have local data override. (static text if so)

            bool useLocalData = false;
            // The local override is hard-set to false, so this branch never runs.
            if (useLocalData)
            {
                return "Editor Local Data";
            }
            
            // Any exception, and any value that does not match the pattern, ends in "Unknown".
            // Unlike GetChangeDate, this method never returns the raw value.
            try
            {
                var staticData = ApplicationContextProxy.StaticDatabaseLocator.Get<PRIDEREN.Data.IGameConfigurationDatabase>();
                if (staticData == null)
                {
                    return "Unknown";
                }

                // - Attempt the obtain the entity with the key __staticDataVersion
                var staticDataVersionEntity = staticData.GetConfiguration("__staticDataVersion");
                if (staticDataVersionEntity != null)
                {
                    // - Extract the value from the entity.
                    var staticDataVersion = staticDataVersionEntity.GetComponent<Data.GameConfigurationData>();
                    string staticDataVersionValue = staticDataVersion.Value;

                    if (DateTime.TryParseExact(staticDataVersionValue, "yyyy/MM/dd HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime versionDate))
                    {
                        // Formatted with ToLongDateString, so the result uses the current culture
                        // and has no time or age.
                        return versionDate.ToLongDateString();
                    }
                }
            }
            catch (System.Exception)
            {
                // - Unknown, return Unknown string. Not going to go down the string lookup rabbit hole here.
            }

            return "Unknown";
        }

        public static string GetChangeDate()
        {
            // - Check if we're running in the editor and have local data override.

            bool useLocalData = false;
            string sChangeDate = null;

            if (useLocalData)
            {
                sChangeDate = "Editor Local Data";
            }
            else
            {
                // - Obtain the configuration data database. (database factory sets this as default)
                PRIDEREN.Data.IGameConfigurationDatabase configurationDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<PRIDEREN.Data.IGameConfigurationDatabase>();

                // - Attempt the obtain the entity with the key __staticDataVersion
                PRIDEREN.Data.Entity staticDataVersionEntity = configurationDatabase.GetConfiguration("__staticDataVersion");
                if (staticDataVersionEntity != null)
                {
                    // - Extract the value from the entity.
                    var staticDataVersion = staticDataVersionEntity.GetComponent<PRIDEREN.Data.GameConfigurationData>();
                    string sStaticDataVersion = staticDataVersion.Value;

                    // An unparseable value is shown as it is, without an age.
                    sChangeDate = GetDateToShow(sStaticDataVersion);
                }
                else
                {
                    // - Unknown, return Unknown string. Not going to go down the string lookup rabbit hole here.
                    sChangeDate = "Unknown";
                }
            }

            return sChangeDate;
        }
    }
}
