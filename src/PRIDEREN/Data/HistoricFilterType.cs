/*
 * Historic filter choices; None is zero and so the default value.
 */
namespace PRIDEREN.Data
{
  public enum HistoricFilterType
  {
    None,
    Historic,
    NotHistoric,
  }
}
