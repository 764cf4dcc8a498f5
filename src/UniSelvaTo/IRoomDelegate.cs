/*
 * Declares the connection status values, the state snapshot Room reports, and the delegate
 * interface that Room and the participants call. Status changes come through the first DidUpdate,
 * with the new state and the previous one. The overload with a muted flag is for mute changes of a
 * publication.
 */
namespace UniSelvaTo {
    public enum ConnectionStatus {
        Disconnected,
        Connecting,
        Connected
    }

    /// <summary>
    /// The default value holds Disconnected, the first member. That is the old value Room reports
    /// with its first state change.
    /// </summary>
    public struct ConnectionState {
        public readonly ConnectionStatus State;

        public ConnectionState(ConnectionStatus state) {
            State = state;
        }
    }

    /// <summary>
    /// What a room tells its owner: its connection, the others joining and leaving, and the tracks published,
    /// subscribed and muted.
    /// </summary>
    public interface IRoomDelegate {
        void DidUpdate(Room room, ConnectionState connectionState, ConnectionState oldValue);
        void DidJoin(Room room, RemoteParticipant participant);
        void DidLeave(Room room, RemoteParticipant participant);
        void DidPublish(Room room, LocalParticipant localParticipant, LocalTrackPublication publication);
        void DidUnpublish(Room room, LocalParticipant localParticipant, LocalTrackPublication publication);
        void DidSubscribe(Room room, RemoteParticipant participant, RemoteTrackPublication publication, Track track);
        void DidUnsubscribe(Room room, RemoteParticipant participant, RemoteTrackPublication publication, Track track);
        void DidUpdate(Room room, Participant participant, TrackPublication publication, bool muted);
    }
}
