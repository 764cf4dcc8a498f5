/*
 * Captures from a Unity camera for screen sharing. Starting enables the camera and publishes the
 * configured dimensions. Stopping disables the camera and clears the dimensions. Each step happens
 * only after the base capturer accepts the state change.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace UniSelvaTo {
    public class ScreenCapturer : VideoCapturer {
        public readonly Camera ScreenCamera;
        public readonly ScreenShareCaptureOptions Options;

        internal ScreenCapturer(Camera screenCamera, ScreenShareCaptureOptions? options = null) {
            ScreenCamera = screenCamera;
            Options = options ?? new ScreenShareCaptureOptions(null, 30);
        }

        public override async UniTask<bool> StartCapture() {
            // When the base refuses the change, the camera and dimensions stay as they were and
            // false is returned.
            if (!await base.StartCapture()) {
                return false;
            }

            ScreenCamera.enabled = true;
            dimensions = Options.Dimensions;
            return true;
        }

        public override async UniTask<bool> StopCapture() {
            if (!await base.StopCapture()) {
                return false;
            }
            ScreenCamera.enabled = false;
            // Dimensions read as null while the capturer is stopped.
            dimensions = null;
            return true;
        }
    }
}
