// Stand-in for Unity's UnityEngine.Gradient (not the engine): colour and alpha keys, blended for real.
using System;
namespace UnityEngine
{
    [Serializable]
    public class Gradient
    {
        [SerializeField] GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        [SerializeField] GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
        public Color Evaluate(float time)
        {
            Color c = Blend(m_ColorKeys.Length, i => m_ColorKeys[i].time, i => m_ColorKeys[i].color, time);
            c.a = Blend(m_AlphaKeys.Length, i => m_AlphaKeys[i].time, i => new Color(m_AlphaKeys[i].alpha, 0, 0, 0), time).r;
            return c;
        }
        static Color Blend(int n, Func<int, float> at, Func<int, Color> value, float t)
        {
            if (n == 0) return Color.white;
            if (t <= at(0)) return value(0);
            for (int i = 1; i < n; i++)
                if (t <= at(i)) return Color.Lerp(value(i - 1), value(i), (t - at(i - 1)) / Mathf.Max(at(i) - at(i - 1), 1e-6f));
            return value(n - 1);
        }
    }
}
