using System;
using System.Collections.Generic;
using Unity.WebRTC;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif
#if UNITY_WEBGL && UNITY_EDITOR
using Unity.WebRTC.Editor;
#endif
using Cysharp.Threading.Tasks;
using SelvaTo.Proto;
using UniSelvaTo;

public class BELTELIXRtcManager : BELTELIXRtc.SingletonMono<BELTELIXRtcManager>, IRoomDelegate
{


    private GameObject ViewContainer;
    [SerializeField] private GameObject participantViewPrefab;
    [SerializeField] private Camera screenCaptureCamera;
    private Room room;
    private ParticipantView localParticipantView;
    public Dictionary<RemoteParticipant, ParticipantView> remoteParticipantViews =
        new Dictionary<RemoteParticipant, ParticipantView>();
    private Coroutine videoUpdateCoroutine;
    private ConnectOptions connectOptions;
    private RoomOptions roomOptions;
    public bool isConnect=false;
    private bool isConnectWait;
    private bool isDisConnectWait;

    private void OnDestroy()
    {
        if (this.videoUpdateCoroutine != null)
        {
            this.StopCoroutine(this.videoUpdateCoroutine);
        }
    }


    private void Awake()
    {
        this.ViewContainer = gameObject;
    }
    public void OnWebCam(bool enable)
    {
        Camera camera = enable ? this.screenCaptureCamera : null;
        this.room.LocalParticipant?.SetCamera(enable, camera);
    }

    public void OnMicrophone(bool enable)
    {
        this.room.LocalParticipant?.SetMicrophone(enable);
    }


    void Start()
    {

        Debug.Log("ExampleRoom.Start()");
        Debug.Log("Connected to the room");
    }

    public void Init()
    {
        
         Dimensions cameraDimensions = new Dimensions();
        cameraDimensions.Width = 1280;
        cameraDimensions.Height = 720;
        CameraCaptureOptions cameraCaptureOptions = new CameraCaptureOptions(CameraPosition.Unspecified, cameraDimensions, 60);

        // 屏幕共享捕捉选项
        ScreenShareCaptureOptions screenShareCaptureOptions = new ScreenShareCaptureOptions(default, 30);

        // 音频捕捉选项
        AudioCaptureOptions audioCaptureOptions = new AudioCaptureOptions(
            disableAudioProcessing: default,
            noiseSuppression: false,
            echoCancellation: true,
            autoGainControl: true,
            typingNoiseDetection: true
        );

        //视频发布选项
        VideoPublishOptions videoPublishOptions = new VideoPublishOptions(
            default,
            default,
            default,
            simulcast: default, 
            degradationPreference: default
        );

        //音频发布选项
        AudioPublishOptions audioPublishOptions = new AudioPublishOptions(
            name: default,
            bitrate: default,
            dtx:true
        );

        //房间选项
        this.roomOptions = new RoomOptions(
            defaultCameraCaptureOptions: cameraCaptureOptions,
            defaultScreenShareCaptureOptions: screenShareCaptureOptions,
            defaultAudioCaptureOptions: audioCaptureOptions,
            defaultVideoPublishOptions: videoPublishOptions,
            defaultAudioPublishOptions: audioPublishOptions,
            e2EE: false,
            dynacast: false,
            stopLocalTrackOnUnpublish: true,
            publishOnlyMode: false
        );

        //连接选项
        this.connectOptions = default;
    }

