namespace PRIDEREN.Data
{
  public enum AutoCastFilterType
  {
    Enabled,
    Disabled,
  }
}
