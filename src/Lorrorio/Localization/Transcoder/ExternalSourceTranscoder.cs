/*
 * Base for transcoders whose localization data comes from a source the subclass supplies.
 * Transcode checks support, fetches the data only when the check passes, writes it to outputPath
 * and logs an error when either step fails.
 */
using UnityEngine;
using Lorrorio.Localization.Data;

namespace Lorrorio.Localization.Transcoder
{
	public abstract class ExternalSourceTranscoder : BaseTranscoder, IExternalSourceTranscoder
	{

		protected abstract LocalizationData FetchAndParseLocalizationData();

        public virtual bool Transcode(string outputPath)
        {
            bool success = false;

            if (ValidateSupported())
            {
                success = ExportData(FetchAndParseLocalizationData(), outputPath);
            }

            if (!success)
            {
                Debug.LogError("Could not transcode data for " + ToString());
            }

            return success;
        }
    }
}
