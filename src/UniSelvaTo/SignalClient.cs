/*
 * Carries signal messages over one WebSocket. Connect turns an http or https url into its ws or
 * wss form and adds the /rtc path with the token as access_token. It then starts a receive loop
 * that parses each complete binary message as a SignalResponse and passes it to the engine's
 * handler. All sends go through one semaphore, and Close takes the same semaphore, so the close
 * frame never cuts into a message being sent. When the loop ends, by a close frame or an error,
 * onClose runs.
 */
using System;
using System.IO;
using System.Net.WebSockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Cysharp.Threading.Tasks;
using Google.Protobuf;
using SelvaTo.Proto;
using UnityEngine;

namespace UniSelvaTo {
    /// <summary>
    /// The WebSocket to the room server at &lt;url&gt;/rtc: one SignalRequest or SignalResponse per binary frame.
    /// </summary>
    public class SignalClient {
        /// <summary>
        /// ClientWebSocket allows only one send at a time, so every send and the close wait here.
        /// </summary>
        private readonly SemaphoreSlim sending = new SemaphoreSlim(1, 1);
        private ClientWebSocket socket;

        internal async UniTask Connect(string url, string token, Action<SignalResponse> onResponse, Action onClose) {
            string address = Regex.Replace(url.TrimEnd('/'), "^http", "ws") + "/rtc?access_token=" + Uri.EscapeDataString(token ?? "");
            socket = new ClientWebSocket();
            await socket.ConnectAsync(new Uri(address), CancellationToken.None);
            // The receive loop is not awaited, so Connect returns as soon as the socket is open.
            Receive(onResponse, onClose);
        }

        public UniTask SendMuteTrack(string trackSid, bool muted) {
            return Send(new SignalRequest { Mute = new MuteTrackRequest { Sid = trackSid, Muted = muted } });
        }

        internal UniTask SendAddTrack(string cid, string name, TrackType type) {
            return Send(new SignalRequest { AddTrack = new AddTrackRequest { Cid = cid, Name = name, Type = type } });
        }

        internal UniTask SendOffer(string sdp) {
            return Send(new SignalRequest { Offer = new SessionDescription { Type = "offer", Sdp = sdp } });
        }

        internal UniTask SendAnswer(string sdp) {
            return Send(new SignalRequest { Answer = new SessionDescription { Type = "answer", Sdp = sdp } });
        }

        internal UniTask SendCandidate(string candidateInit, SignalTarget target) {
            return Send(new SignalRequest { Trickle = new TrickleRequest { CandidateInit = candidateInit, Target = target } });
        }

        internal UniTask SendLeave() {
            return Send(new SignalRequest { Leave = new LeaveRequest() });
        }

        internal async UniTask Close() {
            if (socket?.State == WebSocketState.Open) {
                await sending.WaitAsync();
                try {
                    // Sends the close frame without waiting for the server's reply. The receive
                    // loop ends when the server's close frame arrives.
                    await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "leave", CancellationToken.None);
                } finally {
                    sending.Release();
                }
            }
        }

        // Nothing is sent once the connection is closed.
        private async UniTask Send(SignalRequest request) {
            // The request is serialized before the semaphore is taken.
            byte[] data = request.ToByteArray();
            await sending.WaitAsync();
            try {
                // When the socket is absent or not open, the request is dropped and the task
                // completes normally.
                if (socket?.State == WebSocketState.Open) {
                    await socket.SendAsync(new ArraySegment<byte>(data), WebSocketMessageType.Binary, true, CancellationToken.None);
                }
            } finally {
                sending.Release();
            }
        }

        private async void Receive(Action<SignalResponse> onResponse, Action onClose) {
            // Messages longer than this 16 KiB buffer arrive over several receives and are
            // appended until EndOfMessage.
            var buffer = new byte[16 * 1024];
            var message = new MemoryStream();
            try {
                while (true) {
                    WebSocketReceiveResult result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close) {
                        break;
                    }
                    message.Write(buffer, 0, result.Count);
                    if (result.EndOfMessage) {
                        SignalResponse response = SignalResponse.Parser.ParseFrom(message.ToArray());
                        // Resets the stream for the next message.
                        message.SetLength(0);
                        try {
                            // An exception from the handler is logged and the loop keeps reading.
                            onResponse(response);
                        } catch (Exception e) {
                            Debug.LogException(e);
                        }
                        if (response.MessageCase == SignalResponse.MessageOneofCase.Join) {
                            // Lets the code waiting for the join run before the room's next messages.
                            await Task.Yield();
                        }
                    }
                }
            } catch (Exception e) {
                // A failed receive, or a message that fails to parse, ends the loop.
                Debug.LogWarning($"Signal connection lost: {e.Message}");
            }
            // Runs on both exits, after a close frame and after an error.
            onClose();
        }
    }
}
