/*
 * Plays a frame-by-frame animation by swapping the vector graphic of the SVGRenderer on the same
 * GameObject. Each LateUpdate moves progress, in seconds, forward or backward by scaled frame
 * time. It then lets AnimationEnded decide what happens at an end, clamps or wraps progress by
 * wrapMode, and has UpdateMesh map progress to a frame index. Play, Pause, Stop and Restart only
 * set the playing flag and reset counters, so progress changes only inside LateUpdate. OnComplete,
 * OnFrameChange, onPlay and onStop report ends, frame swaps, starts and stops to listeners.
 */
using UnityEngine;
using SVGImporter;
using EasyEditor;
using UnityEngine.Events;
using DRATEREX.Town.Core;
using System;
using Object = UnityEngine.Object;
using UnityEngine.Serialization;

namespace DRATEREX.Town.Core {
    [RequireComponent(typeof(SVGRenderer))]
    public class StreetSVGAnimator : MonoBehaviour {
        [Inspector(group = "Frames Control", order = 1)]
        public SVGAsset[] frames;

        [Inspector(group = "Animation Settings")]
        [SerializeField]
        private bool useStandardFPS = true;

        [Visibility("useStandardFPS", false)]
        [SerializeField]
        private float fps = 1f;

        public const float standardFPS = 18f;
        public WrapMode wrapMode;
        public bool playOnAwake = true;
        public float timeScale = 1;
        public bool direction = true;
        public int currentLoop;
        /// <summary>
        /// Passes allowed after the first; any negative value means no limit. With loops = 2 the
        /// counter reads 0, then 1, then 2 at the first three ends, and that third end completes,
        /// so three passes play.
        /// </summary>
        public int loops = -1;
        /// <summary>
        /// When an end completes playback, true calls Stop, which puts progress back at the start
        /// for the current direction; false only clears the playing flag and fires onStop.
        /// </summary>
        public bool rewind;

        public float progress;

        [NonSerialized]
        private float duration = -1f;

        [SerializeField]
        protected bool _isPlaying;
        protected SVGRenderer svgRenderer;

        [Inspector(group = "Events")]
        [FormerlySerializedAs("onComplete")]
        [SerializeField]
        protected OnCompleteEvent m_onComplete = new OnCompleteEvent();

        [FormerlySerializedAs("onFrameChange")]
        [SerializeField]
        protected OnFrameChangeEvent m_onFrameChange = new OnFrameChangeEvent();

        [SerializeField]
        protected UnityEvent onPlay;

        [SerializeField]
        protected UnityEvent onStop;

        public OnCompleteEvent OnComplete { get { return m_onComplete; } }
        public OnFrameChangeEvent OnFrameChange { get { return m_onFrameChange; } }

        public float FramePerSecond {
            get { return fps; }
            set { fps = value; }
        }

        /// <summary>
        /// Fires onPlay only on a change from stopped to playing. Progress is kept, so a paused
        /// animation resumes where it was.
        /// </summary>
        public void Play() {
            if (!_isPlaying && onPlay != null) {
                onPlay.Invoke();
            }
            _isPlaying = true;
        }

        public void Stop() {
            currentLoop = 0;
            progress = direction ? 0 : Duration;

            if (_isPlaying == true) {
                FireStopEvent();
            }

            _isPlaying = false;
        }

        public void Pause() {
            _isPlaying = false;
        }

        public void Restart() {
            // Because Stop runs first, a direction set before this call decides whether playback
            // starts from 0 or from Duration.
            Stop();
            Play();
        }

        public bool isPlaying {
            get {
                return _isPlaying;
            }
        }

        public void LastFrame() {
            if (frames.Length < 1) {
                return;
            }
            svgRenderer.vectorGraphics = frames[frames.Length - 1];
        }

