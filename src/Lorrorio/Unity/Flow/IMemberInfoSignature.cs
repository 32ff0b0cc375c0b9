/*
 * Describes a member by name, namespace, type name, and static and void flags, with a validity
 * check.
 */
namespace Lorrorio.Unity.Flow
{
    public interface IMemberInfoSignature
    {
        string Name { get; }
        string Namespace { get; }
        string TypeName { get; }
        bool IsStatic { get; }
        bool IsVoid { get; }
        bool IsValid();
    }
}
