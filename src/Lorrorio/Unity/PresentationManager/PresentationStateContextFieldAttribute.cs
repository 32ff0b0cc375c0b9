/*
 * Attribute that carries a single integer index, fixed when the attribute is applied.
 */
using System;

namespace Lorrorio.Unity.PresentationManager
{
	public class PresentationStateContextFieldAttribute : Attribute
	{
	    public readonly int Index;

	    public PresentationStateContextFieldAttribute(int index)
	    {
	        Index = index;
	    }
	}
}
