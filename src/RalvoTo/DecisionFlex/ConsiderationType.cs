namespace RalvoTo.DecisionFlex
{
    /// <summary>
    /// How a consideration's factor joins the decision's score: added, or multiplied in.
    /// </summary>
    public enum ConsiderationType
    {
        Additive,
        Multiplicative
    }
}
