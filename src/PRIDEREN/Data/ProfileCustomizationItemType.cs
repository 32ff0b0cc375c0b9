/*
 * Kinds of profile customization item: None is 0, Avatar 1 and Title 2.
 */
namespace PRIDEREN.Data
{
  public enum ProfileCustomizationItemType
  {
    None,
    Avatar,
    Title,
  }
}
