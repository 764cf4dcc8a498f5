// Plain stand-in for the Unity.WebRTC media engine (not served here); no media flows. Tracks, the frame update that
// raises OnVideoReceived, and RTCPeerConnection as the SDK calls it: an offer or answer is SDP text with one m= line
// per track and its a=msid:<stream id> <track id>; a remote offer raises OnTrack for each msid not seen before.
// Every operation completes at once and no ICE candidates are raised.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Rendering;

namespace Unity.WebRTC {
    public enum TrackKind {
        Audio,
        Video
    }

    public class MediaStreamTrack {
        public string Id { get; } = Guid.NewGuid().ToString();
        public TrackKind Kind { get; }
        public bool Enabled { get; set; } = true;

        internal MediaStreamTrack(TrackKind kind) {
            Kind = kind;
        }
    }

    public delegate void OnVideoReceived(Texture renderer);

    public class VideoStreamTrack : MediaStreamTrack {
        internal static readonly List<VideoStreamTrack> received = new List<VideoStreamTrack>();
        public Texture Texture { get; private set; }
        public event OnVideoReceived OnVideoReceived;

        public VideoStreamTrack(Texture texture) : base(TrackKind.Video) {
            Texture = texture;
        }

        internal void Receive() {
            // Every received video gets a 1280×720 BGRA32 texture, while Unity.WebRTC sizes the
            // texture from the incoming frames.
            Texture = new RenderTexture(1280, 720, 0, RenderTextureFormat.BGRA32, 0);
            OnVideoReceived?.Invoke(Texture);
        }
    }

    public class AudioStreamTrack : MediaStreamTrack {
        public AudioStreamTrack() : base(TrackKind.Audio) {
        }
    }

    public static class AudioSourceExtension {
        // A received track would feed the source's samples; no audio flows in the stand-in.
        public static void SetTrack(this AudioSource source, AudioStreamTrack track) {
        }
    }

    public class MediaStream {
        public string Id { get; }

        internal MediaStream(string id) {
            Id = id;
        }
    }

    public static class WebRTC {
        public static IEnumerator Update() {
            while (true) {
                VideoStreamTrack[] tracks;
                lock (VideoStreamTrack.received) {
                    tracks = VideoStreamTrack.received.ToArray();
                    VideoStreamTrack.received.Clear();
                }
                foreach (VideoStreamTrack track in tracks) {
                    track.Receive();
                }
                yield return null;
            }
        }

        public static RenderTextureFormat GetSupportedRenderTextureFormat(GraphicsDeviceType type) {
            return RenderTextureFormat.BGRA32;
        }
    }

    public enum RTCSdpType {
        Offer,
        Answer
    }

    public struct RTCSessionDescription {
        public RTCSdpType type;
        public string sdp;
    }

    public struct RTCConfiguration {
    }

    public class RTCIceCandidateInit {
        public string candidate;
        public string sdpMid;
        public int? sdpMLineIndex;
    }

    public class RTCIceCandidate {
        public RTCIceCandidate(RTCIceCandidateInit init) {
            Candidate = init.candidate;
            SdpMid = init.sdpMid;
            SdpMLineIndex = init.sdpMLineIndex;
        }

        public string Candidate { get; }
        public string SdpMid { get; }
        public int? SdpMLineIndex { get; }
    }

    public class RTCRtpSender {
        public MediaStreamTrack Track { get; internal set; }
        internal string streamId;
    }

    public class RTCTrackEvent {
        public MediaStreamTrack Track { get; internal set; }
        public IEnumerable<MediaStream> Streams { get; internal set; }
    }

    public class AsyncOperationBase : IEnumerator {
        public bool IsDone { get; } = true;

        public object Current {
            get { return null; }
        }

        public bool MoveNext() {
            return !IsDone;
        }

        public void Reset() {
        }
    }

    public class RTCSessionDescriptionAsyncOperation : AsyncOperationBase {
        public RTCSessionDescription Desc { get; internal set; }
    }

    public class RTCSetSessionDescriptionAsyncOperation : AsyncOperationBase {
    }

    public delegate void DelegateOnIceCandidate(RTCIceCandidate candidate);
    public delegate void DelegateOnTrack(RTCTrackEvent e);

