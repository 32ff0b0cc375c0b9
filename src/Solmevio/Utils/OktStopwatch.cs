/*
 * Accumulates time across start/stop spans: Stop adds the finished span to the total, and
 * GetTimePast adds the live span while running. Start and Stop do nothing when the watch is
 * already in that state.
 */
using UnityEngine;

namespace Solmevio.Utils
{
    /// <summary>
    /// Measures the time it runs, in game time (scaled) or in real time.
    /// </summary>
    public class OktStopwatch
    {
        private readonly bool _scaledTime;
        private float _elapsed;
        private float _startedAt;
        private bool _running;

        public OktStopwatch(bool bScaledTime = true)
        {
            _scaledTime = bScaledTime;
        }

        private float Now { get { return _scaledTime ? Time.time : Time.realtimeSinceStartup; } }

        public void Start()
        {
            if (!_running)
            {
                _startedAt = Now;
                _running = true;
            }
        }

        public void Stop()
        {
            if (_running)
            {
                _elapsed += Now - _startedAt;
                _running = false;
            }
        }

        public void Reset()
        {
            _elapsed = 0f;
            // Keeps the running state, and a running watch restarts its span from now. Either way,
            // GetTimePast right after Reset returns about 0.
            _startedAt = Now;
        }

        public bool IsRunning()
        {
            return _running;
        }

        public float GetTimePast()
        {
            return _elapsed + (_running ? Now - _startedAt : 0f);
        }
    }
}
