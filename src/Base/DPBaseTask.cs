using System.Collections;
using System.Collections.Generic;

namespace DRATEREX.Base
{
    /// <summary>
    /// A coroutine that the framework runs on its own object, so it lives on across scene loads
    /// and needs no behaviour of the caller. Stop ends it at its next step.
    /// </summary>
    public class DPBaseTask
    {
        private static readonly List<DPBaseTask> running = new List<DPBaseTask>();

        private readonly IEnumerator routine;

        public bool Running {
            get { return running.Contains(this); }
        }

        /// <summary>
        /// The tasks started and not yet ended or stopped, oldest first.
        /// </summary>
        public static List<DPBaseTask> RunningTasks {
            get { return new List<DPBaseTask>(running); }
        }

        public DPBaseTask(IEnumerator routine, bool autoStart = true)
        {
            this.routine = routine;
            if (autoStart) {
                Start();
            }
        }

        public void Start()
        {
            running.Add(this);
            DPBase.Instance.StartCoroutine(Run());
        }

        public void Stop()
        {
            running.Remove(this);
        }

        private IEnumerator Run()
        {
            while (Running && routine.MoveNext()) {
                yield return routine.Current;
            }
            running.Remove(this);
        }
    }
}
