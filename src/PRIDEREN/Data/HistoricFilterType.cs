namespace PRIDEREN.Data
{
  public enum HistoricFilterType
  {
    Historic,
    NotHistoric,
  }
}
