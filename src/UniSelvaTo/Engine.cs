/*
 * Drives the room's WebRTC transport. Connect makes the two peer connections, sends their ICE
 * candidates through the signal client, opens the WebSocket and waits for the server's join. Each
 * server message goes to HandleResponse, which either completes the task sources that Connect,
 * AddTrack and Negotiate await, or passes room events to Room. Publishing is a fixed sequence:
 * AddTrack waits for the TrackPublished reply for the track's cid, then Negotiate sends an offer
 * and waits for the answer. HandleClose fails every waiter still pending when the socket ends.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Cysharp.Threading.Tasks;
using SelvaTo.Proto;
using Unity.WebRTC;
using UnityEngine;

namespace UniSelvaTo {
    /// <summary>
    /// The room's transport: the signal connection, a publisher connection for the own tracks and a subscriber
    /// connection for the others', with their offers, answers and ICE candidates.
    /// </summary>
    public class Engine {
        /// <summary>
        /// Used for a screen capturer whose options give no dimensions.
        /// </summary>
        private static readonly Dimensions defaultCaptureSize = new Dimensions(1280, 720);
        public readonly SignalClient signalClient = new SignalClient();
        private readonly Room room;
        /// <summary>
        /// Waiters for TrackPublished replies, keyed by the cid sent with AddTrack. An entry is
        /// removed when its reply arrives or when the connection closes.
        /// </summary>
        private readonly Dictionary<string, TaskCompletionSource<TrackInfo>> pendingTracks = new Dictionary<string, TaskCompletionSource<TrackInfo>>();
        /// <summary>
        /// Allows one negotiation at a time, so the single answer field always belongs to the offer
        /// in flight.
        /// </summary>
        private readonly SemaphoreSlim negotiating = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Completed by the Join response and failed by HandleClose; Connect awaits it.
        /// </summary>
        private TaskCompletionSource<bool> joined;
        /// <summary>
        /// Replaced for each offer in Negotiate.
        /// </summary>
        private TaskCompletionSource<SessionDescription> answer;
        internal RTCPeerConnection publisher;
        internal RTCPeerConnection subscriber;

        internal Engine(Room room) {
            this.room = room;
        }

        /// <summary>
        /// A video track on what the capturer's camera renders, giving the camera a target texture of the
        /// capture size when it has none.
        /// </summary>
        public static VideoStreamTrack CreateVideoTrack(VideoCapturer capturer) {
            var screen = capturer as ScreenCapturer;
            // Any capturer that is not a ScreenCapturer is cast to WebCamCapturer; another type
            // throws InvalidCastException here.
            Camera camera = screen != null ? screen.ScreenCamera : ((WebCamCapturer)capturer).Camera;
            if (!camera.targetTexture) {
                // A screen capturer built with ScreenShareCaptureOptions(null, 30) gets 1280×720.
                // A webcam's options always carry a size, because their constructor fills in
                // 1280×720.
                Dimensions size = screen != null ? screen.Options.Dimensions ?? defaultCaptureSize : ((WebCamCapturer)capturer).Options.Dimensions;
                camera.targetTexture = new RenderTexture(size.Width, size.Height, 0,
                    WebRTC.GetSupportedRenderTextureFormat(SystemInfo.graphicsDeviceType), 0);
            }
            // A target texture the camera already has is reused as it is, so its size takes
            // precedence over the options.
            return new VideoStreamTrack(camera.targetTexture);
        }

        /// <summary>
        /// Returns only after the server's Join response. Throws if the socket fails to open or
        /// closes before the join, because HandleClose fails joined.
        /// </summary>
        internal async UniTask Connect(string url, string token) {
            var configuration = new RTCConfiguration();
            publisher = new RTCPeerConnection(ref configuration);
            subscriber = new RTCPeerConnection(ref configuration);
            // The handlers are attached before the socket opens, so candidates and tracks are
            // routed from the start.
            publisher.OnIceCandidate = candidate => SendCandidate(candidate, SignalTarget.Publisher);
            subscriber.OnIceCandidate = candidate => SendCandidate(candidate, SignalTarget.Subscriber);
            // Received tracks go to Room.OnTrack, which matches them to publications by stream id.
            subscriber.OnTrack = room.OnTrack;
            joined = new TaskCompletionSource<bool>();
            // Returns once the socket is open and the receive loop has started; the join arrives
            // afterwards.
            await signalClient.Connect(url, token, HandleResponse, HandleClose);
            await joined.Task;
        }

        /// <summary>
        /// The waiter is registered before the request is sent, so a fast TrackPublished reply
        /// still finds it. The returned TrackInfo carries the sid the server gave the track.
        /// </summary>
        internal async UniTask<TrackInfo> AddTrack(string cid, string name, TrackType type) {
            var published = new TaskCompletionSource<TrackInfo>();
            pendingTracks[cid] = published;
            await signalClient.SendAddTrack(cid, name, type);
            return await published.Task;
        }

        /// <summary>
        /// Offers the publisher's tracks to the server and applies its answer, one negotiation at a time.
        /// </summary>
        internal async UniTask Negotiate() {
            await negotiating.WaitAsync();
            try {
                RTCSessionDescriptionAsyncOperation operation = publisher.CreateOffer();
                await operation;
                RTCSessionDescription offer = operation.Desc;
                await publisher.SetLocalDescription(ref offer);
                // Created after the local description is set and before the offer is sent, so the
                // Answer response completes this negotiation's source.
                answer = new TaskCompletionSource<SessionDescription>();
                await signalClient.SendOffer(offer.sdp);
                // Throws if the connection closes before the answer arrives, because HandleClose
                // fails the source.
                var description = new RTCSessionDescription { type = RTCSdpType.Answer, sdp = (await answer.Task).Sdp };
                await publisher.SetRemoteDescription(ref description);
            } finally {
                // Released in finally, so a failed negotiation does not block later ones.
                negotiating.Release();
            }
        }

        internal void Close() {
            publisher?.Close();
            subscriber?.Close();
        }

        /// <summary>
        /// Runs on the receive loop for each message. Message kinds not listed here are ignored.
        /// </summary>
        private void HandleResponse(SignalResponse response) {
            switch (response.MessageCase) {
                case SignalResponse.MessageOneofCase.Join:
                    room.OnJoin(response.Join);
                    // Completed after OnJoin, so LocalParticipant is set when Connect resumes. A
                    // second Join leaves the task unchanged.
                    joined.TrySetResult(true);
                    break;
                case SignalResponse.MessageOneofCase.Answer:
                    answer?.TrySetResult(response.Answer);
                    break;
                case SignalResponse.MessageOneofCase.Offer:
                    HandleOffer(response.Offer);
                    break;
                case SignalResponse.MessageOneofCase.Trickle:
                    // The candidate arrives as RTCIceCandidateInit JSON, the same shape
                    // SendCandidate writes. The target field selects the peer connection.
                    var init = JsonUtility.FromJson<RTCIceCandidateInit>(response.Trickle.CandidateInit);
                    (response.Trickle.Target == SignalTarget.Publisher ? publisher : subscriber).AddIceCandidate(new RTCIceCandidate(init));
                    break;
                case SignalResponse.MessageOneofCase.TrackPublished:
                    // A TrackPublished reply whose cid has no waiter is dropped.
                    if (pendingTracks.Remove(response.TrackPublished.Cid, out TaskCompletionSource<TrackInfo> published)) {
                        published.TrySetResult(response.TrackPublished.Track);
                    }
                    break;
                case SignalResponse.MessageOneofCase.Update:
                    room.OnParticipantUpdate(response.Update);
                    break;
                case SignalResponse.MessageOneofCase.Mute:
                    room.OnMute(response.Mute);
                    break;
            }
        }

        // The signal connection closed: whatever still waits for the server fails.
        private void HandleClose() {
            var closed = new InvalidOperationException("The signal connection is closed");
            joined?.TrySetException(closed);
            answer?.TrySetException(closed);
            foreach (TaskCompletionSource<TrackInfo> published in pendingTracks.Values) {
                published.TrySetException(closed);
            }
            // Leaves no failed waiters in the dictionary for a later AddTrack to meet.
            pendingTracks.Clear();
        }

        // The server offers every track this participant receives; the new ones arrive through OnTrack.
        private async void HandleOffer(SessionDescription offer) {
            // This method is not awaited: HandleResponse returns before the answer is sent, and an
            // exception here does not reach the receive loop.
            var description = new RTCSessionDescription { type = RTCSdpType.Offer, sdp = offer.Sdp };
            await subscriber.SetRemoteDescription(ref description);
            RTCSessionDescriptionAsyncOperation operation = subscriber.CreateAnswer();
            await operation;
            RTCSessionDescription localAnswer = operation.Desc;
            await subscriber.SetLocalDescription(ref localAnswer);
            await signalClient.SendAnswer(localAnswer.sdp);
        }

        private void SendCandidate(RTCIceCandidate candidate, SignalTarget target) {
            var init = new RTCIceCandidateInit { candidate = candidate.Candidate, sdpMid = candidate.SdpMid, sdpMLineIndex = candidate.SdpMLineIndex };
            // Not awaited. The send is serialized with the others by the signal client's
            // semaphore.
            signalClient.SendCandidate(JsonUtility.ToJson(init), target);
        }
    }
}
