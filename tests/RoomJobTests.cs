/*
 * Tests that drive the two facades, RTCManager and GHZRTCFusionManager, against harness peers and
 * check the shown tiles, the warnings logged, the Manager's audio sources and the strings each
 * Peer records, such as "join <sid>", "subscribe <sid> Audio", "muted <sid> Audio True" and "leave
 * <sid>". Each test runs inside Run and starts from NewScene. Tests that call Listen also gather
 * the facade's remote audio and video state callbacks into two lists, as "uid state" strings, so
 * that they can assert on the exact sequence.
 */
using System.Collections.Generic;
using System.Linq;
using UniSelvaTo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Harness;

public class RoomJobTests
{
    /// <summary>
    /// Filled by Listen from RTCManager's static state events; each entry is the uid, a space and
    /// the state, e.g. "PA_x REMOTE_AUDIO_REASON_LOCAL_UNMUTED".
    /// </summary>
    private readonly List<string> audio = new List<string>();
    private readonly List<string> video = new List<string>();

    private void Listen()
    {
        RTCManager.OnRemoteAudioStateChanged += (uid, state) => audio.Add(uid + " " + state);
        RTCManager.OnRemoteVideoStateChanged += (uid, state) => video.Add(uid + " " + state);
    }

    /// <summary>
    /// Waits until the peer has seen a "join " event and returns the text after that five-character
    /// prefix, so "join PA_x" gives "PA_x"; with several joins it takes the first.
    /// </summary>
    private static string JoinedSid(Peer peer)
    {
        Until(() => peer.Events.Any(e => e.StartsWith("join ")));
        return peer.Events.First(e => e.StartsWith("join ")).Substring(5);
    }

    [Fact]
    public void JoinChannelShowsTheTilesAndPublishesOnlyTheMicrophone() => Run(() =>
    {
        NewScene();
        Listen();
        var bob = new Peer("bob");
        ParticipantView local = JoinChannel("alice");
        string alice = JoinedSid(bob);

        // Waiting for bob's audio subscription lets the assertions below see a settled state; the
        // callback list holds alice's own sid, so local changes are reported too.
        Until(() => bob.Has("subscribe " + alice + " Audio"));
        // The local tile comes first and is labelled with a "local: " prefix; remote tiles show
        // the bare identity.
        Assert.Equal(new[] { "local: alice", "bob" }, Tiles().Select(t => t.Identity.text));
        Assert.Equal("Mic On", local.MicState.text);
        Assert.Equal(new[] { alice + " REMOTE_AUDIO_REASON_LOCAL_UNMUTED" }, audio);
        Assert.Empty(video);
        // Only the microphone goes out on join, so bob never subscribes to a video track from
        // alice.
        Assert.DoesNotContain("subscribe " + alice + " Video", bob.Events);
    });

    [Fact]
    public void RefusedAndUnreachableRoomsEndInTheWarning() => Run(() =>
    {
        NewScene();
        // Each failing path must log the same warning; Logs is cleared between them so every Until
        // waits for a fresh line.
        RTCManager.Instance.JoinChannel(Url, "not a token");
        Until(() => Logged("Failed to connect to the room !"));
        Logs.Clear();
        RTCManager.Instance.JoinTest();
        Until(() => Logged("Failed to connect to the room !"));
        Logs.Clear();
        GHZRTCFusionManager.Instance.JoinedRoom("room");
        Until(() => Logged("Failed to connect to the room !"));
        Logs.Clear();
        // CreateRoom goes to https, which the plain-http server stand-in does not speak.
        GHZRTCFusionManager.Instance.CreateRoom(new System.Uri(Url).Authority, Token("alice"));
        Until(() => Logged("Failed to connect to the room !"));
        // After all four failures nothing is connected and no tile is left.
        Assert.False(Manager.isConnect);
        Assert.Empty(Tiles());
    });

    [Fact]
    public void LeaveChannelUnpublishesClearsTheTilesAndTellsTheOthers() => Run(() =>
    {
        NewScene();
        Listen();
        var bob = new Peer("bob");
        // Bob publishes audio before alice joins, so the Manager's AudioSource should start
        // playing once she is in.
        bob.Publish(true, false);
        JoinChannel("alice");
        string alice = JoinedSid(bob);
        Until(() => Manager.GetComponent<AudioSource>()?.isPlaying == true);

        RTCManager.Instance.LeaveChannel();
        Until(() => bob.Has("leave " + alice));
        Until(() => !Manager.isConnect);
        // Leaving reports alice's own microphone as locally muted.
        Assert.Contains(alice + " REMOTE_AUDIO_REASON_LOCAL_MUTED", audio);
        Assert.Empty(Tiles());
        Assert.False(Manager.GetComponent<AudioSource>().isPlaying);
        // Bob is no longer found once the room is left.
        Assert.Null(RTCManager.Instance.QuesUser(bob.Sid));
    });

