/*
 * Samples the frame rate as an autoloaded module. Each Update counts one frame and adds the
 * unscaled frame time. Once half a second has accumulated, it stores frames divided by elapsed
 * time and raises Sample with that value. Loading resets all counters and adds two command panel
 * buttons, which unloading removes.
 */
namespace Lorrorio.Unity.Debugger.Modules.Fps
{
    using UnityEngine;

    [AutoLoadModule]
    public class FPS : Module
    {
        public const float kSampleInterval = 0.5f;

        private float _fps;

        private float _sampleTime;

        private int _sampleFrames;

        private int _frameCount;

        public event SampleDelegate Sample;

        public float Fps
        {
            get { return _fps; }
        }

        public int FrameCount
        {
            get { return _frameCount; }
        }

        public override void OnLoad()
        {
            _fps = 0f;
            _sampleTime = 0f;
            _sampleFrames = 0;
            _frameCount = 0;

            CommandPanel.RegisterButton("fps/gui", "fps.gui");
            CommandPanel.RegisterButton("fps/graph", "fps.graph");
        }

        public override void OnUnload()
        {
            CommandPanel.UnregisterButton("fps/gui");
            CommandPanel.UnregisterButton("fps/graph");
        }

        public override void Update()
        {
            _frameCount++;
            // Unscaled time keeps the reading independent of Time.timeScale, so samples still
            // arrive while timeScale is 0.
            _sampleTime += Time.unscaledDeltaTime;
            _sampleFrames++;

            // For example, 31 frames over 0.51 s gives about 60.8. The window then restarts from
            // zero, so any time past the interval is dropped rather than carried over.
            if (_sampleTime >= kSampleInterval)
            {
                _fps = _sampleFrames / _sampleTime;
                _sampleTime = 0f;
                _sampleFrames = 0;

                if (Sample != null)
                {
                    Sample(_fps);
                }
            }
        }
    }
}
