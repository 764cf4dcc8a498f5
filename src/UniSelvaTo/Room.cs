/*
 * Owns one connection's lifecycle and applies the room events that Engine passes on.
 * PrepareConnection must run before Connect, because engine is null until it does; it also clears
 * any state left from an earlier connection. Engine calls OnJoin, OnParticipantUpdate, OnMute and
 * OnTrack as signal messages and received tracks arrive. Disconnect only signals the server.
 * CleanupDisconnection unpublishes the local tracks, drops the other participants and reports the
 * room as disconnected. Every status change goes through SetState, which reports the new and old
 * state to the delegate.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using SelvaTo.Proto;
using Unity.WebRTC;
using UnityEngine;

namespace UniSelvaTo {
    /// <summary>
    /// A room on the server: this client's own participant, the others with their tracks, and the delegate told
    /// of every change.
    /// </summary>
    public class Room {
        internal readonly IRoomDelegate roomDelegate;
        internal RoomOptions options;
        /// <summary>
        /// Starts as the default value, whose status is Disconnected.
        /// </summary>
        private ConnectionState connectionState;

        /// <summary>
        /// Keyed by participant sid. The local participant is never added, because
        /// OnParticipantUpdate filters it out once joined.
        /// </summary>
        public readonly Dictionary<string, RemoteParticipant> RemoteParticipants = new Dictionary<string, RemoteParticipant>();
        public readonly Dictionary<string, AudioSource> remoteAudioSources = new Dictionary<string, AudioSource>();

        public LocalParticipant LocalParticipant { get; private set; }
        public Engine engine { get; private set; }

        public Room(IRoomDelegate roomDelegate) {
            this.roomDelegate = roomDelegate;
        }

        /// <summary>
        /// Each connection gets a new Engine, and with it a new SignalClient and new peer
        /// connections.
        /// </summary>
        public void PrepareConnection() {
            engine = new Engine(this);
            RemoteParticipants.Clear();
            LocalParticipant = null;
        }

        /// <summary>
        /// Joins the room; throws when the server can't be reached or refuses the token.
        /// </summary>
        public async UniTask Connect(string url, string token, ConnectOptions connectOptions, RoomOptions roomOptions) {
            // Stored before connecting, so a publish made once the join completes reads these
            // options.
            options = roomOptions;
            SetState(ConnectionStatus.Connecting);
            try {
                await engine.Connect(url, token);
            } catch {
                engine.Close();
                SetState(ConnectionStatus.Disconnected);
                throw;
            }
            // Reached only after the Join response, because engine.Connect awaits it.
            SetState(ConnectionStatus.Connected);
        }

        /// <summary>
        /// Tells the server this participant leaves and closes the connection.
        /// </summary>
        public async UniTask Disconnect() {
            // Both steps do nothing when the socket is not open. Neither clears room state;
            // CleanupDisconnection does that.
            await engine.signalClient.SendLeave();
            await engine.signalClient.Close();
        }

        /// <summary>
        /// Unpublishes the local tracks, drops the other participants and closes the peer connections.
        /// </summary>
        public void CleanupDisconnection() {
            if (LocalParticipant != null) {
                // Iterates over a copy, because each publication is removed from the list inside
                // the loop.
                foreach (LocalTrackPublication publication in LocalParticipant.publications.ToArray()) {
                    LocalParticipant.publications.Remove(publication);
                    if (options.stopLocalTrackOnUnpublish) {
                        publication.Track.Stop();
                    }
                    // DidUnpublish is reported for every publication, whether or not its track was
                    // stopped.
                    roomDelegate.DidUnpublish(this, LocalParticipant, publication);
                }
            }
            // Remote participants are dropped without a DidLeave call.
            RemoteParticipants.Clear();
            engine.Close();
            SetState(ConnectionStatus.Disconnected);
        }

        /// <summary>
        /// Participants already in the room are added without DidJoin; only later arrivals in
        /// OnParticipantUpdate raise it.
        /// </summary>
        internal void OnJoin(JoinResponse join) {
            LocalParticipant = new LocalParticipant(this, join.Participant);
            foreach (ParticipantInfo info in join.OtherParticipants) {
                RemoteParticipants[info.Sid] = new RemoteParticipant(this, info);
            }
        }

        internal void OnParticipantUpdate(ParticipantUpdate update) {
            // Before the join, LocalParticipant is null, so no entry is filtered out.
            foreach (ParticipantInfo info in update.Participants.Where(p => p.Sid != LocalParticipant?.sid)) {
                if (!RemoteParticipants.TryGetValue(info.Sid, out RemoteParticipant participant)) {
                    // An unknown participant reported as disconnected is ignored. Any other
                    // unknown participant is added and announced.
                    if (info.State != ParticipantInfo.Types.State.Disconnected) {
                        participant = new RemoteParticipant(this, info);
                        RemoteParticipants[info.Sid] = participant;
                        roomDelegate.DidJoin(this, participant);
                    }
                    continue;
                }
                // Update runs before the removal, so DidUnsubscribe for the participant's tracks
                // comes before DidLeave.
                participant.Update(info);
                if (info.State == ParticipantInfo.Types.State.Disconnected) {
                    RemoteParticipants.Remove(info.Sid);
                    roomDelegate.DidLeave(this, participant);
                }
            }
        }

        // Someone else muted or unmuted one of this participant's tracks.
        internal void OnMute(MuteTrackRequest mute) {
            // A mute for an unknown sid, or one arriving before the join, changes nothing.
            LocalTrackPublication publication = LocalParticipant?.publications.Find(p => p.sid == mute.Sid);
            publication?.UpdateMuted(LocalParticipant, mute.Muted);
        }

        // The stream id of a received track is "<participant sid>|<track sid>".
        internal void OnTrack(RTCTrackEvent e) {
            // First() throws when the event has no streams. For the stream id "p|t", ids[0] is "p"
            // and the last element is "t". An id without '|' yields the whole id for both.
            string[] ids = e.Streams.First().Id.Split('|');
            if (!RemoteParticipants.TryGetValue(ids[0], out RemoteParticipant participant) ||
                participant.GetPublication(ids[ids.Length - 1]) is not RemoteTrackPublication publication) {
                Debug.LogWarning($"Received a track nobody published: {e.Streams.First().Id}");
                return;
            }
            // Audio becomes an AudioTrack with source Microphone. Every other kind becomes a
            // RemoteVideoTrack with source Camera.
            publication.Track = publication.Kind == Track.Kind.Audio
                ? new AudioTrack(publication.name, Track.Kind.Audio, Track.Source.Microphone, e.Track)
                : new RemoteVideoTrack(publication.name, Track.Kind.Video, Track.Source.Camera, e.Track);
            publication.Track.sid = publication.sid;
            roomDelegate.DidSubscribe(this, participant, publication, publication.Track);
        }

        /// <summary>
        /// Reports to the delegate even when the status has not changed.
        /// </summary>
        private void SetState(ConnectionStatus state) {
            ConnectionState oldValue = connectionState;
            connectionState = new ConnectionState(state);
            roomDelegate.DidUpdate(this, connectionState, oldValue);
        }
    }
}
