using System.Collections;

namespace DRATEREX.Base
{
    /// <summary>
    /// A coroutine that the framework runs on its own object, so it lives on across scene loads
    /// and needs no behaviour of the caller. Stop ends it at its next step.
    /// </summary>
    public class DPBaseTask
    {
        private readonly IEnumerator routine;
        private bool stopped;

        public bool Running { get; private set; }

        public DPBaseTask(IEnumerator routine, bool autoStart = true)
        {
            this.routine = routine;
            if (autoStart) {
                Start();
            }
        }

        public void Start()
        {
            Running = true;
            DPBase.Instance.StartCoroutine(Run());
        }

        public void Stop()
        {
            stopped = true;
            Running = false;
        }

        private IEnumerator Run()
        {
            while (!stopped && routine.MoveNext()) {
                yield return routine.Current;
            }
            Running = false;
        }
    }
}
