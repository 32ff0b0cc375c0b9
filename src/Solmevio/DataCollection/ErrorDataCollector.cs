/*
 * Each TrackError writes its entry and then saves the whole dictionary as JSON through the base
 * class. Load replaces the dictionary with the saved one, so it must run before the first
 * TrackError; otherwise that save overwrites the stored entries with the new ones alone. ClearSave
 * clears both the stored text and memory.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Solmevio.DataCollection.Data;

namespace Solmevio.DataCollection
{
    /// <summary>
    /// Keeps the errors tracked, one entry for each type, title and message, across runs until
    /// they are sent.
    /// </summary>
    public class ErrorDataCollector : DataCollectorBase
    {
        public Dictionary<string, ErrorStatData> RequestStatList { get; private set; }

        public ErrorDataCollector() : base("ErrorDataCollector")
        {
            RequestStatList = new Dictionary<string, ErrorStatData>();
        }

        public override bool HasData { get { return RequestStatList.Count > 0; } }

        public void Load()
        {
            string saved = LoadSaved();
            if (!string.IsNullOrEmpty(saved))
            {
                RequestStatList = JsonConvert.DeserializeObject<Dictionary<string, ErrorStatData>>(saved);
            }
        }

        public void TrackError(string errorType, string errorTitle, string errorMessage, string errorCode, string errorAction)
        {
            // The key joins type, title and message with "|". A repeat of the same error therefore
            // replaces the old entry, along with its code and action, instead of adding another.
            // For example, ("Net", "Timeout", "x") keys as "Net|Timeout|x".
            RequestStatList[errorType + "|" + errorTitle + "|" + errorMessage] = new ErrorStatData
            {
                ErrorType = errorType,
                ErrorTitle = errorTitle,
                ErrorMessage = errorMessage,
                ErrorCode = errorCode,
                ErrorAction = errorAction
            };
            Save(JsonConvert.SerializeObject(RequestStatList));
        }

        public override void ClearSave()
        {
            base.ClearSave();
            RequestStatList.Clear();
        }
    }
}
