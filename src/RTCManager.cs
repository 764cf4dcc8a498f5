/*
 * Gives callers a sid-string interface over the BELTELIXRtcManager singleton: joining, leaving and
 * local mic and camera switches are forwarded to it, and it calls back into this class for room
 * events, which are re-raised through static delegates. Remote participants are found by scanning
 * the keys of remoteParticipantViews, so a participant without a view, such as one refused once
 * the container already holds 6 children, cannot be reached through any sid-based method here.
 */
using BELTELIXRtc;
using SelvaTo.Proto;
using UniSelvaTo;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Front end over BELTELIXRtcManager; callers name participants by their sid string, and events are
/// static delegates.
/// </summary>
public class RTCManager : SingletonMono<RTCManager>
{
    private string uid;
    public string UID
    {
        get { return uid; }
        // Assigning null is ignored, so the previous value stays.
        set { if (value!=null) { uid = value; } }
    }
    private string channelName;
    public string ChannelName
    {
        get { return channelName; }
        set { if (value != null) { channelName = value; } }
    }
    void Start()
    {
        
    }

    public void Init()
    {
        BELTELIXRtcManager.Instance.Init();
    }

    public void JoinTest()
    {
        string url = "wss://rtc.example";
        string token = "<ACCESS_TOKEN>";
        // Both initCamera and initMic keep their default of true, so camera and microphone are
        // switched on after connecting.
        BELTELIXRtcManager.Instance.ConnectRoom(url, token);
    }

    public Participant QuesUser(string uid)
    {
        Participant user = null;
        // Linear scan; if several sids match, the last one wins, and null is returned when none
        // does.
        foreach (RemoteParticipant remoteParticipant in BELTELIXRtcManager.Instance.remoteParticipantViews.Keys)
        {
            if (remoteParticipant.sid == uid)
            {
                user = remoteParticipant;
            }
        }
        return user;
    }

    /// <summary>
    /// 加入房间
    /// </summary>
    /// <param name="url">链接</param>
    /// <param name="token">token</param> 
    public void JoinChannel(string url,string token)
    {
        // initCamera is false and initMic defaults to true, so the room is joined with the
        // microphone on and the camera off.
        BELTELIXRtcManager.Instance.ConnectRoom(url, token,false);
    }

   

    /// <summary>
    /// 离开房间
    /// </summary>
    public void LeaveChannel()
    {
        // DisconnectRoom does nothing unless a connection is up and no disconnect is already in
        // progress.
        BELTELIXRtcManager.Instance.DisconnectRoom();
    }

    /// <summary>
    /// 显示rawImage视图
    /// </summary>
    public void ShowViewRawImage(string uid, UnityEngine.UI.RawImage rawImage)
    {
        foreach (RemoteParticipant remoteParticipant in BELTELIXRtcManager.Instance.remoteParticipantViews.Keys)
        {
            if (remoteParticipant.sid == uid)
            {
                // VideoView is written by BELTELIXRtcManager from the remote video track's
                // OnVideoReceived callback, so before the first frame arrives this copies whatever
                // the view held.
                rawImage.texture = BELTELIXRtcManager.Instance.remoteParticipantViews[remoteParticipant].VideoView;
            }
        }
    }

    /// <summary>
    /// 显示MeshRenderer视图
    /// </summary>
    public void ShowViewMeshRenderer(string uid, MeshRenderer mesh)
    {
        foreach (RemoteParticipant remoteParticipant in BELTELIXRtcManager.Instance.remoteParticipantViews.Keys)
        {
            if (remoteParticipant.sid == uid)
            {
                // Reading mesh.material gives this renderer its own material instance, so other
                // objects sharing the material keep their texture.
                mesh.material.mainTexture= BELTELIXRtcManager.Instance.remoteParticipantViews[remoteParticipant].VideoView;
            }
        }
    }

    // 进入房间响应
    public delegate void OnUserJoinedEvent(string uid);
    /// <summary>
    /// These are public static fields: subscribers should use += because a plain assignment
    /// replaces every earlier handler.
    /// </summary>
    public static OnUserJoinedEvent OnUserJoined;
    // 离开房间响应    
    public delegate void OnUserOfflineEvent(string uid);
    public static OnUserOfflineEvent OnUserOffline;
    // 远端音频状态改变的回调函数
    public delegate void OnRemoteAudioStateChangedEvent(string uid, REMOTE_AUIDO_STATE_REASON_RTC state);
    public static OnRemoteAudioStateChangedEvent OnRemoteAudioStateChanged;
    // 远端视频状态改变的回调函数
    public delegate void OnRemoteVideoStateChangedEvent(string uid, REMOTE_VIDEO_STATE_REASON_RTC state);
    public static OnRemoteVideoStateChangedEvent OnRemoteVideoStateChanged;

