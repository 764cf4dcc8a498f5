using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace UniSelvaTo {
    public class VideoCapturer {
        public enum CapturerState {
            Stopped,
            Started
        }

        public readonly List<VideoCapturerDelegate> delegates = new List<VideoCapturerDelegate>();
        private Dimensions? currentDimensions;

        public CapturerState captureState { get; private set; }

        /// <summary>
        /// The size being captured, null while stopped; each change is told to the delegates.
        /// </summary>
        protected Dimensions? dimensions {
            get { return currentDimensions; }
            set {
                currentDimensions = value;
                foreach (VideoCapturerDelegate capturerDelegate in delegates) {
                    capturerDelegate.Capturer(this, value);
                }
            }
        }

        /// <summary>
        /// False when capture was already started.
        /// </summary>
        public virtual async UniTask<bool> StartCapture() {
            return SetState(CapturerState.Started);
        }

        /// <summary>
        /// False when capture was already stopped.
        /// </summary>
        public virtual async UniTask<bool> StopCapture() {
            return SetState(CapturerState.Stopped);
        }

        private bool SetState(CapturerState state) {
            if (captureState == state) {
                return false;
            }
            captureState = state;
            foreach (VideoCapturerDelegate capturerDelegate in delegates) {
                capturerDelegate.Capturer(this, state);
            }
            return true;
        }
    }

    /// <summary>
    /// Captures what a camera renders into its target texture, at the size of the capture options. Unlike the
    /// screen capturer it leaves the camera enabled: it may be the scene's main camera.
    /// </summary>
    public class WebCamCapturer : VideoCapturer {
        public readonly Camera Camera;
        public readonly CameraCaptureOptions Options;

        internal WebCamCapturer(Camera camera, CameraCaptureOptions options) {
            Camera = camera;
            Options = options;
        }

        public override async UniTask<bool> StartCapture() {
            if (!await base.StartCapture()) {
                return false;
            }
            dimensions = Options.Dimensions;
            return true;
        }

        public override async UniTask<bool> StopCapture() {
            if (!await base.StopCapture()) {
                return false;
            }
            dimensions = null;
            return true;
        }
    }
}
