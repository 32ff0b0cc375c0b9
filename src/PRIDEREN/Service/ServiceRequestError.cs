/*
 * Carries the details of a failed request: the route, status code and status message from the
 * response plus a message meant for the client.
 */
namespace PRIDEREN.Service
{
	public class ServiceRequestError
	{
	    /// <summary>
	    /// Client-only errors leave Route and StatusMessage null and StatusCode at 0.
	    /// </summary>
	    public ServiceRequestError(string clientErrorMessage)
        {
            ClientErrorMessage = clientErrorMessage;
        }

		public ServiceRequestError(string route, int statusCode, string statusMessage, string clientErrorMessage = null)
		{
			Route = route;
			StatusCode = statusCode;
			StatusMessage = statusMessage;
			ClientErrorMessage = clientErrorMessage;
		}

        public string Route
        {
			get;
			private set;
        }

        public int StatusCode
        {
			get;
			private set;
        }

        public string StatusMessage
        {
			get;
			private set;
        }

        /// <summary>
        /// Unlike the other properties it stays writable after construction.
        /// </summary>
        public string ClientErrorMessage
        {
			get;
			set;
        }

		public override string ToString()
		{
			return string.Format("[ServiceRequestError: Route={0}, StatusCode={1}, StatusMessage={2}, ClientErrorMessage={3}]", Route, StatusCode, StatusMessage, ClientErrorMessage);
		}
	}
}
