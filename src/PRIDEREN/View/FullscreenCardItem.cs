using GALROTEC.Flow;

namespace PRIDEREN.View
{
	/// <summary>
	/// One card of the fullscreen card carousel; its FullscreenCardView shows the card.
	/// </summary>
	public class FullscreenCardItem : ItemBase
	{
		public FullscreenCardView CardView { get { return GetComponent<FullscreenCardView>(); } }
	}
}
