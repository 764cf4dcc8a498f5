// The start: builds the scene, joins the room given as <url> <token> through the JoinMenu, runs frames until
// standard input closes, then leaves the room.
using System;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- <url> <token>");
            return;
        }

        JoinMenu joinMenu = ExampleScene.Build();
        EngineLoop.Step();
        joinMenu.URLField.text = args[0];
        joinMenu.TokenField.text = args[1];
        joinMenu.ConnectButton.onClick.Invoke();

        var inputClosed = new ManualResetEventSlim();
        new Thread(() =>
        {
            while (Console.In.Read() >= 0)
            {
            }
            inputClosed.Set();
        }) { IsBackground = true }.Start();
        while (!inputClosed.IsSet)
        {
            Frame();
        }

        RTCManager.Instance.LeaveChannel();
        for (int frame = 0; frame < 100 && BELTELIXRtcManager.Instance.isConnect; frame++)
        {
            Frame();
        }
    }

    private static void Frame()
    {
        EngineLoop.Step();
        Thread.Sleep(20);
    }
}
