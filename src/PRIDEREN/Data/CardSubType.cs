/*
 * Enumerates card subtypes, which CardSubTypeFilterData serializes as zero-based int values.
 */
namespace PRIDEREN.Data
{
  public enum CardSubType
  {
    Saga,
    Artifact,
    Treasure,
  }
}
