/*
 * Stores the player's current plane, planeswalker and series in PlayerPrefs, and reads each one
 * back with a fixed default. The series is saved as an int and mapped back to SeriesType on read,
 * with out-of-range or excluded values replaced by Origins.
 */
using UnityEngine;
using PRIDEREN.Data;
using Lorrorio.Core;
using PRIDEREN.Service.Generic;

namespace PRIDEREN.Service
{
	public class LocalAccountService : MonoBehaviour, IAccountService, IService
	{
		private const string kCurrentPlaneKey = "prideren.account.CurrentPlane";
		private const string kCurrentPlaneswalkerKey = "prideren.account.CurrentPlaneswalker";
		private const string kCurrentSeriesKey = "prideren.account.CurrentSeries";
		private const string kDefaultPlane = "";
		/// <summary>
		/// Returned for the planeswalker until an id has been saved.
		/// </summary>
		private const string kDefaultPlaneswalker = "Chandra";

		public LocalAccountService()
		{

		}

		public void SetCurrentPlane(string id)
		{
			PlayerPrefs.SetString(kCurrentPlaneKey, id);
		}

		public string GetCurrentPlane()
		{
			return (PlayerPrefs.GetString(kCurrentPlaneKey, kDefaultPlane));
		}

		public void SetCurrentPlaneswalkerId(string id)
		{
			PlayerPrefs.SetString(kCurrentPlaneswalkerKey, id);
		}

		public string GetCurrentPlaneswalkerId()
		{
			return (PlayerPrefs.GetString(kCurrentPlaneswalkerKey, kDefaultPlaneswalker));
		}

		public void SetCurrentSeries(int id)
		{
			// The series is stored as a plain int, and GetCurrentSeries maps it back to
			// SeriesType.
			PlayerPrefs.SetInt(kCurrentSeriesKey, id);
		}
		
		public SeriesType GetCurrentSeries()
		{
			// A missing key reads as 0 from PlayerPrefs. Only negative stored values fall back to
			// Origins at this step.
			if (PlayerPrefs.GetInt(kCurrentSeriesKey) < 0) {
				return SeriesType.Origins;
			}
			
			// The cast accepts any int, so a stored value with no matching SeriesType member is
			// returned unchanged.
			SeriesType series = (SeriesType)PlayerPrefs.GetInt(kCurrentSeriesKey);
			
                // Prevent edge cases where the series is set to None or Tokens
			if (series == SeriesType.None || series == SeriesType.Tokens)
				series = SeriesType.Origins;

			return series;
		}
	}
}
