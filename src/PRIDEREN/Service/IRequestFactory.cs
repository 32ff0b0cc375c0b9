/*
 * Produces a request as an IEnumerator that the caller iterates.
 */
using System.Collections;

namespace PRIDEREN.Service
{
    public interface IRequestFactory
    {
        IEnumerator GetRequest();
    }
}
