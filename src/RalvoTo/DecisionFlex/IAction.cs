namespace RalvoTo.DecisionFlex
{
    /// <summary>
    /// What an AI decision does once it is selected.
    /// </summary>
    public interface IAction
    {
        void Perform(IContext context);
    }
}
