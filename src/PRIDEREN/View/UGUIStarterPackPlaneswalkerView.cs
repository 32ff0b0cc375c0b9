/*
 * Coroutine that fills a starter pack's planeswalker portrait, name and mana color. planeswalkerId
 * is an index into the bundle's PlaneswalkerIds, not an id itself. The planeswalker's data
 * component comes from the static database and its fullscreen art is requested with no mask. Name
 * and color are set only after the texture request finishes, so they appear together with the art.
 */
using UnityEngine;
using System.Collections;
using PRIDEREN.Model;
using UnityEngine.Events;
using UnityEngine.UI;
using PRIDEREN.Utilities;
using PRIDEREN.Events;
using PRIDEREN.Data;

namespace PRIDEREN.View
{
	public class UGUIStarterPackPlaneswalkerView : MonoBehaviour 
	{
		[SerializeField] private RawImage _planeswalkerImage;
		[SerializeField] private Text _planeswalkerName;
		[SerializeField] private Image _planeswalkerColor;

		public IEnumerator Initialize(Product bundle, int planeswalkerId)
		{
			var pw = ApplicationContextProxy.StaticDatabaseLocator.Get<IPlaneswalkerDatabase>().GetPlaneswalker(bundle.PlaneswalkerIds[planeswalkerId]).GetComponent<PlaneswalkerData>();
            RectTransform maskNull = null;
			ArtManager.Texture2DRequest request = ArtManager.RequestRawImageTextureWithMask(pw.Art, _planeswalkerImage, maskNull, Constants.kPlaneswalkerFullscreenReference, pw.Art.FullscreenRect, ArtManager.GetPlaneswalkerArtPath(pw.Series, pw.Art.ArtId));
			// Checks once per frame until the art request reports done; until then the name and
			// color keep their previous values.
			while (!request.IsDone)
				yield return null;

			_planeswalkerName.text = pw.Name;
			_planeswalkerColor.color = ManaUtilities.GetCardColor(pw.Mana);
		}
	}
}