    public async void ConnectRoom(string url,string token,bool initCamera=true,bool initMic=true)
    {
        if (isConnect || isConnectWait)
            return;

        if (this.roomOptions.defaultCameraCaptureOptions.Dimensions.Width == 0)
        { 
            Init() ;
        }

        isConnectWait = true;

      //创建一个新的房间
       this.room = new Room(this);

        this.room.PrepareConnection();
        Debug.Log("url:"+url);
        try
        {
            await this.room.Connect(url, token, this.connectOptions, this.roomOptions);
            isConnect = true;
            this.videoUpdateCoroutine = this.StartCoroutine(WebRTC.Update());
            DispatchQueue.MainSafeAsync(() =>
            {
                if (this.screenCaptureCamera.targetTexture)
                {
                    this.screenCaptureCamera.targetTexture.Release();
                }

                this.screenCaptureCamera.targetTexture = new RenderTexture(
                    this.roomOptions.defaultCameraCaptureOptions.Dimensions.Width, 
                    this.roomOptions.defaultCameraCaptureOptions.Dimensions.Height, 
                    1, 
                    WebRTC.GetSupportedRenderTextureFormat(SystemInfo.graphicsDeviceType),
                    0
                );
                this.CreateInitParticipant();

                if(initCamera)
                    this.OnWebCam(true);

                if (initMic)
                    this.OnMicrophone(true);

            });
        }
        catch
        {
            Debug.LogWarning("Failed to connect to the room !");
            DisconnectRoom();
        }
        isConnectWait = false;
    }

    public async void DisconnectRoom()
    {
        if (isConnect && !isDisConnectWait)
        {
            isDisConnectWait = true;
            await this.room.Disconnect();
            this.room.CleanupDisconnection();
            this.RemoveAllParticipant();
            this.StopCoroutine(this.videoUpdateCoroutine);
            isConnect = false;
            isDisConnectWait = false;
        }
    }

    void IRoomDelegate.DidUpdate(Room room, ConnectionState connectionState, ConnectionState oldValue)
    {
        Debug.Log(
            $"IRoomDelegate.DidUpdate(): {oldValue.State} -> {connectionState.State}");
    }

    void IRoomDelegate.DidJoin(Room room, RemoteParticipant participant)
    {
        Debug.Log($"IRoomDelegate.DidJoin(): {participant.sid}, {participant}");
        DispatchQueue.MainSafeAsync(
            () =>
            {
                this.AddParticipant(participant);
                RTCManager.Instance.UserJoined(participant.sid);
            }
        );
    }

    void IRoomDelegate.DidLeave(Room room, RemoteParticipant participant)
    {
        Debug.Log($"IRoomDelegate.DidLeave(): {participant.sid}" );
        DispatchQueue.MainSafeAsync(
            () =>
            {
                this.RemoveParticipant(participant);
                RTCManager.Instance.UserOffline(participant.sid);
            }
        );
    }

    void IRoomDelegate.DidPublish(Room room, LocalParticipant localParticipant, LocalTrackPublication publication)
    {
        Debug.Log($"{nameof(IRoomDelegate)}.{nameof(IRoomDelegate.DidPublish)}()");
        DispatchQueue.MainSafeAsync(
            () =>
            {
                this.HandleAddedTrack(localParticipant, publication.Track);
                if (publication.Kind == Track.Kind.Audio)//发布的是本地的对应的回调
                {
                    RTCManager.Instance.RemoteAudioStateChanged(localParticipant.sid, REMOTE_AUIDO_STATE_REASON_RTC.REMOTE_AUDIO_REASON_LOCAL_UNMUTED);//已激活的语音频道 解除静音
                }
                else//发布的是本地的视频
                {
                    RTCManager.Instance.RemoteVideoStateChanged(localParticipant.sid, REMOTE_VIDEO_STATE_REASON_RTC.REMOTE_VIDEO_STATE_REASON_LOCAL_UNMUTED);
                }
            }
        );
    }

    void IRoomDelegate.DidUnpublish(Room room, LocalParticipant localParticipant, LocalTrackPublication publication)
    {
        Debug.Log($"{nameof(IRoomDelegate)}.{nameof(IRoomDelegate.DidUnpublish)}()");
        DispatchQueue.MainSafeAsync(
            () =>
            {
                this.HandleRemovedTrack(localParticipant, publication.Track);
                if (publication.Kind == Track.Kind.Audio)
                {
                    RTCManager.Instance.RemoteAudioStateChanged(localParticipant.sid, REMOTE_AUIDO_STATE_REASON_RTC.REMOTE_AUDIO_REASON_LOCAL_MUTED);
                }
                else
                {
                    RTCManager.Instance.RemoteVideoStateChanged(localParticipant.sid, REMOTE_VIDEO_STATE_REASON_RTC.REMOTE_VIDEO_STATE_REASON_LOCAL_MUTED);
                }
            }
        );
    }