    [Fact]
    public void ARejoinKeepsNoTileOfTheOldRoom() => Run(() =>
    {
        NewScene();
        var bob = new Peer("bob");
        JoinChannel("alice");
        RTCManager.Instance.LeaveChannel();
        Until(() => !Manager.isConnect);

        JoinChannel("alice");
        // Exactly two tiles after the rejoin shows the first room's tiles were cleared rather than
        // added to.
        Assert.Equal(new[] { "local: alice", "bob" }, Tiles().Select(t => t.Identity.text));
    });

    [Fact]
    public void OthersJoiningAndLeavingReachBothFacades() => Run(() =>
    {
        NewScene();
        JoinChannel("alice");
        var joined = new List<string>();
        var offline = new List<string>();
        // Handlers are added after alice joined, so only bob's events land here, one from each
        // facade.
        RTCManager.OnUserJoined += uid => joined.Add("rtc " + uid);
        RTCManager.OnUserOffline += uid => offline.Add("rtc " + uid);
        GHZRTCFusionManager.OnUserJoined += uid => joined.Add("fusion " + uid);
        GHZRTCFusionManager.OnUserOffline += uid => offline.Add("fusion " + uid);

        var bob = new Peer("bob");
        Until(() => joined.Count == 2);
        // Sorting makes the check independent of which facade fires first; "fusion" sorts before
        // "rtc".
        Assert.Equal(new[] { "fusion " + bob.Sid, "rtc " + bob.Sid }, joined.OrderBy(e => e));
        Assert.Equal(new[] { "local: alice", "bob" }, Tiles().Select(t => t.Identity.text));
        bob.Publish(true, false);
        Until(() => Manager.GetComponent<AudioSource>()?.isPlaying == true);

        string sid = bob.Sid;
        bob.Leave();
        Until(() => offline.Count == 2);
        Assert.Equal(new[] { "fusion " + sid, "rtc " + sid }, offline.OrderBy(e => e));
        // Only alice's own tile remains and bob's audio stops.
        Assert.Single(Tiles());
        Assert.False(Manager.GetComponent<AudioSource>().isPlaying);
    });

    [Fact]
    public void NoMoreThanSixTilesAreShown() => Run(() =>
    {
        NewScene();
        JoinChannel("alice");
        // Six peers plus alice make seven participants against a limit of six tiles, so alice and
        // five peers fit and the last one is refused.
        var peers = Enumerable.Range(0, 6).Select(i => new Peer("peer" + i)).ToList();
        Until(() => Logged("No space to show more than 6 tracks"));
        Assert.Equal(6, Tiles().Length);
        // The refused peer is not tracked either, so QuesUser gives null for peers[5].
        Assert.Null(RTCManager.Instance.QuesUser(peers[5].Sid));
    });

    [Fact]
    public void OwnMicrophoneMutesAndUnmutes() => Run(() =>
    {
        NewScene();
        Listen();
        var bob = new Peer("bob");
        bob.Publish(true, false);
        ParticipantView local = JoinChannel("alice");
        string alice = JoinedSid(bob);
        Until(() => bob.Has("subscribe " + alice + " Audio"));

        // The argument is an enable flag: false mutes, as bob's "Audio True" event shows, and the
        // fusion facade's true unmutes again.
        RTCManager.Instance.MuteLocalAudioStream(false);
        Until(() => bob.Has("muted " + alice + " Audio True"));
        Until(() => local.MicState.text == "Mic Off");
        GHZRTCFusionManager.Instance.MuteLocalAudioStream(true);
        Until(() => bob.Has("muted " + alice + " Audio False"));
        Until(() => local.MicState.text == "Mic On");

        // The other way round: bob's mute stops the sound of him here.
        AudioSource source = Manager.GetComponent<AudioSource>();
        // Bob's own mute reaches alice as REMOTE_MUTED, stops his source and switches his tile,
        // index 1, to "Mic Off".
        bob.Room.LocalParticipant.SetMicrophone(false);
        Until(() => audio.Contains(bob.Sid + " REMOTE_AUDIO_REASON_REMOTE_MUTED"));
        Assert.False(source.isPlaying);
        Assert.Equal("Mic Off", Tiles()[1].MicState.text);
        bob.Room.LocalParticipant.SetMicrophone(true);
        Until(() => source.isPlaying);
    });

