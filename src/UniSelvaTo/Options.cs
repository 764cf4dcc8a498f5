/*
 * Holds the value types a room is configured with. They cover capture options for camera, screen
 * and microphone, publish options for video and audio, and RoomOptions, which bundles these
 * defaults with room-wide flags. Only Dimensions has writable fields. The other types set their
 * read-only fields once, in the constructor. Room.Connect stores the RoomOptions it is given, and
 * later code reads it from there: LocalParticipant.SetCamera uses the camera capture options, and
 * Room.CleanupDisconnection uses stopLocalTrackOnUnpublish.
 */
namespace UniSelvaTo {
    /// <summary>
    /// Engine uses Width and Height as the pixel size of a capture camera's RenderTexture. The
    /// default value is 0×0.
    /// </summary>
    public struct Dimensions {
        public int Width;
        public int Height;

        public Dimensions(int width, int height) {
            Width = width;
            Height = height;
        }
    }

    public enum CameraPosition {
        Unspecified,
        Front,
        Back
    }

    public enum DegradationPreference {
        Balanced,
        MaintainFramerate,
        MaintainResolution
    }

    /// <summary>
    /// The 1280×720 fallback applies only through this constructor. A default value of this struct
    /// bypasses it and leaves the dimensions at 0×0, with position Unspecified.
    /// </summary>
    public struct CameraCaptureOptions {
        public readonly CameraPosition Position;
        public readonly Dimensions Dimensions;
        public readonly int Fps;

        public CameraCaptureOptions(CameraPosition? position, Dimensions? dimensions, int fps) {
            // A null position becomes Unspecified.
            Position = position ?? CameraPosition.Unspecified;
            // A null size becomes 1280×720, the same size Engine uses when screen-share options
            // give none.
            Dimensions = dimensions ?? new Dimensions(1280, 720);
            Fps = fps;
        }
    }

    /// <summary>
    /// The size stays nullable here. Engine substitutes 1280×720 for null when it creates the
    /// capture texture.
    /// </summary>
    public struct ScreenShareCaptureOptions {
        public readonly Dimensions? Dimensions;
        public readonly int Fps;

        public ScreenShareCaptureOptions(Dimensions? dimensions, int fps) {
            Dimensions = dimensions;
            Fps = fps;
        }
    }

    /// <summary>
    /// The five flags are stored exactly as given; no defaults are applied.
    /// </summary>
    public struct AudioCaptureOptions {
        public readonly bool DisableAudioProcessing;
        public readonly bool NoiseSuppression;
        public readonly bool EchoCancellation;
        public readonly bool AutoGainControl;
        public readonly bool TypingNoiseDetection;

        public AudioCaptureOptions(bool disableAudioProcessing, bool noiseSuppression, bool echoCancellation,
            bool autoGainControl, bool typingNoiseDetection) {
            DisableAudioProcessing = disableAudioProcessing;
            NoiseSuppression = noiseSuppression;
            EchoCancellation = echoCancellation;
            AutoGainControl = autoGainControl;
            TypingNoiseDetection = typingNoiseDetection;
        }
    }

    /// <summary>
    /// Every value is stored as given, with no defaulting or range checks.
    /// </summary>
    public struct VideoPublishOptions {
        public readonly string Name;
        public readonly int MaxBitrate;
        public readonly int MaxFps;
        public readonly bool Simulcast;
        public readonly DegradationPreference DegradationPreference;

        public VideoPublishOptions(string name, int maxBitrate, int maxFps, bool simulcast,
            DegradationPreference degradationPreference) {
            Name = name;
            MaxBitrate = maxBitrate;
            MaxFps = maxFps;
            Simulcast = simulcast;
            DegradationPreference = degradationPreference;
        }
    }

    public struct AudioPublishOptions {
        public readonly string Name;
        public readonly int Bitrate;
        public readonly bool Dtx;

        public AudioPublishOptions(string name, int bitrate, bool dtx) {
            Name = name;
            Bitrate = bitrate;
            Dtx = dtx;
        }
    }

    /// <summary>
    /// Room.Connect stores this struct in Room.options before connecting.
    /// </summary>
    public struct RoomOptions {
        public readonly CameraCaptureOptions defaultCameraCaptureOptions;
        public readonly ScreenShareCaptureOptions defaultScreenShareCaptureOptions;
        public readonly AudioCaptureOptions defaultAudioCaptureOptions;
        public readonly VideoPublishOptions defaultVideoPublishOptions;
        public readonly AudioPublishOptions defaultAudioPublishOptions;
        public readonly bool e2EE;
        public readonly bool dynacast;
        /// <summary>
        /// When true, Room.CleanupDisconnection stops each local track as it unpublishes it.
        /// </summary>
        public readonly bool stopLocalTrackOnUnpublish;
        public readonly bool publishOnlyMode;

        public RoomOptions(CameraCaptureOptions defaultCameraCaptureOptions, ScreenShareCaptureOptions defaultScreenShareCaptureOptions,
            AudioCaptureOptions defaultAudioCaptureOptions, VideoPublishOptions defaultVideoPublishOptions,
            AudioPublishOptions defaultAudioPublishOptions, bool e2EE, bool dynacast, bool stopLocalTrackOnUnpublish,
            bool publishOnlyMode) {
            this.defaultCameraCaptureOptions = defaultCameraCaptureOptions;
            this.defaultScreenShareCaptureOptions = defaultScreenShareCaptureOptions;
            this.defaultAudioCaptureOptions = defaultAudioCaptureOptions;
            this.defaultVideoPublishOptions = defaultVideoPublishOptions;
            this.defaultAudioPublishOptions = defaultAudioPublishOptions;
            this.e2EE = e2EE;
            this.dynacast = dynacast;
            this.stopLocalTrackOnUnpublish = stopLocalTrackOnUnpublish;
            this.publishOnlyMode = publishOnlyMode;
        }
    }

    /// <summary>
    /// No connect option is read yet; the room is joined with the server's defaults.
    /// </summary>
    public struct ConnectOptions {
    }
}
