/*
 * Tests library pieces apart from a full call: screen and webcam capture tracks with their
 * capturer events, the HTTP helper against a small local server, SerialQueue ordering, the debug
 * log and the camera follower. Tests needing the engine wrap their body in Harness.Run and start
 * with NewScene, while the HTTP and queue tests run directly on xUnit's thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dispatch;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using UniSelvaTo;
using UniSelvaTo.ErrorException;
using Unity.WebRTC;
using UnityEngine;
using Xunit;
using static Harness;

public class LibraryTests
{
    /// <summary>
    /// Records what a capturer reports: dimensions as width x height, or "none" when cleared, and
    /// states by enum name.
    /// </summary>
    private class CapturerEvents : VideoCapturerDelegate
    {
        public readonly List<string> Told = new List<string>();

        void VideoCapturerDelegate.Capturer(VideoCapturer capturer, Dimensions? didUpdateDimensions)
        {
            Told.Add(didUpdateDimensions.HasValue ? didUpdateDimensions.Value.Width + "x" + didUpdateDimensions.Value.Height : "none");
        }

        void VideoCapturerDelegate.Capturer(VideoCapturer capturer, VideoCapturer.CapturerState didUpdateState)
        {
            Told.Add(didUpdateState.ToString());
        }
    }

    [Fact]
    public void CaptureTracksStartAndStopTheirCapturers() => Run(() =>
    {
        NewScene();
        Camera screenCamera = new GameObject("screen").AddComponent<Camera>();
        // The camera starts disabled so the test can see Start enable it and Stop disable it
        // again.
        screenCamera.enabled = false;
        LocalVideoTrack screen = LocalVideoTrack.CreateScreenCapturerTrack(screenCamera, options: new ScreenShareCaptureOptions(new Dimensions(640, 360), 15));
        var events = new CapturerEvents();
        screen.Capturer.delegates.Add(events);
        Assert.Same(screenCamera.targetTexture, ((VideoStreamTrack)screen.MediaTrack).Texture);
        Assert.Equal(640, screenCamera.targetTexture.width);

        Assert.True(screen.Start().AsTask().Result);
        Assert.True(screenCamera.enabled);
        // The test expects a second Start or Stop in the same state to return false, and a start
        // to report Started then 640x360, a stop Stopped then none.
        Assert.False(screen.Start().AsTask().Result);
        Assert.True(screen.Stop().AsTask().Result);
        Assert.False(screenCamera.enabled);
        Assert.False(screen.Stop().AsTask().Result);
        Assert.Equal(new[] { "Started", "640x360", "Stopped", "none" }, events.Told);

        LocalVideoTrack webCam = LocalVideoTrack.CreateWebCamCapturerTrack(new WebCamDevice());
        var webCamEvents = new CapturerEvents();
        webCam.Capturer.delegates.Add(webCamEvents);
        // The webcam track renders through the scene's main camera and is expected to report
        // 1280x720.
        Assert.Same(Camera.main.targetTexture, ((VideoStreamTrack)webCam.MediaTrack).Texture);
        Assert.True(webCam.Start().AsTask().Result);
        Assert.True(webCam.Stop().AsTask().Result);
        Assert.Equal(new[] { "Started", "1280x720", "Stopped", "none" }, webCamEvents.Told);
    });

    [Fact]
    public async Task HttpGetGivesTheBodyAndThrowsOnFailureOrEmptyBody()
    {
        WebApplication app = WebApplication.Create(new[] { "--urls", "http://127.0.0.1:0" });
        app.MapGet("/text", context => context.Response.WriteAsync("hello"));
        app.MapGet("/empty", context => Task.CompletedTask);
        await app.StartAsync();
        string url = app.Urls.First();
        var http = new HTTP();
        var queue = new SerialQueue();

        Assert.Equal("hello", await http.Get(queue, new Uri(url + "/text")));
        // An unmapped path gets 404, which shows up in the exception message; a 200 with no body
        // throws EnumException with NetworkError.Response.
        Exception missing = await Assert.ThrowsAsync<Exception>(() => http.Get(queue, new Uri(url + "/missing")).AsTask());
        Assert.Contains("404", missing.Message);
        var empty = await Assert.ThrowsAsync<EnumException<NetworkError>>(() => http.Get(queue, new Uri(url + "/empty")).AsTask());
        Assert.Equal(NetworkError.Response, empty.type);
        await app.StopAsync();
    }

    [Fact]
    public async Task SerialQueueRunsItsBlocksInOrder()
    {
        var queue = new SerialQueue();
        var order = new List<int>();
        // Both blocks sleep 20 ms before adding, so an order of 1, 2, 3 shows the queue runs
        // blocks one at a time in submission order; awaiting the third also waits out the first
        // two.
        UniTaskOf(queue, order, 1);
        UniTaskOf(queue, order, 2);
        Assert.Equal(3, await queue.Async(() => { order.Add(3); return 3; }));
        Assert.Equal(new[] { 1, 2, 3 }, order);
        Assert.Equal(4, queue.Sync(() => 4));
    }

    private static void UniTaskOf(SerialQueue queue, List<int> order, int value)
    {
        queue.Async(() =>
        {
            System.Threading.Thread.Sleep(20);
            order.Add(value);
            return value;
        });
    }

    [Fact]
    public void DebugLogWritesToTheConsoleLog() => Run(() =>
    {
        NewScene();
        DebugBELTELIX.Log("hello from the test");
        // Harness stores log entries as type, colon, message, hence the "Log: " prefix.
        Assert.Contains("Log: hello from the test", Logs);
    });

    [Fact]
    public void CameraFollowTakesTheMainCamerasPose() => Run(() =>
    {
        NewScene();
        Camera.main.transform.position = new Vector3(1, 2, 3);
        Camera.main.transform.rotation = new Quaternion(0, 1, 0, 0);
        // One Step runs the follower's Update, which is expected to copy the main camera's
        // position and rotation.
        EngineLoop.Step();
        Transform follower = UnityEngine.Object.FindObjectOfType<RTCCameraFollow>().transform;
        Assert.Equal(new Vector3(1, 2, 3), follower.position);
        Assert.Equal(new Quaternion(0, 1, 0, 0), follower.rotation);
    });
}