    [Fact]
    public void OwnCameraPublishesTheCaptureCameraAndMutes() => Run(() =>
    {
        NewScene();
        Listen();
        var bob = new Peer("bob");
        ParticipantView local = JoinChannel("alice");
        string alice = JoinedSid(bob);

        // Here too true means enabled: it publishes the video track, and later false mutes and
        // true unmutes it.
        RTCManager.Instance.MuteLocalVideoStream(true);
        Until(() => bob.Has("subscribe " + alice + " Video"));
        Until(() => video.Contains(alice + " REMOTE_VIDEO_STATE_REASON_LOCAL_UNMUTED"));
        Camera captureCamera = Object.FindObjectOfType<RTCCameraFollow>().GetComponent<Camera>();
        // The published frame is the render target of the camera carrying RTCCameraFollow, the
        // same texture shown on alice's tile.
        Assert.Same(captureCamera.targetTexture, local.VideoView);
        Assert.Equal(1280, local.VideoView.width);

        GHZRTCFusionManager.Instance.MuteLocalVideoStream(false);
        Until(() => bob.Has("muted " + alice + " Video True"));
        RTCManager.Instance.MuteLocalVideoStream(true);
        Until(() => bob.Has("muted " + alice + " Video False"));
    });

    [Fact]
    public void TracksOfThoseAlreadyThereAreReceived() => Run(() =>
    {
        NewScene();
        Listen();
        var bob = new Peer("bob");
        bob.Publish(true, true);
        JoinChannel("alice");

        // Tracks published before alice joined still arrive as REMOTE_UNMUTED events.
        Until(() => audio.Contains(bob.Sid + " REMOTE_AUDIO_REASON_REMOTE_UNMUTED"));
        Until(() => video.Contains(bob.Sid + " REMOTE_VIDEO_STATE_REASON_REMOTE_UNMUTED"));
        AudioSource source = Manager.GetComponent<AudioSource>();
        Assert.True(source.isPlaying);
        var remote = (RemoteParticipant)RTCManager.Instance.QuesUser(bob.Sid);
        // Remote audio sources are kept per room, keyed by the sid of the participant's first
        // audio track.
        Assert.Same(source, remote.Room.remoteAudioSources[remote.audioTracks[0].sid]);
        Assert.Equal(new[] { "local: alice", "bob" }, Tiles().Select(t => t.Identity.text));

        // A second voice plays on a source of its own, and goes on when the first one leaves.
        var carol = new Peer("carol");
        carol.Publish(true, false);
        Until(() => audio.Contains(carol.Sid + " REMOTE_AUDIO_REASON_REMOTE_UNMUTED"));
        var other = (RemoteParticipant)RTCManager.Instance.QuesUser(carol.Sid);
        AudioSource otherSource = other.Room.remoteAudioSources[other.audioTracks[0].sid];
        // Carol's voice gets its own source, so bob leaving stops only his.
        Assert.NotSame(source, otherSource);
        bob.Leave();
        Until(() => !source.isPlaying);
        Assert.True(otherSource.isPlaying);
    });

