/*
 * Shapes a match can form: line, X, T or L, or Unknown.
 */
namespace PRIDEREN.Model
{
    public enum MatchShape
    {
        Unknown = 0,
        Line = 1,
        XShape = 2,
        TShape = 3,
        LShape = 4
    }
}
