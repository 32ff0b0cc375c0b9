namespace PRIDEREN.Data
{
  public enum CardInternalStatus
  {
    Unused,
  }
}
