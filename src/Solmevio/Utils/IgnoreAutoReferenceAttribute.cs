/*
 * A marker attribute for fields only; it carries no data.
 */
using System;

namespace Solmevio.Utils
{
    [AttributeUsage(AttributeTargets.Field)]
    public class IgnoreAutoReferenceAttribute : Attribute
    {
    }
}
