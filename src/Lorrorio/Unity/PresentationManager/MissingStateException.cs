/*
 * Exception whose message names the missing state, for example "Missing state 'Menu'".
 */
using System;

namespace Lorrorio.Unity.PresentationManager
{
    public class MissingStateException : Exception
    {
        public MissingStateException(string stateName)
            : base(string.Format("Missing state '{0}'", stateName))
        {
        }

    }

}
