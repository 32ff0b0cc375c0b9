/*
 * Chooses landscape or portrait from the physical screen size and locks rotation to match.
 */
using UnityEngine;
using System.Collections;

namespace PRIDEREN.View
{
  public static class OrientationManager
  {
    const float kMinLandscapeScreenSize = 6f;

    public static bool ShouldLandscape()
    {
      float w = Screen.width;
      float h = Screen.height;
      // Pixel diagonal over dpi gives inches, compared with 6. Example: 1080x1920 at 440 dpi is
      // about 5 inches, so portrait. A dpi of 0 makes the float division infinite, giving true.
      float diag = Mathf.Sqrt( Mathf.Pow( w, 2 ) + Mathf.Pow( h, 2 ) );
      float devInch = diag / Screen.dpi;

      bool landscape = devInch > kMinLandscapeScreenSize;
      return landscape;
    }

    /// <summary>
    /// Must run as a coroutine: it forces the orientation matching the device's current side, waits
    /// one frame, then returns to AutoRotation limited by the flags set first. Other device
    /// orientations keep the Portrait and LandscapeLeft defaults.
    /// </summary>
    public static IEnumerator ToggleOrientations(bool landscape)
    {
      Screen.autorotateToLandscapeLeft = (landscape);
      Screen.autorotateToLandscapeRight = (landscape);
      Screen.autorotateToPortrait = (!landscape);
      Screen.autorotateToPortraitUpsideDown = (!landscape);

      ScreenOrientation targetPortrait = ScreenOrientation.Portrait;
      ScreenOrientation targetLandscape = ScreenOrientation.LandscapeLeft;
      switch (Input.deviceOrientation)
      {
        case DeviceOrientation.PortraitUpsideDown:
          targetPortrait = ScreenOrientation.PortraitUpsideDown;
        break;

        case DeviceOrientation.LandscapeRight:
          targetLandscape = ScreenOrientation.LandscapeRight;
        break;

        case DeviceOrientation.LandscapeLeft:
          targetLandscape = ScreenOrientation.LandscapeLeft;
        break;
      }
      Screen.orientation = (landscape ? targetLandscape : targetPortrait);

      yield return null;

      Screen.orientation = (ScreenOrientation.AutoRotation);
    }
  }
}
