/*
 * Five modes for running a group of actions in sequence or in parallel.
 */
namespace PRIDEREN.Data
{
  public enum ActionExecutionType
  {
    ForceSequence,
    ForceParallel,
    SequenceStopsOnSucess,
    Sequence,
    Parallel,
  }
}
