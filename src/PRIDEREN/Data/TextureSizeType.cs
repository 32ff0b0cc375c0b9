/*
 * Names three texture size kinds; an unset value is Saga, which is zero.
 */
namespace PRIDEREN.Data
{
  public enum TextureSizeType
  {
    Saga,
    Default,
    SplashScreen,
  }
}
