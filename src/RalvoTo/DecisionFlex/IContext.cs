namespace RalvoTo.DecisionFlex
{
    /// <summary>
    /// The named values a decision is scored and performed against.
    /// </summary>
    public interface IContext
    {
        T GetContext<T>(string name);

        bool HasContext<T>(string name);
    }
}