    void IRoomDelegate.DidSubscribe(Room room, RemoteParticipant participant, RemoteTrackPublication publication, Track track)
    {
        Debug.Log($"{nameof(IRoomDelegate)}.{nameof(IRoomDelegate.DidSubscribe)}()");
        DispatchQueue.MainSafeAsync(
            () =>
            {
                this.HandleAddedTrack(participant, track);
                if (publication.Kind== Track.Kind.Audio)
                {
                    RTCManager.Instance.RemoteAudioStateChanged(participant.sid,REMOTE_AUIDO_STATE_REASON_RTC.REMOTE_AUDIO_REASON_REMOTE_UNMUTED);//已激活的语音频道 解除静音
                }
                else {
                    RTCManager.Instance.RemoteVideoStateChanged(participant.sid, REMOTE_VIDEO_STATE_REASON_RTC.REMOTE_VIDEO_STATE_REASON_REMOTE_UNMUTED);//打开接受桌面共享信息
                }
            }
        );
    }

    void IRoomDelegate.DidUnsubscribe(Room room, RemoteParticipant participant, RemoteTrackPublication publication,
        Track track)
    {
        Debug.Log($"{nameof(IRoomDelegate)}.{nameof(IRoomDelegate.DidUnsubscribe)}()");
        DispatchQueue.MainSafeAsync(
            () =>
            {
                this.HandleRemovedTrack(participant, track);
                if (publication.Kind == Track.Kind.Audio)
                {
                    RTCManager.Instance.RemoteAudioStateChanged(participant.sid, REMOTE_AUIDO_STATE_REASON_RTC.REMOTE_AUDIO_REASON_REMOTE_MUTED);
                }
                else
                {
                    RTCManager.Instance.RemoteVideoStateChanged(participant.sid, REMOTE_VIDEO_STATE_REASON_RTC.REMOTE_VIDEO_STATE_REASON_REMOTE_MUTED);
                }
            }
        );
    }

    void IRoomDelegate.DidUpdate(
        Room room,
        Participant participant,
        TrackPublication publication,
        bool muted)
    {
        Debug.Log($"{nameof(IRoomDelegate)}.{nameof(IRoomDelegate.DidUpdate)}() muted: {muted}");
        DispatchQueue.MainSafeAsync(
            () =>
            {
                this.HandleDidUpdateTrack(participant, publication, muted);
            }
        );
    }

    private void CreateInitParticipant()
    {
        this.AddParticipant(this.room.LocalParticipant);
        foreach (RemoteParticipant remoteParticipant in this.room.RemoteParticipants.Values)
        {
            AddParticipant(remoteParticipant);
        }
    }

    private void AddParticipant(Participant participant=null)
    {
        if (this.ViewContainer.transform.childCount >= 6)
        {
            Debug.LogWarning($"No space to show more than 6 tracks: {this.ViewContainer.transform.childCount}");
            return;
        }

        switch (participant)
        {
            case LocalParticipant _:
            {
                if (this.localParticipantView != null)
                {
                    Debug.LogWarning("localParticipantView != null");
                    return;
                }

                GameObject participantView = Instantiate(participantViewPrefab, this.ViewContainer.transform);
                this.localParticipantView = participantView.GetComponent<ParticipantView>();
                this.localParticipantView.Identity.text = "local: " + participant.identity;

                break;
            }
            case RemoteParticipant _:
            {
                GameObject remoteParticipantView =
                    Instantiate(this.participantViewPrefab, this.ViewContainer.transform);
                ParticipantView participantView = remoteParticipantView.GetComponent<ParticipantView>();
                participantView.Identity.text = participant.identity;
                this.remoteParticipantViews[participant as RemoteParticipant] = participantView;
                break;
            }
            default:
            {
                Debug.LogWarning("participant type: " + participant.GetType());
                break;
            }
        }
    }

