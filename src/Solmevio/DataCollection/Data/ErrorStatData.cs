/*
 * A plain record of one tracked error; ErrorDataCollector stores these in a JSON-saved dictionary.
 */
namespace Solmevio.DataCollection.Data
{
    public class ErrorStatData
    {
        public string ErrorType;
        public string ErrorTitle;
        public string ErrorMessage;
        public string ErrorCode;
        public string ErrorAction;
    }
}
