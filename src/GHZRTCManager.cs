/*
 * Drives BELTELIXRtcManager for room connection, remote-track muting and video binding, and relays
 * RTCManager's static events to GHZRTCFusionManager. State is shared through two fields:
 * SetVideoFrame(RawImage) stores the target image and the matched participant view, LeaveRoom and
 * OnEnable clear the view, and Update reads both every frame to copy the texture and show or hide
 * the image. The participant must already be in remoteParticipantViews when SetVideoFrame runs;
 * otherwise the view stays null and the image stays hidden until it is called again.
 */
using BELTELIXRtc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Binds the app to BELTELIXRtcManager: relays its static room events to GHZRTCFusionManager and
/// keeps one RawImage fed with the chosen participant's video.
/// </summary>
public class GHZRTCManager : BELTELIXRtc.SingletonMono<GHZRTCManager>
{
    /// <summary>
    /// The last RawImage passed to SetVideoFrame, kept even when no participant matched.
    /// </summary>
    RawImage rtcRawImage;
    /// <summary>
    /// The matched participant's view; while null, Update keeps rtcRawImage hidden.
    /// </summary>
    ParticipantView participantView;
    // OnEnable runs on every enable, so the subscriptions that OnDisable removes come back
    void OnEnable()
    {
        // Clearing here means a re-enabled component hides the image until SetVideoFrame is called
        // again.
        participantView = null;
        RTCManager.OnRemoteAudioStateChanged += RemoteAudioStateChanged;
        RTCManager.OnRemoteVideoStateChanged += RemoteVideoStateChanged;
        RTCManager.OnUserJoined += UserJoined;
        RTCManager.OnUserOffline += UserOffline;
    }
    private void Update()
    {
        if (participantView != null && rtcRawImage != null)
        {
            if (rtcRawImage.gameObject.activeSelf == false)
            {
                rtcRawImage.gameObject.SetActive(true);
            }
            // Reassigned every frame so the image always shows whatever texture VideoView
            // currently returns.
            rtcRawImage.texture = participantView.VideoView;
        }
        else
        {
            // Deactivates only an existing, active image, so hiding is not repeated every frame.
            if (rtcRawImage != null && rtcRawImage.gameObject.activeSelf == true)
            {
                rtcRawImage.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Removes the OnEnable subscriptions so the static events keep no reference to this component.
    /// </summary>
    private void OnDisable()
    {
        RTCManager.OnRemoteAudioStateChanged -= RemoteAudioStateChanged;
        RTCManager.OnRemoteVideoStateChanged -= RemoteVideoStateChanged;
        RTCManager.OnUserJoined -= UserJoined;
        RTCManager.OnUserOffline -= UserOffline;
    }
    /// <summary>
    /// 创建房间
    /// </summary>
    public void CreateRoom(string host = null, string token = null)
    {
        BELTELIXRtcManager.Instance.ConnectRoom("https://" + host, token, true, true);
    }
    /// <summary>
    /// 加入房间，指定房间号
    /// </summary>
    public void JoinedRoom(string roomId, string host = null, string token = null)
    {
        // Connects exactly as CreateRoom does, with the same URL and flags.
        BELTELIXRtcManager.Instance.ConnectRoom("https://" + host, token, true, true);
    }
    /// <summary>
    /// 退出房间
    /// </summary>
    public void LeaveRoom()
    {
        // Clearing the view first makes the next Update hide the RawImage.
        participantView = null;
        BELTELIXRtcManager.Instance.DisconnectRoom();
    }
    /// <summary>
    /// 关闭自己的麦克风
    /// </summary>
    public void MuteLocalAudioStream(bool state)
    {
        BELTELIXRtcManager.Instance.OnMicrophone(state);
    }
    //本地视频开关
    public void MuteLocalVideoStream(bool state)
    {
        BELTELIXRtcManager.Instance.OnWebCam(state);
    }
    /// <summary>
    /// 关闭他人的麦克风
    /// </summary>
    public void MuteRemoteAudioStream(bool state, string uid = null)
    {
        // Only participants that have a view in remoteParticipantViews are reached. Every audio
        // track of the one whose sid equals uid gets a mute request carrying the negation of
        // state, so state true sends false for each track.
        foreach (var remoteParticipant in BELTELIXRtcManager.Instance.remoteParticipantViews.Keys)
        {
            if (remoteParticipant.sid == uid && remoteParticipant.audioTracks.Count > 0)
            {
                for (int i = 0; i < remoteParticipant.audioTracks.Count; i++)
                {
                    string tracksid = remoteParticipant.audioTracks[i].sid;
                    remoteParticipant.Room.engine.signalClient.SendMuteTrack(tracksid, !state);

                }
            }

        }

    }
    /// <summary>
    /// 关闭他人的视频
    /// </summary>
    public void MuteRemoteVideoStream(bool state, string uid = null)
    {
        // Same sid matching as the audio case, applied to each video track, with the flag again
        // sent as the negation of state.
        foreach (var remoteParticipant in BELTELIXRtcManager.Instance.remoteParticipantViews.Keys)
        {
            if (remoteParticipant.sid == uid && remoteParticipant.videoTracks.Count > 0)
            {
                for (int i = 0; i < remoteParticipant.videoTracks.Count; i++)
                {
                    string tracksid = remoteParticipant.videoTracks[i].sid;
                    remoteParticipant.Room.engine.signalClient.SendMuteTrack(tracksid, !state);

                }
            }
        }
    }
    /// <summary>
    /// 设置视频图像
    /// </summary>
    public void SetVideoFrame(MeshRenderer mesh, string uid = null)
    {
        // With no matching sid the material is left unchanged; with several matches the last one's
        // texture stays.
        foreach (var remoteParticipant in BELTELIXRtcManager.Instance.remoteParticipantViews.Keys)
        {
            if (remoteParticipant.sid == uid)
            {
                mesh.material.mainTexture = BELTELIXRtcManager.Instance.remoteParticipantViews[remoteParticipant].VideoView;
            }
        }
    }
    /// <summary>
    /// 设置视频图像
    /// </summary>
    public void SetVideoFrame(RawImage rawImage, string uid = null)
    {
        // Stored even when no sid matches, so Update hides it then; if several match, the last
        // one wins.
        rtcRawImage = rawImage;
        // Reset so that a lookup with no match leaves the view null and the image hidden.
        participantView = null;
        foreach (var remoteParticipant in BELTELIXRtcManager.Instance.remoteParticipantViews.Keys)
        {
            Debug.Log("PRINELOR ===> SID " + remoteParticipant.sid + "    " + uid);
            if (remoteParticipant.sid == uid)
            {
                Debug.Log("PRINELOR ===> ShowViewRawImage");
                // Set at once so the texture appears before the next Update copies it.
                rawImage.texture = BELTELIXRtcManager.Instance.remoteParticipantViews[remoteParticipant].VideoView;

                participantView = BELTELIXRtcManager.Instance.remoteParticipantViews[remoteParticipant];
            }
        }
    }
    //监听远端音频状态
    public void RemoteAudioStateChanged(string uid, REMOTE_AUIDO_STATE_REASON_RTC state)
    {
        // Subscribed in OnEnable, so events are relayed only while this component is enabled.
        GHZRTCFusionManager.Instance.RemoteAudioStateChanged(uid, state);
    }
    //监听远端视频状态
    public void RemoteVideoStateChanged(string uid, REMOTE_VIDEO_STATE_REASON_RTC state)
    {
        GHZRTCFusionManager.Instance.RemoteVideoStateChanged(uid, state);
    }
    //监听userId加入房间 userId
    public void UserJoined(string uid)
    {
        GHZRTCFusionManager.Instance.UserJoined(uid);
    }
    //监听userId退出房间
    public void UserOffline(string uid)
    {
        GHZRTCFusionManager.Instance.UserOffline(uid);
    }
}
