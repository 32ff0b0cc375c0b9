/*
 * A target that yields an integer for a variable count type, optionally from base stats.
 */
using PRIDEREN.Data;

namespace PRIDEREN.Selectors
{
    public interface ISortableTarget
    {
        int GetVariableValue(VariableCountType eVariableCountType, bool bUseBaseStats);
    }
}
