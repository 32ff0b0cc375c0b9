/*
 * Buffed and nerfed filter states, each with a negated form.
 */
namespace PRIDEREN.Data
{
  public enum BuffedFilterType
  {
    None,
    Buffed,
    NotBuffed,
    Nerfed,
    NotNerfed,
  }
}
