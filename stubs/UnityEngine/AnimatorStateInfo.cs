// Stand-in for Unity's UnityEngine.AnimatorStateInfo (not the engine): the state an Animator is in.
namespace UnityEngine
{
    public struct AnimatorStateInfo { }
}
