/*
 * Produces a TaskEnumerator when asked.
 */
namespace Lorrorio.Core
{
    public interface ITaskEnumeratorFactory
    {
        TaskEnumerator GetTaskEnumerator();
    }
}
