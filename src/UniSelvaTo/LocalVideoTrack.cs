/*
 * Builds local video tracks around a capturer. The factory methods pick a camera and a source, and
 * wrap the camera in a screen or webcam capturer. The constructor turns that capturer into a media
 * track through Engine. Start and Stop first run the base track lifecycle, then start or stop the
 * capturer on the track's queue.
 */
using Cysharp.Threading.Tasks;
using SelvaTo.Proto;
using UnityEngine;
using Unity.WebRTC;

namespace UniSelvaTo {
    public class LocalVideoTrack : LocalTrack {
        public static LocalVideoTrack CreateScreenCapturerTrack(
            Camera screenCamera, string name = "screen_share",
            ScreenShareCaptureOptions? options = null) {
            // Falls back to default screen-share options when the caller passes none.
            var videoCapturer = new ScreenCapturer(screenCamera, options ?? new ScreenShareCaptureOptions(null, 30));
            return new LocalVideoTrack(name, Track.Source.ScreenShareVideo, videoCapturer);
        }

        public static LocalVideoTrack CreateWebCamCapturerTrack(
            WebCamDevice webCamDevice, string name = "camera",
            CameraCaptureOptions? options = null) {
            // The capturer is built from the scene's main camera, which Unity may return as null.
            var cameraController = Camera.main;
            var videoCapturer = new WebCamCapturer(cameraController, options ?? new CameraCaptureOptions(null, null, 30));
            return new LocalVideoTrack(name, Track.Source.Camera, videoCapturer);
        }

        /// <summary>
        /// The video capturer created for this track
        /// </summary>
        public VideoCapturer? Capturer { get; internal set; }

        /// <summary>
        /// The base gets no media track yet, because it can only be made from the capturer below.
        /// </summary>
        internal LocalVideoTrack(string name, Track.Source source, VideoCapturer videoCapturer) : base(name, Track.Kind.Video, source, null) {
            Capturer = videoCapturer;
            var videoTrack = Engine.CreateVideoTrack(videoCapturer);
            videoTrack.Enabled = true;
            MediaTrack = videoTrack;
        }

        /// <summary>
        /// The returned flag is the base track's result, not whether the capturer started.
        /// </summary>
        public override async UniTask<bool> Start() {
            var didStart = await base.Start();

            // Assumes the base start has left a queue in place. Running the capture on it orders
            // it after other queued track work.
            return await queue!.Sync(async () => {
                await Capturer!.StartCapture();
                return didStart;
            });
        }

        /// <summary>
        /// Stopping mirrors Start: the base track stops first, then the capturer stops on the
        /// queue.
        /// </summary>
        public override async UniTask<bool> Stop() {
            var didStop = await base.Stop();
            return await queue!.Sync(async () => {
                await Capturer!.StopCapture();
                return didStop;
            });
        }
    }
}
