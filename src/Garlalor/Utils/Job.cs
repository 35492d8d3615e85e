/*
 * A coroutine run on the persistent JobManager, so it outlives scene loads. It starts at once
 * unless told not to; Kill pauses it, and Start resumes the same enumerator where it stopped.
 */
using System.Collections;

namespace Garlalor.Utils
{
    public class Job
    {
        private IEnumerator _routine;
        private bool _isRunning;
        private int _runCount;

        public Job(IEnumerator routine, bool shouldStart = true)
        {
            _routine = routine;
            if (shouldStart)
            {
                Start();
            }
        }

        public static Job Make(IEnumerator routine, bool shouldStart = true)
        {
            return new Job(routine, shouldStart);
        }

        public void Start()
        {
            if (!_isRunning)
            {
                _isRunning = true;
                JobManager.Instance.StartCoroutine(Run(++_runCount));
            }
        }

        public void Kill()
        {
            _isRunning = false;
        }

        // A run ends when the job is killed or started again after a kill, so only one run steps
        // the enumerator at a time.
        private IEnumerator Run(int runCount)
        {
            while (_isRunning && runCount == _runCount)
            {
                if (_routine.MoveNext())
                {
                    yield return _routine.Current;
                }
                else
                {
                    _isRunning = false;
                }
            }
        }
    }
}