    public class RTCPeerConnection {
        private readonly List<RTCRtpSender> senders = new List<RTCRtpSender>();
        private readonly HashSet<string> receivedIds = new HashSet<string>();
        private string remoteOffer;
        public DelegateOnIceCandidate OnIceCandidate { get; set; }
        public DelegateOnTrack OnTrack { get; set; }

        /// <summary>
        /// The configuration is ignored; Unity.WebRTC hands it, with its ICE servers, to the native
        /// connection.
        /// </summary>
        public RTCPeerConnection(ref RTCConfiguration configuration) {
        }

        public RTCRtpSender AddTrack(MediaStreamTrack track, MediaStream stream = null) {
            var sender = new RTCRtpSender { Track = track, streamId = stream?.Id ?? "-" };
            senders.Add(sender);
            return sender;
        }

        public RTCSessionDescriptionAsyncOperation CreateOffer() {
            var sdp = new StringBuilder("v=0\r\n");
            foreach (RTCRtpSender sender in senders) {
                sdp.Append(MediaLine(sender.Track.Kind, sender.streamId, sender.Track.Id));
            }
            return Described(RTCSdpType.Offer, sdp.ToString());
        }

        public RTCSessionDescriptionAsyncOperation CreateAnswer() {
            // The answer copies only the remote offer's m= lines, dropping their a=msid lines, so
            // it describes none of this side's senders, unlike a Unity.WebRTC answer, which
            // includes the local tracks.
            string lines = string.Concat((remoteOffer ?? "").Split("\r\n").Where(l => l.StartsWith("m=")).Select(l => l + "\r\n"));
            return Described(RTCSdpType.Answer, "v=0\r\n" + lines);
        }

        /// <summary>
        /// The description is not kept and changes nothing, unlike Unity.WebRTC, which applies it
        /// to the connection.
        /// </summary>
        public RTCSetSessionDescriptionAsyncOperation SetLocalDescription(ref RTCSessionDescription description) {
            return new RTCSetSessionDescriptionAsyncOperation();
        }

        public RTCSetSessionDescriptionAsyncOperation SetRemoteDescription(ref RTCSessionDescription description) {
            if (description.type == RTCSdpType.Offer) {
                remoteOffer = description.sdp;
                TrackKind kind = TrackKind.Audio;
                foreach (string line in description.sdp.Split("\r\n")) {
                    if (line.StartsWith("m=")) {
                        kind = line.StartsWith("m=video") ? TrackKind.Video : TrackKind.Audio;
                    } else if (line.StartsWith("a=msid:")) {
                        string[] ids = line.Substring(7).Split(' ');
                        if (receivedIds.Add(ids[1])) {
                            Receive(kind, ids[0]);
                        }
                    }
                }
            }
            return new RTCSetSessionDescriptionAsyncOperation();
        }

        /// <summary>
        /// Every candidate is dropped and true returned; Unity.WebRTC returns whether the native
        /// connection accepted it.
        /// </summary>
        public bool AddIceCandidate(RTCIceCandidate candidate) {
            return true;
        }

        public void Close() {
            senders.Clear();
        }

        private void Receive(TrackKind kind, string streamId) {
            MediaStreamTrack track;
            if (kind == TrackKind.Video) {
                var video = new VideoStreamTrack(null);
                lock (VideoStreamTrack.received) {
                    VideoStreamTrack.received.Add(video);
                }
                track = video;
            } else {
                track = new AudioStreamTrack();
            }
            OnTrack?.Invoke(new RTCTrackEvent { Track = track, Streams = new[] { new MediaStream(streamId) } });
        }

        private static string MediaLine(TrackKind kind, string streamId, string trackId) {
            return (kind == TrackKind.Video ? "m=video\r\n" : "m=audio\r\n") + "a=msid:" + streamId + " " + trackId + "\r\n";
        }

        private static RTCSessionDescriptionAsyncOperation Described(RTCSdpType type, string sdp) {
            return new RTCSessionDescriptionAsyncOperation { Desc = new RTCSessionDescription { type = type, sdp = sdp } };
        }
    }
}
