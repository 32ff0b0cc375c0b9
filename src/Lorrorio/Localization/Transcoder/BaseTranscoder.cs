using Lorrorio.Localization.Data;
using UnityEngine;

namespace Lorrorio.Localization.Transcoder
{
	public class BaseTranscoder : ITranscoder
	{
        public virtual bool IsSupported
        {
            get { return true; }
        }

        public virtual bool ExportData(LocalizationData data, string outputPath)
		{
			// A null result from a parser counts as failure instead of throwing.
			if(data == null)
			{
				return false;
			}

			data.SaveToFile(outputPath);
			return true;
		}

        /// <summary>
        /// Checks if the transcoder is supported by the environment. Failures are supported with a debug.log
        /// Should be used a security check before calling <see cref="ExportData"/> 
        /// </summary>
        public virtual bool ValidateSupported()
        {
            if (!IsSupported)
            {
                Debug.LogError("Transcoding using " + ToString() + " is not supported with your current setup. Are you missing any dependency ?");
                return false;
            }

            return true;
        }
	}
}
