/*
 * Wraps GHZRTCManager behind one singleton, so app code can start, join and leave rooms, mute
 * streams and bind video without touching the RTC layer. Commands go straight through to
 * GHZRTCManager.Instance. Participant events travel the other way: RTCManager raises them,
 * GHZRTCManager's handlers call the matching methods here, and those methods raise the static
 * delegates below. Because the delegates are static, listeners can subscribe before or without an
 * instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class GHZRTCFusionManager : BELTELIXRtc.SingletonMono<GHZRTCFusionManager>
{
    public delegate void OnRemoteAudioStateChangedEvent(string uid, REMOTE_AUIDO_STATE_REASON_RTC state);
    /// <summary>
    /// These are public static fields, not events, so assigning with = instead of += drops every
    /// earlier subscriber.
    /// </summary>
    public static OnRemoteAudioStateChangedEvent OnRemoteAudioStateChanged;
    public delegate void OnRemoteVideoStateChangedEvent(string uid, REMOTE_VIDEO_STATE_REASON_RTC state);
    public static OnRemoteVideoStateChangedEvent OnRemoteVideoStateChanged;
    public delegate void OnUserJoinedEvent(string uid);
    public static OnUserJoinedEvent OnUserJoined;
    public delegate void OnUserOfflineEvent(string uid);
    public static OnUserOfflineEvent OnUserOffline;
    /// <summary>
    /// 创建房间
    /// </summary>
    public void CreateRoom(string host = null, string token = null)
    {
        GHZRTCManager.Instance.CreateRoom(host, token);
    }
    /// <summary>
    /// 加入房间，指定房间号
    /// </summary>
    public void JoinedRoom(string roomId)
    {
        // Host and token go through as null, so the connection URL is built from a null host.
        GHZRTCManager.Instance.JoinedRoom(roomId, null, null);
    }
    /// <summary>
    /// 退出房间
    /// </summary>
    public void LeaveRoom()
    {
        GHZRTCManager.Instance.LeaveRoom();
    }
    /// <summary>
    /// 关闭自己的麦克风
    /// </summary>
    public void MuteLocalAudioStream(bool state)
    {
        GHZRTCManager.Instance.MuteLocalAudioStream(state);
    }
    //本地视频开关
    public void MuteLocalVideoStream(bool state)
    {
        GHZRTCManager.Instance.MuteLocalVideoStream(state);
    }
    /// <summary>
    /// 关闭他人的麦克风
    /// </summary>
    public void MuteRemoteAudioStream(bool state, string uid = null)
    {
        // Matching is by sid equality with uid, so the default null uid reaches only a participant
        // whose sid is itself null.
        GHZRTCManager.Instance.MuteRemoteAudioStream(state, uid);
    }
    /// <summary>
    /// 关闭他人的视频
    /// </summary>
    public void MuteRemoteVideoStream(bool state, string uid = null)
    {
        GHZRTCManager.Instance.MuteRemoteVideoStream(state, uid);
    }
    /// <summary>
    /// 设置视频图像
    /// </summary>
    public void SetVideoFrame(MeshRenderer mesh, string uid = null)
    {
        // Unlike the RawImage overload, a MeshRenderer gets the texture once and is not refreshed
        // per frame afterwards.
        GHZRTCManager.Instance.SetVideoFrame(mesh, uid);
    }
    /// <summary>
    /// 设置视频图像
    /// </summary>
    public void SetVideoFrame(RawImage rawImage, string uid = null)
    {
        GHZRTCManager.Instance.SetVideoFrame(rawImage, uid);
    }
    //监听远端音频状态
    public void RemoteAudioStateChanged(string uid, REMOTE_AUIDO_STATE_REASON_RTC state)
    {
        // The null-conditional Invoke makes this a no-op when nobody has subscribed.
        OnRemoteAudioStateChanged?.Invoke(uid, state);
    }
    //监听远端视频状态
    public void RemoteVideoStateChanged(string uid, REMOTE_VIDEO_STATE_REASON_RTC state)
    {
        OnRemoteVideoStateChanged?.Invoke(uid, state);
    }
    //监听userId加入房间 userId
    public void UserJoined(string uid)
    {
        OnUserJoined?.Invoke(uid);
    }
    //监听userId退出房间
    public void UserOffline(string uid)
    {
        OnUserOffline?.Invoke(uid);
    }

}
