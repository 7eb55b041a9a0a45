// Stand-in for the host SDK's pause/resume support (PauseAndResume, ProgressStatusIndicator).
using System;
using System.Threading;

namespace Talnelio.Common
{
    public delegate void PauseAndResumeDelegate();

    /// <summary>
    /// Workers call WaitOne, which blocks while paused; the event is set while running.
    /// </summary>
    public class PauseAndResume
    {
        private volatile ManualResetEvent _mre = new ManualResetEvent(true);

        public void SetMRE(ManualResetEvent mre)
        {
            _mre = mre ?? throw new ArgumentNullException(nameof(mre));
        }

        public void PauseAll()
        {
            _mre.Reset();
        }

        public void ResumeAll()
        {
            _mre.Set();
        }

        public void WaitOne()
        {
            _mre.WaitOne();
        }
    }

    public class ProgressStatusIndicator
    {
        private volatile bool _paused;

        public bool PausedSignaled => _paused;

        public void SignalPause()
        {
            _paused = true;
        }

        public void SignalResume()
        {
            _paused = false;
        }

        public void SignalStop()
        {
            _paused = false;
        }
    }
}