    private void RemoveParticipant(Participant participant)
    {
        switch (participant)
        {
            case LocalParticipant _:
            {
                if (this.localParticipantView == null)
                {
                    Debug.LogWarning("localParticipantView == null");
                    return;
                }

                if (this.localParticipantView.gameObject != null)
                {
                    Destroy(this.localParticipantView.gameObject);
                }

                this.localParticipantView = null;

                break;
            }
            case RemoteParticipant _:
            {
                RemoteParticipant remoteParticipant = participant as RemoteParticipant;
                if (remoteParticipant == null)
                {
                    Debug.LogWarning("remoteParticipant == null");
                    return;
                }

                if (this.remoteParticipantViews.TryGetValue(remoteParticipant, out ParticipantView participantView))
                {
                    if (participantView != null && participantView.gameObject != null)
                    {
                        Destroy(participantView.gameObject);
                    }

                    this.remoteParticipantViews.Remove(remoteParticipant);
                }

                break;
            }
            default:
            {
                Debug.LogWarning("participant type: " + participant?.GetType());
                break;
            }
        }
    }
    private void RemoveAllParticipant()
    {
        if (this.localParticipantView == null)
        {
            Debug.LogWarning("localParticipantView == null");
        }
        else
        {
            if (this.localParticipantView.gameObject != null)
            {
                Destroy(this.localParticipantView.gameObject);
            }

            this.localParticipantView = null;
        }

        foreach (ParticipantView participantView in this.remoteParticipantViews.Values) {
            if (participantView != null && participantView.gameObject != null)
            {
                Destroy(participantView.gameObject);
            }
        }
        this.remoteParticipantViews.Clear();

        foreach (string sid in room.remoteAudioSources.Keys)
        {
            room.remoteAudioSources[sid].Stop();
        }
        this.room.remoteAudioSources.Clear();
    }


