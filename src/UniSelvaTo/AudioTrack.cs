using Unity.WebRTC;

namespace UniSelvaTo {
    /// <summary>
    /// So far the only way we know how to watch an AudioTrack is by attaching it to
    /// an AudioSource.
    /// </summary>
    public class AudioTrack : Track {
        /// <summary>
        /// Adds nothing to Track; only this assembly can construct one.
        /// </summary>
        internal AudioTrack(string name, Track.Kind kind, Track.Source source, MediaStreamTrack track) : base(name, kind, source, track) {
        }
    }
}
