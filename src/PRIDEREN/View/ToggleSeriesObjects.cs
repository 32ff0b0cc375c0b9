/*
 * A serializable, non-generic form of ToggleObjects for SeriesType values.
 */
using System;
using PRIDEREN.Data;

namespace PRIDEREN.View
{
	[Serializable]
	public class ToggleSeriesObjects : ToggleObjects<SeriesType>
	{
	}
}
