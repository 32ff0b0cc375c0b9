/*
 * Lists the selection modes: none, a single item, or several.
 */
namespace GALROTEC.Flow
{
    public enum UISelectionMode
    {
        NoSelection,
        SingleSelection,
        MultiSelection,
    }
}
