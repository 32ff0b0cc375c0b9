// Stand-in for TextMesh Pro's TMPro.VertexGradient (not the library): the colours of a text's four corners.
using System;
using UnityEngine;
namespace TMPro
{
    [Serializable]
    public struct VertexGradient
    {
        public Color topLeft, topRight, bottomLeft, bottomRight;
    }
}
