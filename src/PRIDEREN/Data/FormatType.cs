/*
 * Card format values; members number from zero, so Legacy is the default.
 */
namespace PRIDEREN.Data
{
  public enum FormatType
  {
    Legacy,
    Standard,
    Recent,
    Standard2,
    Standard3,
    Standard4,
    Standard5,
    Standard6,
    Standard7,
    Standard8,
    Origins,
  }
}
