/*
 * Holds a delegate and invokes it on each GetRequest call, so every call returns whatever
 * enumerator the delegate builds at that moment.
 */
using System.Collections;

namespace PRIDEREN.Service
{
	public class RequestFactory : IRequestFactory
	{
		readonly System.Func<IEnumerator> _getRequest;

		RequestFactory(System.Func<IEnumerator> getRequest)
		{
			_getRequest = getRequest;
		}

		public static RequestFactory CreateFactory(System.Func<IEnumerator> getRequest)
		{
			return new RequestFactory(getRequest); 
		}

		public IEnumerator GetRequest()
		{
			return _getRequest.Invoke();
		}
	}
}
