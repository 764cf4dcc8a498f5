/*
 * Runs each engine test on a fresh thread that steps EngineLoop frames, against one SignalServer
 * room server started on first use. NewScene clears what the previous test left (a connected
 * BELTELIXRtcManager, Peer rooms, all GameObjects, static RTC callbacks, logs), picks a new room
 * name and builds the example scene. Token makes the join tokens for that room, and Until is the
 * wait loop that steps frames while it polls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using UniSelvaTo;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the tests as Unity would: on one main thread stepping frames, in the example's scene, against the room
/// server stand-in on a free loopback port.
/// </summary>
public static class Harness
{
    /// <summary>
    /// Port 0 lets the OS choose a free port; the first of app.Urls is the address actually bound.
    /// </summary>
    private static readonly Lazy<string> server = new Lazy<string>(() =>
    {
        WebApplication app = SignalServer.Program.Build(new[] { "--urls", "http://127.0.0.1:0" });
        app.StartAsync().GetAwaiter().GetResult();
        return app.Urls.First();
    });
    /// <summary>
    /// Peer rooms still connected, which NewScene disconnects.
    /// </summary>
    private static readonly List<Room> rooms = new List<Room>();
    public static readonly List<string> Logs = new List<string>();
    public static string RoomName;

    static Harness()
    {
        // Logging can happen on any thread, so each use of Logs takes its lock; entries read as
        // type, colon, message.
        Application.logMessageReceived += (message, stackTrace, type) =>
        {
            lock (Logs)
            {
                Logs.Add(type + ": " + message);
            }
        };
    }

    public static string Url
    {
        get { return server.Value; }
    }

    public static BELTELIXRtcManager Manager
    {
        get { return BELTELIXRtcManager.Instance; }
    }

    // Each test runs on a thread of its own, which becomes the engine's main thread.
    public static void Run(Action test)
    {
        Exception failure = null;
        // A new thread per test keeps the SynchronizationContext that EngineLoop.Step installs off
        // xUnit's own thread.
        var thread = new Thread(() =>
        {
            try
            {
                test();
            }
            catch (Exception e)
            {
                failure = e;
            }
        });
        thread.Start();
        thread.Join();
        // Rethrown with its original stack trace, so the test's own failure is what gets reported.
        if (failure != null)
        {
            ExceptionDispatchInfo.Capture(failure).Throw();
        }
    }

    public static JoinMenu NewScene()
    {
        // This Step runs pending posted callbacks and, on the first Step of the process, the
        // RuntimeInitializeOnLoad methods.
        EngineLoop.Step();
        if (Object.FindObjectOfType<BELTELIXRtcManager>() is BELTELIXRtcManager manager && manager.isConnect)
        {
            manager.DisconnectRoom();
            Until(() => !manager.isConnect);
        }
        foreach (Room room in rooms.ToArray())
        {
            Leave(room);
        }
        foreach (GameObject gameObject in Object.FindObjectsOfType<GameObject>())
        {
            Object.Destroy(gameObject);
        }
        // These static callbacks survive destroying the scene, so handlers from the last test are
        // dropped here.
        RTCManager.OnUserJoined = null;
        RTCManager.OnUserOffline = null;
        RTCManager.OnRemoteAudioStateChanged = null;
        RTCManager.OnRemoteVideoStateChanged = null;
        GHZRTCFusionManager.OnUserJoined = null;
        GHZRTCFusionManager.OnUserOffline = null;
        lock (Logs)
        {
            Logs.Clear();
        }
        // The "N" format gives 32 hex digits without hyphens, so each test joins a room of its own
        // on the shared server.
        RoomName = Guid.NewGuid().ToString("N");
        JoinMenu joinMenu = ExampleScene.Build();
        // Runs Start and a first Update on the new scene's active scripts.
        EngineLoop.Step();
        return joinMenu;
    }

    public static string Token(string identity)
    {
        // An unsigned token: a header naming alg none, a payload with sub set to the identity and
        // room set to RoomName, and an empty signature after the last dot; for "alice" the payload
        // is {"sub":"alice","room":"<RoomName>"}.
        return Base64Url("{\"alg\":\"none\"}") + "." + Base64Url("{\"sub\":\"" + identity + "\",\"room\":\"" + RoomName + "\"}") + ".";
    }

    public static void Until(Func<bool> condition)
    {
        // Steps one frame and sleeps 2 ms between checks so callbacks posted to the engine's
        // context can run; a condition already true returns without a Step, and the assertion
        // fails the test after 10 seconds.
        Stopwatch watch = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(watch.ElapsedMilliseconds < 10000, "timed out");
            EngineLoop.Step();
            Thread.Sleep(2);
        }
    }

    public static bool Logged(string text)
    {
        lock (Logs)
        {
            return Logs.Any(l => l.Contains(text));
        }
    }

    // Joins through RTCManager.JoinChannel and waits for the own tile and microphone.
    public static ParticipantView JoinChannel(string identity)
    {
        RTCManager.Instance.JoinChannel(Url, Token(identity));
        // The own tile shows "local: " plus the identity, and the join counts as done only once
        // its MicState reads "Mic On".
        Until(() => Tiles().Any(t => t.Identity.text == "local: " + identity && t.MicState.text == "Mic On"));
        return Tiles().First(t => t.Identity.text == "local: " + identity);
    }

    public static ParticipantView[] Tiles()
    {
        return Enumerable.Range(0, Manager.transform.childCount).Select(i => Manager.transform.GetChild(i).GetComponent<ParticipantView>()).ToArray();
    }

    private static void Leave(Room room)
    {
        // Taken off the list before disconnecting, so NewScene's pass over rooms skips it;
        // Disconnect is waited out with Until, and only then does CleanupDisconnection run.
        rooms.Remove(room);
        Task left = room.Disconnect().AsTask();
        Until(() => left.IsCompleted);
        room.CleanupDisconnection();
    }

    private static string Base64Url(string text)
    {
        // Base64url without padding: for example a 4-byte input encodes to 8 characters, the last
        // two being '=', which are trimmed to leave 6.
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(text)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    }

    /// <summary>
    /// Another participant: a room of its own, recording what its delegate is told.
    /// </summary>
    public class Peer : IRoomDelegate
    {
        public readonly Room Room;
        public readonly List<string> Events = new List<string>();

        public Peer(string identity)
        {
            // The Peer is its own delegate, so Events records what this room is told;
            // PrepareConnection comes before Connect.
            Room = new Room(this);
            Room.PrepareConnection();
            var options = new RoomOptions(new CameraCaptureOptions(null, null, 30), default, default, default, default, false, false, true, false);
            Task joined = Room.Connect(Url, Token(identity), default, options).AsTask();
            // GetResult rethrows a failed Connect, so only a Peer that connected is added to
            // rooms.
            Until(() => joined.IsCompleted);
            joined.GetAwaiter().GetResult();
            rooms.Add(Room);
        }

        public string Sid
        {
            get { return Room.LocalParticipant.sid; }
        }

        public void Publish(bool microphone, bool camera)
        {
            // Each publish is waited on until the delegate reports it, so the track is published
            // when Publish returns.
            if (microphone)
            {
                Room.LocalParticipant.SetMicrophone(true);
                Until(() => Events.Contains("publish Audio"));
            }
            if (camera)
            {
                Room.LocalParticipant.SetCamera(true, new GameObject("camera").AddComponent<Camera>());
                Until(() => Events.Contains("publish Video"));
            }
        }

        public void Leave()
        {
            Harness.Leave(Room);
        }

        public bool Has(string text)
        {
            return Events.Contains(text);
        }

        void IRoomDelegate.DidUpdate(Room room, ConnectionState connectionState, ConnectionState oldValue)
        {
        }

        void IRoomDelegate.DidJoin(Room room, RemoteParticipant participant)
        {
            Events.Add("join " + participant.sid);
        }

        void IRoomDelegate.DidLeave(Room room, RemoteParticipant participant)
        {
            Events.Add("leave " + participant.sid);
        }

        void IRoomDelegate.DidPublish(Room room, LocalParticipant localParticipant, LocalTrackPublication publication)
        {
            Events.Add("publish " + publication.Kind);
        }

        void IRoomDelegate.DidUnpublish(Room room, LocalParticipant localParticipant, LocalTrackPublication publication)
        {
            Events.Add("unpublish " + publication.Kind);
        }

        void IRoomDelegate.DidSubscribe(Room room, RemoteParticipant participant, RemoteTrackPublication publication, Track track)
        {
            Events.Add("subscribe " + participant.sid + " " + publication.Kind);
        }

        void IRoomDelegate.DidUnsubscribe(Room room, RemoteParticipant participant, RemoteTrackPublication publication, Track track)
        {
            Events.Add("unsubscribe " + participant.sid + " " + publication.Kind);
        }

        void IRoomDelegate.DidUpdate(Room room, Participant participant, TrackPublication publication, bool muted)
        {
            Events.Add("muted " + participant.sid + " " + publication.Kind + " " + muted);
        }
    }
}