    [Fact]
    public void AParticipantsVideoIsShownOnRawImagesAndMeshes() => Run(() =>
    {
        NewScene();
        JoinChannel("alice");
        var bob = new Peer("bob");
        bob.Publish(false, true);
        ParticipantView view = null;
        // The assignment inside the condition keeps bob's tile for the comparisons below once its
        // video texture exists.
        Until(() => (view = Tiles().FirstOrDefault(t => t.Identity.text == "bob"))?.VideoView != null);

        var rawImage = new GameObject("raw").AddComponent<RawImage>();
        RTCManager.Instance.ShowViewRawImage(bob.Sid, rawImage);
        Assert.Same(view.VideoView, rawImage.texture);
        var mesh = new GameObject("mesh").AddComponent<MeshRenderer>();
        RTCManager.Instance.ShowViewMeshRenderer(bob.Sid, mesh);
        Assert.Same(view.VideoView, mesh.material.mainTexture);
        var fusionMesh = new GameObject("fusion mesh").AddComponent<MeshRenderer>();
        GHZRTCFusionManager.Instance.SetVideoFrame(fusionMesh, bob.Sid);
        Assert.Same(view.VideoView, fusionMesh.material.mainTexture);

        var fusionImage = new GameObject("fusion raw").AddComponent<RawImage>();
        // Deactivating the image and clearing its texture, then stepping the engine loop, shows
        // the fusion facade reapplies the frame and reactivates the image on each step, not only
        // when SetVideoFrame is called.
        fusionImage.gameObject.SetActive(false);
        GHZRTCFusionManager.Instance.SetVideoFrame(fusionImage, bob.Sid);
        fusionImage.texture = null;
        EngineLoop.Step();
        Assert.True(fusionImage.gameObject.activeSelf);
        Assert.Same(view.VideoView, fusionImage.texture);
        // An image for a sid nobody has shows no one's video.
        var otherImage = new GameObject("other raw").AddComponent<RawImage>();
        // An image bound to a sid with no participant is turned off on the next step.
        GHZRTCFusionManager.Instance.SetVideoFrame(otherImage, "PA_nobody");
        EngineLoop.Step();
        Assert.False(otherImage.gameObject.activeSelf);
        // The image is bound again so that LeaveRoom can be seen to switch it off.
        GHZRTCFusionManager.Instance.SetVideoFrame(fusionImage, bob.Sid);

        GHZRTCFusionManager.Instance.LeaveRoom();
        EngineLoop.Step();
        Assert.False(fusionImage.gameObject.activeSelf);
        Until(() => !Manager.isConnect);
    });

    [Fact]
    public void MutingSomeoneElseMutesTheirTrackEverywhere() => Run(() =>
    {
        NewScene();
        Listen();
        JoinChannel("alice");
        var bob = new Peer("bob");
        bob.Publish(true, true);
        Until(() => video.Contains(bob.Sid + " REMOTE_VIDEO_STATE_REASON_REMOTE_UNMUTED"));

        // Muting a remote track mutes it for bob as well, as his own "muted" event shows; the
        // fusion overloads take the flag before the sid.
        RTCManager.Instance.MuteRemoteAudioStream(bob.Sid, false);
        Until(() => bob.Has("muted " + bob.Sid + " Audio True"));
        Until(() => audio.Contains(bob.Sid + " REMOTE_AUDIO_REASON_REMOTE_MUTED"));
        GHZRTCFusionManager.Instance.MuteRemoteVideoStream(false, bob.Sid);
        Until(() => bob.Has("muted " + bob.Sid + " Video True"));
        Until(() => video.Contains(bob.Sid + " REMOTE_VIDEO_STATE_REASON_REMOTE_MUTED"));
        GHZRTCFusionManager.Instance.MuteRemoteAudioStream(true, bob.Sid);
        Until(() => bob.Has("muted " + bob.Sid + " Audio False"));
    });

    [Fact]
    public void QuesUserFindsAParticipantBySid() => Run(() =>
    {
        NewScene();
        var bob = new Peer("bob");
        JoinChannel("alice");

        // QuesUser returns the participant whose sid matches, with its identity, and null for an
        // unknown sid.
        Assert.Equal("bob", RTCManager.Instance.QuesUser(bob.Sid).identity);
        Assert.Null(RTCManager.Instance.QuesUser("PA_nobody"));
    });

    [Fact]
    public void JoinMenuPreviewsTheCameraAndConnectsWithItsFields() => Run(() =>
    {
        // NewScene returns the join menu, whose preview shows the main camera's render target.
        JoinMenu joinMenu = NewScene();
        Assert.NotNull(joinMenu.PreviewCamera.texture);
        Assert.Same(Camera.main.targetTexture, joinMenu.PreviewCamera.texture);

        joinMenu.URLField.text = Url;
        // An empty token must fail with the same warning before a real token connects with only
        // the local tile.
        joinMenu.TokenField.text = "";
        joinMenu.ConnectButton.onClick.Invoke();
        Until(() => Logged("Failed to connect to the room !"));

        joinMenu.TokenField.text = Token("alice");
        joinMenu.ConnectButton.onClick.Invoke();
        Until(() => Manager.isConnect && Tiles().Length == 1);
        Assert.Equal("local: alice", Tiles()[0].Identity.text);
    });
}
