using System;
using System.Collections;
using UnityEngine;

namespace Torvavo.Drawing
{
    /// <summary>
    /// Sits on a camera: raises draw after the camera renders, gui in the GUI pass, and
    /// clearBuffers at the end of every frame.
    /// </summary>
    public class GLRenderer : MonoBehaviour
    {
        public static event Action draw;
        public static event Action gui;
        public static event Action clearBuffers;

        private void OnPostRender()
        {
            if (draw != null) draw();
        }

        private void OnGUI()
        {
            if (gui != null) gui();
        }

        private IEnumerator Start()
        {
            var endOfFrame = new WaitForEndOfFrame();
            while (true)
            {
                yield return endOfFrame;
                if (clearBuffers != null) clearBuffers();
            }
        }
    }
}
