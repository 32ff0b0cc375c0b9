// Stand-in for Unity's UnityEngine.Object (not the engine): base of every engine object.
namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }
}
