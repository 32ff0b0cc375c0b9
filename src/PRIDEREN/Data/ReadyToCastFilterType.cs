namespace PRIDEREN.Data
{
  public enum ReadyToCastFilterType
  {
    ReadyToCast,
    NotReadyToCast,
  }
}
