/*
 * Three filter settings: None (0), ReadyToCast (1) and NotReadyToCast (2).
 */
namespace PRIDEREN.Data
{
  public enum ReadyToCastFilterType
  {
    None,
    ReadyToCast,
    NotReadyToCast,
  }
}
