/*
 * Wraps an AsyncOperation in an enumerator that yields it once, so a coroutine waits for it.
 */
using System.Collections;
using UnityEngine;

namespace Lorrorio.Unity.PresentationManager
{
    public static class PresentationHelper
    {
        public static IEnumerator WaitAsyncOperation(AsyncOperation asyncOpertation)
        {
            yield return asyncOpertation;
        }
    }
}
