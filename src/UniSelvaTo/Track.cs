/*
 * Wraps a WebRTC media track with its name, kind and source, plus a started flag that Start and
 * Stop only read and write inside closures handed to queue.Sync, each returning whether the call
 * changed the flag. LocalTrack, LocalAudioTrack and RemoteVideoTrack add only constructors: the
 * audio one fixes kind and source and makes its own AudioStreamTrack, while the remote one takes
 * whatever kind, source and track the caller passes.
 */
using Cysharp.Threading.Tasks;
using Dispatch;
using Unity.WebRTC;

namespace UniSelvaTo {
    public class Track {
        public enum Kind {
            Audio,
            Video
        }

        public enum Source {
            Unknown,
            Camera,
            Microphone,
            ScreenShareVideo,
            ScreenShareAudio
        }

        public readonly string name;
        public readonly Kind kind;
        public readonly Source source;
        /// <summary>
        /// Internal, so other code in the assembly can put its own work on the same queue that
        /// orders Start and Stop.
        /// </summary>
        internal readonly SerialQueue queue = new SerialQueue();
        private bool started;

        public string sid { get; internal set; }
        public MediaStreamTrack MediaTrack { get; protected set; }

        internal Track(string name, Kind kind, Source source, MediaStreamTrack track) {
            this.name = name;
            this.kind = kind;
            this.source = source;
            MediaTrack = track;
        }

        /// <summary>
        /// False when the track was already started.
        /// </summary>
        public virtual async UniTask<bool> Start() {
            // The test and the set sit in one closure: Start gives true, a second Start false,
            // then Stop true and Start true again.
            return queue.Sync(() => {
                if (started) {
                    return false;
                }
                started = true;
                return true;
            });
        }

        /// <summary>
        /// False when the track was already stopped.
        /// </summary>
        public virtual async UniTask<bool> Stop() {
            return queue.Sync(() => {
                if (!started) {
                    return false;
                }
                started = false;
                return true;
            });
        }
    }

    public class LocalTrack : Track {
        internal LocalTrack(string name, Kind kind, Source source, MediaStreamTrack track) : base(name, kind, source, track) {
        }
    }

    /// <summary>
    /// The microphone's track.
    /// </summary>
    public class LocalAudioTrack : LocalTrack {
        /// <summary>
        /// Each instance creates a new AudioStreamTrack rather than receiving one.
        /// </summary>
        internal LocalAudioTrack(string name) : base(name, Kind.Audio, Source.Microphone, new AudioStreamTrack()) {
        }
    }

    /// <summary>
    /// A video track received from another participant; its frames arrive through VideoStreamTrack.OnVideoReceived.
    /// </summary>
    public class RemoteVideoTrack : Track {
        internal RemoteVideoTrack(string name, Kind kind, Source source, MediaStreamTrack track) : base(name, kind, source, track) {
        }
    }
}
