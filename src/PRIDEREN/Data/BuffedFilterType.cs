namespace PRIDEREN.Data
{
  public enum BuffedFilterType
  {
    Buffed,
    NotBuffed,
    Nerfed,
    NotNerfed,
  }
}