    private void HandleAddedTrack(Participant participant, Track track)
    {
        Debug.Log($"HandleAddedTrack {track.kind} ,{participant}");
        switch (track.kind)
        {
            case Track.Kind.Video:
                {
                    if(track.MediaTrack is not VideoStreamTrack videoStreamTrack)
                    {
                        Debug.Log($"track.MediaTrack.GetType() {track.MediaTrack.GetType()}");
                        return;
                    }
                    switch (participant)
                    {
                        case LocalParticipant _:
                            {
                                if (this.localParticipantView == null)
                                {
                                    Debug.LogWarning("localParticipantView == null");
                                    return;
                                }

                                this.localParticipantView.VideoView = videoStreamTrack.Texture;

                                UnityEngine.Rendering.GraphicsDeviceType currentDevice = UnityEngine.SystemInfo.graphicsDeviceType;
                                Debug.Log($"graphicsDeviceType {currentDevice}");
                                switch (currentDevice)
                                {
                                    case UnityEngine.Rendering.GraphicsDeviceType.Direct3D11:
                                    case UnityEngine.Rendering.GraphicsDeviceType.Direct3D12:
                                    case UnityEngine.Rendering.GraphicsDeviceType.Vulkan:
                                    case UnityEngine.Rendering.GraphicsDeviceType.Metal:

                                        break;
                                    default:
                                        {
                                            break;
                                        }
                                }
                            }
                            break;
                        case RemoteParticipant _:
                            {
                                RemoteParticipant remoteParticipant = participant as RemoteParticipant;
                                if (remoteParticipant == null)
                                {
                                    Debug.LogWarning("remoteParticipant == null");
                                    return;
                                }
                                videoStreamTrack.OnVideoReceived += (texture) =>
                                {
                                    Debug.Log($"videoTrack.OnVideoReceived: {remoteParticipant}");
                                    if (!this.remoteParticipantViews.ContainsKey(remoteParticipant))
                                    {
                                        Debug.LogWarning($"remoteVideos.ContainsKey(publication) is false: " +
                                                        $"{remoteParticipant}");
                                        return;
                                    }
                                    if (this.remoteParticipantViews.TryGetValue(remoteParticipant, out ParticipantView participantView))
                                    {
                                        participantView.VideoView = texture;

                                        Debug.Log($"RemoteParticipant wrapMode {texture.wrapMode}, {texture.wrapModeU}, {texture.wrapModeV}");
                                    }
                                };
                            }
                            break;
                        default:
                            {
                                Debug.LogWarning("participant type: " + participant.GetType());
                            }
                            break;
                    }
                }
                break;
            case Track.Kind.Audio:
                {
                    switch (participant)
                    {
                        case LocalParticipant _:
                            {
                                if (this.localParticipantView == null)
                                {
                                    Debug.LogWarning("localParticipantView == null");
                                    return;
                                }

                                this.localParticipantView.MicState.text = "Mic On";
                            }
                            break;
                        case RemoteParticipant _:
                            {
                                if (track.MediaTrack is not AudioStreamTrack audioStreamTrack)
                                {
                                    Debug.Log($"track.MediaTrack.GetType() {track.MediaTrack.GetType()}");
                                    return;
                                }
                                Debug.Log("rtcTrackEvent audioTrack " + track.sid);
                                AudioSource audioSourceTemp = Array.Find(gameObject.GetComponents<AudioSource>(), s => !this.room.remoteAudioSources.ContainsValue(s));
                                if (!audioSourceTemp)
                                {
                                    audioSourceTemp = gameObject.AddComponent<AudioSource>();
                                }
                                audioSourceTemp.SetTrack(audioStreamTrack);
                                audioSourceTemp.loop = true;
                                audioSourceTemp.Play();
                                this.room.remoteAudioSources.Add(track.sid, audioSourceTemp);

                                RemoteParticipant remoteParticipant = participant as RemoteParticipant;

                                if (remoteParticipant == null)
                                {
                                    Debug.LogWarning("remoteParticipant == null");
                                    return;
                                }

                                if(this.remoteParticipantViews.TryGetValue(remoteParticipant, out ParticipantView participantView))
                                {
                                    participantView.MicState.text = "Mic On";
                                }
                            }
                            break;
                        default:
                            {
                                Debug.LogWarning("participant type: " + participant.GetType());
                            }
                            break;
                    }
                }
                break;
            default:
                {
                    Debug.LogWarning($"track.kind {track.kind}");
                }
                break;
        }
    }

    private void HandleRemovedTrack(Participant participant, Track track)
    {
        Debug.Log($"HandleRemovedTrack {track.kind} ,{participant}");
        switch (track.kind)
        {
            case Track.Kind.Video:
                {
                    switch (participant)
                    {
                        case LocalParticipant _:
                            {
                                if (this.localParticipantView == null)
                                {
                                    Debug.LogWarning("localParticipantView == null");
                                    return;
                                }
                            }
                            break;
                        case RemoteParticipant _:
                            {
                                RemoteParticipant remoteParticipant = participant as RemoteParticipant;
                                if (remoteParticipant == null)
                                {
                                    Debug.LogWarning("remoteParticipant == null");
                                    return;
                                }
                                this.remoteParticipantViews.TryGetValue(remoteParticipant, out ParticipantView participantView);
                            }
                            break;
                        default:
                            {
                                Debug.LogWarning("participant type: " + participant.GetType());
                            }
                            break;
                    }
                }
                break;
            case Track.Kind.Audio:
                {
                    switch (participant)
                    {
                        case RemoteParticipant _:
                            {
                                if (this.room.remoteAudioSources.TryGetValue(track.sid, out AudioSource audioSourceTemp))
                                {
                                    audioSourceTemp.Stop();
                                    this.room.remoteAudioSources.Remove(track.sid);
                                }
                            }
                            break;
                        default:
                            {
                                Debug.LogWarning($"track.kind {track.kind}");
                            }
                            break;
                    }
                }
                break;
            default:
                {
                    Debug.LogWarning($"track.kind {track.kind}");
                }
                break;
        }
    }

