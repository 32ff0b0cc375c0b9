// Stand-in for Unity's UnityEngine.GradientAlphaKey (not the engine).
using System;
namespace UnityEngine
{
    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha; public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }
}
