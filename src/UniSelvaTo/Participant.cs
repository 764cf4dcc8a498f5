/*
 * Models the participants of a room. The base class holds the server's sid and identity.
 * LocalParticipant publishes, mutes and unmutes this client's camera and microphone.
 * RemoteParticipant follows another participant's publications as the server reports them.
 * Publishing goes through the Engine in a fixed order: the server assigns the track's sid, the
 * track is added to the publisher connection and negotiated, the track starts, and only then is
 * the delegate told. RemoteParticipant keeps audio and video publications in separate lists chosen
 * by kind, and reconciles them with each ParticipantInfo update.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using SelvaTo.Proto;
using UnityEngine;

namespace UniSelvaTo {
    public class Participant {
        public string sid { get; }
        public string identity { get; }
        public Room Room { get; }

        /// <summary>
        /// Sid and identity are copied once from info; later updates do not change them.
        /// </summary>
        internal Participant(Room room, ParticipantInfo info) {
            Room = room;
            sid = info.Sid;
            identity = info.Identity;
        }
    }

    public class LocalParticipant : Participant {
        /// <summary>
        /// Room.CleanupDisconnection also empties this list.
        /// </summary>
        internal readonly List<LocalTrackPublication> publications = new List<LocalTrackPublication>();

        internal LocalParticipant(Room room, ParticipantInfo info) : base(room, info) {
        }

        /// <summary>
        /// The first enable publishes a track captured from the camera; later calls mute or unmute it.
        /// </summary>
        public UniTask SetCamera(bool enable, Camera camera) {
            LocalTrackPublication publication = publications.Find(p => p.Track.source == Track.Source.Camera);
            // If a publication exists, enable only mutes or unmutes it. If none exists and enable
            // is false, SetMuted gets null and returns at once. For example, SetCamera(false)
            // before any publish does nothing, and a second SetCamera(true) unmutes the existing
            // track instead of publishing again.
            if (publication != null || !enable) {
                return SetMuted(publication, !enable);
            }
            // The capture options come from Room.options, which Room.Connect sets.
            var capturer = new WebCamCapturer(camera, Room.options.defaultCameraCaptureOptions);
            return Publish(new LocalVideoTrack("camera", Track.Source.Camera, capturer));
        }

        /// <summary>
        /// The first enable publishes the microphone; later calls mute or unmute it.
        /// </summary>
        public UniTask SetMicrophone(bool enable) {
            LocalTrackPublication publication = publications.Find(p => p.Track.source == Track.Source.Microphone);
            if (publication != null || !enable) {
                return SetMuted(publication, !enable);
            }
            return Publish(new LocalAudioTrack("microphone"));
        }

        private async UniTask SetMuted(LocalTrackPublication publication, bool muted) {
            // No message is sent when there is no publication or it is already in the requested
            // state.
            if (publication == null || publication.muted == muted) {
                return;
            }
            // The server is told first. The local flag changes only after the send completes.
            await Room.engine.signalClient.SendMuteTrack(publication.sid, muted);
            publication.UpdateMuted(this, muted);
        }

        private async UniTask Publish(LocalTrack track) {
            Engine engine = Room.engine;
            // Audio tracks map to TrackType.Audio; every other kind maps to Video.
            TrackType type = track.kind == Track.Kind.Audio ? TrackType.Audio : TrackType.Video;
            // The media track's id serves as the cid. This call waits for the server's
            // TrackPublished reply.
            TrackInfo info = await engine.AddTrack(track.MediaTrack.Id, track.name, type);
            track.sid = info.Sid;
            var publication = new LocalTrackPublication(info, track);
            // The publication is listed before negotiation, so Room.OnMute can already find it by
            // sid.
            publications.Add(publication);
            engine.publisher.AddTrack(track.MediaTrack);
            // The engine's semaphore serializes Negotiate, so two publishes in flight are offered
            // one after the other.
            await engine.Negotiate();
            await track.Start();
            Room.roomDelegate.DidPublish(Room, this, publication);
        }
    }

    public class RemoteParticipant : Participant {
        public readonly List<RemoteTrackPublication> audioTracks = new List<RemoteTrackPublication>();
        public readonly List<RemoteTrackPublication> videoTracks = new List<RemoteTrackPublication>();

        /// <summary>
        /// Tracks known at creation become publications without a Track. Room.OnTrack attaches the
        /// track when the media arrives.
        /// </summary>
        internal RemoteParticipant(Room room, ParticipantInfo info) : base(room, info) {
            foreach (TrackInfo track in info.Tracks) {
                Add(new RemoteTrackPublication(track));
            }
        }

        /// <summary>
        /// Searches the audio list, then the video list, by sid; returns null when nothing matches.
        /// </summary>
        internal RemoteTrackPublication GetPublication(string trackSid) {
            return audioTracks.Concat(videoTracks).FirstOrDefault(p => p.sid == trackSid);
        }

        /// <summary>
        /// Adds the tracks that are new, updates the muted flags and unpublishes the tracks that are gone.
        /// </summary>
        internal void Update(ParticipantInfo info) {
            // A disconnected participant gets no additions or mute updates, and all of its
            // publications are removed.
            bool left = info.State == ParticipantInfo.Types.State.Disconnected;
            foreach (TrackInfo track in left ? Enumerable.Empty<TrackInfo>() : info.Tracks) {
                RemoteTrackPublication publication = GetPublication(track.Sid);
                if (publication == null) {
                    Add(new RemoteTrackPublication(track));
                } else {
                    publication.UpdateMuted(this, track.Muted);
                }
            }
            // Iterates over a copy, because matching publications are removed from the lists
            // inside the loop.
            foreach (RemoteTrackPublication publication in audioTracks.Concat(videoTracks).ToArray()) {
                // Example: with publications A and B held and info listing B and C, C was added
                // above and B's mute flag updated, and A is removed here. DidUnsubscribe fires for
                // A only if OnTrack had attached a track to it.
                if (left || info.Tracks.All(t => t.Sid != publication.sid)) {
                    Tracks(publication.Kind).Remove(publication);
                    if (publication.Track != null) {
                        Room.roomDelegate.DidUnsubscribe(Room, this, publication, publication.Track);
                    }
                }
            }
        }

        private void Add(RemoteTrackPublication publication) {
            Tracks(publication.Kind).Add(publication);
        }

        /// <summary>
        /// Audio selects audioTracks; every other kind selects videoTracks.
        /// </summary>
        private List<RemoteTrackPublication> Tracks(Track.Kind kind) {
            return kind == Track.Kind.Audio ? audioTracks : videoTracks;
        }
    }
}