    private void HandleDidUpdateTrack(Participant participant, TrackPublication track, bool muted)
    {
        Debug.Log($"HandleDidUpdateTrack{participant}, {muted}");
        Debug.Log($"HandleDidUpdateTrack {track} ,{participant}, {muted}");

        if (track != default)
        {
            if (muted) 
            {
                if (track.Kind == Track.Kind.Audio) {
                    RTCManager.Instance.RemoteAudioStateChanged(participant.sid, REMOTE_AUIDO_STATE_REASON_RTC.REMOTE_AUDIO_REASON_REMOTE_MUTED);
                }
                else
                {
                    RTCManager.Instance.RemoteVideoStateChanged(participant.sid, REMOTE_VIDEO_STATE_REASON_RTC.REMOTE_VIDEO_STATE_REASON_REMOTE_MUTED);
                }
            }
            else 
            {
                if (track.Kind == Track.Kind.Audio)
                {
                    RTCManager.Instance.RemoteAudioStateChanged(participant.sid, REMOTE_AUIDO_STATE_REASON_RTC.REMOTE_AUDIO_REASON_REMOTE_UNMUTED);//已激活的语音频道 解除静音
                }
                else
                {
                    RTCManager.Instance.RemoteVideoStateChanged(participant.sid, REMOTE_VIDEO_STATE_REASON_RTC.REMOTE_VIDEO_STATE_REASON_REMOTE_UNMUTED);//打开接受桌面共享信息
                }
            }

            switch (track.Kind)
            {
                case Track.Kind.Video:
                    {
                        switch (participant)
                        {
                            case LocalParticipant _:
                                {
                                    if (this.localParticipantView == null)
                                    {
                                        Debug.LogWarning("localParticipantView == null");
                                        return;
                                    }
                                }
                                break;
                            case RemoteParticipant _:
                                {
                                    RemoteParticipant remoteParticipant = participant as RemoteParticipant;
                                    if (remoteParticipant == null)
                                    {
                                        Debug.LogWarning("remoteParticipant == null");
                                        return;
                                    }
                                    this.remoteParticipantViews.TryGetValue(remoteParticipant, out ParticipantView participantView);
                                }
                                break;
                            default:
                                {
                                    Debug.LogWarning("participant type: " + participant.GetType());
                                }
                                break;
                        }
                    }
                    break;
                case Track.Kind.Audio:
                    {
                        switch (participant)
                        {
                            case LocalParticipant _:
                                {
                                    if (this.localParticipantView == null)
                                    {
                                        Debug.LogWarning("localParticipantView == null");
                                        return;
                                    }

                                    this.localParticipantView.MicState.text = muted ? "Mic Off" : "Mic On";
                                }
                                break;
                            case RemoteParticipant _:
                                {
                                    RemoteParticipant remoteParticipant = participant as RemoteParticipant;
                                    if (remoteParticipant == null)
                                    {
                                        Debug.LogWarning("remoteParticipant == null");
                                        return;
                                    }
                                    if (this.remoteParticipantViews.TryGetValue(remoteParticipant, out ParticipantView participantView))
                                    {
                                        participantView.MicState.text = muted ? "Mic Off" : "Mic On";
                                    }

                                    if (this.room.remoteAudioSources.TryGetValue(track.sid, out AudioSource audioSourceTemp))
                                    {
                                        if (muted)
                                        {
                                            audioSourceTemp.Stop();
                                        }
                                        else
                                        {
                                            audioSourceTemp.Play();
                                        }

                                    }
                                }
                                break;
                            default:
                                {
                                    Debug.LogWarning("participant type: " + participant.GetType());
                                }
                                break;
                        }
                    }
                    break;
                default:
                    {
                        Debug.LogWarning($"track.kind {track.Kind}");
                    }
                    break;
            }
        }

    }


}
