/*
 * Cycles a RawImage through the guild icons from the static icon database, keeping the current
 * index and exposing the chosen icon's path as CurrentIconId, which is also used to build the
 * requested art path.
 */
using System.Collections.Generic;
using System.Linq;
using PRIDEREN;
using PRIDEREN.Data;
using UnityEngine;
using UnityEngine.UI;

public class GuildIconSetter : MonoBehaviour
{
	public RawImage icon;

	private List<GuildIconData> _iconPaths;

	/// <summary>
	/// The list is loaded lazily on first access and then cached, so later database changes are not
	/// seen by this instance.
	/// </summary>
	private List<GuildIconData> IconPaths
	{
		get
		{
			if (_iconPaths == null)
			{
				var iconDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IGuildIconDatabase>();
				_iconPaths = iconDatabase.GetIcons().Select((item) => {return item.GetComponent<GuildIconData>(); }).ToList ();
			}
			return _iconPaths;
		}
	}

	/// <summary>
	/// A value of -1 means no icon has been chosen yet; NextIcon then moves to 0.
	/// </summary>
	int currentIconIndex = -1;

	public string CurrentIconId { get; set; }

	public void NextIcon()
	{
		currentIconIndex = (currentIconIndex + 1) % IconPaths.Count;
		SetImage();
	}

	public void PreviousIcon()
	{
		// Adding Count keeps the left operand non-negative: with 5 icons, index 0 wraps to
		// (5+0-1)%5 = 4, and a start of -1 gives 3.
		currentIconIndex = (IconPaths.Count + currentIconIndex - 1) % IconPaths.Count;
		SetImage();
	}

	public void SetFirstImage()
	{
		currentIconIndex = 0;
		SetImage();
	}

	private void SetImage()
	{
		CurrentIconId = IconPaths[currentIconIndex].IconPath;
		ArtManager.RequestRawImageSprite(CurrentIconId, icon, Constants.kIconsSubPath + CurrentIconId);
	}

	/// <summary>
	/// If no icon path matches imageId, the index is left unchanged and the previously chosen icon
	/// is applied again.
	/// </summary>
	public void SetImage(string imageId)
	{
		for (int i = 0; i < IconPaths.Count; i++) {
			if (IconPaths [i].IconPath == imageId) {
				currentIconIndex = i;
				break;
			}
		}
		SetImage ();
	}
}