    /// <summary>
    /// 开启或关闭本地语音
    /// </summary>
    /// <param name="isAudio">true为开启</param>
    public void MuteLocalAudioStream(bool isAudio)
    {
        BELTELIXRtcManager.Instance.OnMicrophone(isAudio);
    }

    /// <summary>
    /// 开启或关闭本地视频发送
    /// </summary>
    /// <param name="isVideo">true为开启</param>
    public void MuteLocalVideoStream(bool isVideo)  
    {
        BELTELIXRtcManager.Instance.OnWebCam(isVideo);
    }

    /// <summary>
    /// 静音播放远端音频流
    /// </summary>
    /// <param name="uid">远端用户ID</param>
    public void MuteRemoteAudioStream(string uid, bool isAudio)
    {
        foreach (RemoteParticipant remoteParticipant in BELTELIXRtcManager.Instance.remoteParticipantViews.Keys)
        {
            if (remoteParticipant.sid == uid)
            {
                if (remoteParticipant.audioTracks.Count > 0)
                {
                    for (int i = 0; i < remoteParticipant.audioTracks.Count; i++)
                    {
                        string trackSid = remoteParticipant.audioTracks[i].sid;
                        // Sends a mute request for each of the participant's audio tracks over the
                        // room's signal client; isAudio true sends mute false.
                        remoteParticipant.Room.engine.signalClient.SendMuteTrack(trackSid, !isAudio);                        
                    }
                }
            }
        }
    }

    /// <summary>
    /// 关闭接收远端视频流
    /// </summary>
    /// <param name="uid">远端用户ID</param>
    public void MuteRemoteVideoStream(string uid, bool isVideo)
    {
        foreach (RemoteParticipant remoteParticipant in BELTELIXRtcManager.Instance.remoteParticipantViews.Keys)
        {
            if (remoteParticipant.sid == uid)
            {
                if (remoteParticipant.videoTracks.Count > 0)
                {
                    for (int i = 0; i < remoteParticipant.videoTracks.Count; i++)
                    {
                        string trackSid = remoteParticipant.videoTracks[i].sid;
                        // Same as the audio case but for each video track; isVideo false asks for
                        // the track to be muted.
                        remoteParticipant.Room.engine.signalClient.SendMuteTrack(trackSid, !isVideo);
                    }
                }
            }
        }
    }
  


    /// <summary>
    /// 远程的音频状态改变（判断是否是当前状态）
    /// </summary>
    public void RemoteAudioStateChanged(string uid, REMOTE_AUIDO_STATE_REASON_RTC state)
    {
        Debug.Log("uid=RemoteAudioStateChanged=>" + state.ToString());
        // BELTELIXRtcManager calls this from callbacks queued through DispatchQueue.MainSafeAsync;
        // with no subscriber the event is just logged.
        OnRemoteAudioStateChanged?.Invoke(uid,state);
    }
    /// <summary>
    /// 远程的视频状态改变（判断是否是当前状态）
    /// </summary>
    public void RemoteVideoStateChanged(string uid, REMOTE_VIDEO_STATE_REASON_RTC state)
    {
        Debug.Log("uid=RemoteVideoStateChanged=>" + state.ToString());
        OnRemoteVideoStateChanged?.Invoke(uid,state);
    }
    /// <summary>
    /// 当远端用户/主播加入频道后，SDK 会触发该回调
    /// </summary>
    /// <param name="uid">远程用户或主播的ID</param>
    public void UserJoined(string uid)
    {
        Debug.Log("uid=UserJoined=>" + uid);
        // Raised after BELTELIXRtcManager has created the participant's view, so QuesUser and the
        // Show methods can already find this sid.
        OnUserJoined?.Invoke(uid);
    }
    /// <summary>
    /// 当远端用户/主播离开频道后，SDK 会触发该回调
    /// </summary>
    /// <param name="uid">远程用户或主播的ID</param>
    public void UserOffline(string uid)
    {
        Debug.Log("uid=UserOffline=>" + uid);
        // Raised after the participant's view has been destroyed and removed, so sid lookups for
        // this user no longer succeed.
        OnUserOffline?.Invoke(uid);
    }
  
}