        public void UpdateMesh() {
            TryInitialize();
            if (frames.Length < 1) {
                return;
            }
            // Maps normalized progress to a frame. With 10 frames and progress 0.37, 3.7 - 0.5 =
            // 3.2 rounds to frame 3; the clamp keeps both ends inside 0 to 9.
            var frame = Mathf.Clamp(Mathf.RoundToInt(NormalizedProgress * frames.Length - 0.5f), 0, frames.Length - 1);
            if (svgRenderer.vectorGraphics != frames[frame]) {
                svgRenderer.vectorGraphics = frames[frame];
                m_onFrameChange.Invoke(this, frame);
            }
        }

        public float NormalizedProgress {
            get {
                if (Duration == 0) {
                    return 0;
                }
                return Mathf.Clamp01(progress / Duration);
            }
        }

        public float Duration {
            get {
                if (duration < 0f) {
                    // Length is frame count over frame rate, e.g. 36 frames at the standard 18 fps
                    // last 2 seconds.
                    duration = frames.Length / (useStandardFPS ? standardFPS : fps);
                }
                return duration;
            }
        }

        #region Unity methods

        private void Awake() {
            TryInitialize();
        }

        private void Start() {
            if (playOnAwake) {
                Play();
            }
        }

        private void OnEnable() {
            UpdateMesh();
        }

        private void LateUpdate() {
            if (!_isPlaying) {
                return;
            }

            if (progress >= 0 && direction) {
                progress += Time.deltaTime * timeScale;
                if (progress >= Duration) {
                    AnimationEnded();
                }
            }
            else if (progress <= Duration && !direction) {
                progress -= Time.deltaTime * timeScale;
                if (progress <= 0f) {
                    AnimationEnded();
                }
            }

            // LOOP carries overshoot into the next pass: with Duration 1, a progress of 1.1
            // becomes 0.1, and a backward -0.05 becomes 0.95. ONCE and PING_PONG hold progress at
            // the end reached, and PING_PONG's flipped direction then moves it back.
            switch (wrapMode) {
                case WrapMode.ONCE:
                    progress = Mathf.Clamp(progress, 0, Duration);
                    break;
                case WrapMode.LOOP:
                    progress = Mathf.Repeat(progress, Duration);
                    break;
                case WrapMode.PING_PONG:
                    progress = Mathf.Clamp(progress, 0, Duration);
                    break;
            }

            UpdateMesh();
        }

        #endregion

        private void TryInitialize() {
            if (svgRenderer == null) {
                svgRenderer = GetComponent<SVGRenderer>();
            }
        }


        private void FireStopEvent() {
            if (onStop != null) {
                onStop.Invoke();
            }
        }

        /// <summary>
        /// Runs when progress reaches an end. ONCE always completes. LOOP and PING_PONG complete
        /// once currentLoop has reached a non-negative loops; otherwise they count the pass, and
        /// PING_PONG also reverses direction.
        /// </summary>
        private void AnimationEnded() {
            switch (wrapMode) {
                case WrapMode.ONCE:
                    if (rewind) {
                        Stop();
                    }
                    else {
                        _isPlaying = false;
                        FireStopEvent();
                    }
                    m_onComplete.Invoke(this);
                    break;
                case WrapMode.LOOP:
                    if (loops >= 0 && currentLoop >= loops) {
                        if (rewind) {
                            Stop();
                        }
                        else {
                            currentLoop = loops;
                            _isPlaying = false;
                            FireStopEvent();
                        }
                        m_onComplete.Invoke(this);
                    }
                    else {
                        currentLoop++;
                    }
                    break;
                case WrapMode.PING_PONG:
                    if (loops >= 0 && currentLoop >= loops) {
                        if (rewind) {
                            Stop();
                        }
                        else {
                            currentLoop = loops;
                            _isPlaying = false;
                            FireStopEvent();
                        }
                        m_onComplete.Invoke(this);
                    }
                    else {
                        direction = !direction;
                        currentLoop++;
                    }
                    break;
            }
        }
    }
}
