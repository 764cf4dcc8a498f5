/*
 * Holds what a TrackInfo from the server says about a published track, plus the Track that carries
 * it once one is set; UpdateMuted keeps the muted flag, the media track's Enabled and the room's
 * delegate in step.
 */
using SelvaTo.Proto;

namespace UniSelvaTo {
    public class TrackPublication {
        public readonly string sid;
        public readonly string name;
        public readonly Track.Kind Kind;

        public Track Track { get; internal set; }
        public bool muted { get; private set; }

        internal TrackPublication(TrackInfo info) {
            sid = info.Sid;
            name = info.Name;
            // Any type other than TrackType.Audio counts as video.
            Kind = info.Type == TrackType.Audio ? Track.Kind.Audio : Track.Kind.Video;
            muted = info.Muted;
        }

        /// <summary>
        /// Records a change of the muted flag and tells the room's delegate of it.
        /// </summary>
        internal void UpdateMuted(Participant participant, bool value) {
            // An unchanged value returns here, so the delegate hears only real changes.
            if (muted == value) {
                return;
            }
            muted = value;
            if (Track?.MediaTrack != null) {
                // With no track or media track attached yet, only the flag changes, and the
                // delegate is still told.
                Track.MediaTrack.Enabled = !value;
            }
            participant.Room.roomDelegate.DidUpdate(participant.Room, participant, this, value);
        }
    }

    public class LocalTrackPublication : TrackPublication {
        internal LocalTrackPublication(TrackInfo info, LocalTrack track) : base(info) {
            Track = track;
        }
    }

    public class RemoteTrackPublication : TrackPublication {
        internal RemoteTrackPublication(TrackInfo info) : base(info) {
        }
    }
}
