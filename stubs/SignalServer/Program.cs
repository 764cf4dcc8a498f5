// Stand-in for the room server (not available here): rooms in memory, one WebSocket a participant at
// /rtc?access_token=<JWT>, the project's SelvaTo.Proto messages one per binary frame. The token's payload names the
// identity (sub) and the room (room); its signature is not checked. Start it with
//   dotnet run --project stubs/SignalServer -- --urls http://127.0.0.1:7880
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Google.Protobuf;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using SelvaTo.Proto;

namespace SignalServer {
    public class Program {
        public static void Main(string[] args) {
            Build(args).Run();
        }

        public static WebApplication Build(string[] args) {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            WebApplication app = builder.Build();
            app.UseWebSockets();
            app.Map("/rtc", new Rooms().Accept);
            return app;
        }
    }

    public class Peer {
        private readonly SemaphoreSlim sending = new SemaphoreSlim(1, 1);
        public string Sid;
        public string Identity;
        public WebSocket Socket;
        public bool Left;
        public readonly List<TrackInfo> Tracks = new List<TrackInfo>();

        public async Task Send(SignalResponse response) {
            await sending.WaitAsync();
            try {
                await Socket.SendAsync(response.ToByteArray(), WebSocketMessageType.Binary, true, CancellationToken.None);
            } catch (Exception) {
                // The participant is gone; its own connection ends with its leave.
            } finally {
                sending.Release();
            }
        }
    }

    public class Rooms {
        private readonly object gate = new object();
        private readonly Dictionary<string, List<Peer>> rooms = new Dictionary<string, List<Peer>>();

        public async Task Accept(HttpContext context) {
            string[] claims = ReadToken(context.Request.Query["access_token"]);
            if (!context.WebSockets.IsWebSocketRequest || claims == null) {
                context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                return;
            }
            var peer = new Peer { Sid = NewSid("PA_"), Identity = claims[0], Socket = await context.WebSockets.AcceptWebSocketAsync() };
            List<Peer> room;
            Peer[] others;
            SignalResponse join;
            lock (gate) {
                if (!rooms.TryGetValue(claims[1], out room)) {
                    room = rooms[claims[1]] = new List<Peer>();
                }
                others = room.ToArray();
                room.Add(peer);
                join = new SignalResponse { Join = new JoinResponse { Participant = Info(peer), OtherParticipants = { others.Select(Info) } } };
            }
            await peer.Send(join);
            await SendToAll(others, Update(peer));
            if (others.Any(o => o.Tracks.Count > 0)) {
                await peer.Send(Offer(room, peer));
            }
            try {
                await Serve(room, peer);
            } catch (Exception) {
                // A connection that breaks off counts as a leave.
            }
            await Leave(room, peer);
        }

        private async Task Serve(List<Peer> room, Peer peer) {
            var buffer = new byte[64 * 1024];
            var message = new MemoryStream();
            while (true) {
                WebSocketReceiveResult result = await peer.Socket.ReceiveAsync(buffer, CancellationToken.None);
                if (result.MessageType == WebSocketMessageType.Close) {
                    await peer.Socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                    return;
                }
                message.Write(buffer, 0, result.Count);
                if (result.EndOfMessage) {
                    SignalRequest request = SignalRequest.Parser.ParseFrom(message.ToArray());
                    message.SetLength(0);
                    await Handle(room, peer, request);
                }
            }
        }

        private async Task Handle(List<Peer> room, Peer peer, SignalRequest request) {
            Peer[] others;
            SignalResponse update;
            switch (request.MessageCase) {
                case SignalRequest.MessageOneofCase.AddTrack:
                    var track = new TrackInfo { Sid = NewSid("TR_"), Name = request.AddTrack.Name, Type = request.AddTrack.Type };
                    lock (gate) {
                        peer.Tracks.Add(track);
                        others = room.Where(p => p != peer).ToArray();
                        update = Update(peer);
                    }
                    await peer.Send(new SignalResponse { TrackPublished = new TrackPublishedResponse { Cid = request.AddTrack.Cid, Track = track.Clone() } });
                    await SendToAll(others, update);
                    foreach (Peer other in others) {
                        await other.Send(Offer(room, other));
                    }
                    break;
                case SignalRequest.MessageOneofCase.Offer:
                    string lines = string.Concat(request.Offer.Sdp.Split("\r\n").Where(l => l.StartsWith("m=")).Select(l => l + "\r\n"));
                    // The answer is only v=0 and the offer's m= lines, so it lacks the o=, s= and
                    // t= lines that SDP requires and carries no codec or ICE data, whereas a real
                    // WebRTC server negotiates media in its answer.
                    await peer.Send(new SignalResponse { Answer = new SessionDescription { Type = "answer", Sdp = "v=0\r\n" + lines } });
                    break;
                case SignalRequest.MessageOneofCase.Mute:
                    Peer owner;
                    lock (gate) {
                        owner = room.FirstOrDefault(p => p.Tracks.Any(t => t.Sid == request.Mute.Sid));
                        if (owner == null) {
                            return;
                        }
                        owner.Tracks.First(t => t.Sid == request.Mute.Sid).Muted = request.Mute.Muted;
                        others = room.Where(p => p != owner).ToArray();
                        update = Update(owner);
                    }
                    if (owner != peer) {
                        await owner.Send(new SignalResponse { Mute = request.Mute });
                    }
                    await SendToAll(others, update);
                    break;
                case SignalRequest.MessageOneofCase.Leave:
                    await Leave(room, peer);
                    break;
            }
        }

        private async Task Leave(List<Peer> room, Peer peer) {
            Peer[] others;
            ParticipantInfo info;
            lock (gate) {
                if (peer.Left) {
                    return;
                }
                peer.Left = true;
                room.Remove(peer);
                others = room.ToArray();
                info = Info(peer);
                info.State = ParticipantInfo.Types.State.Disconnected;
            }
            await SendToAll(others, new SignalResponse { Update = new ParticipantUpdate { Participants = { info } } });
        }

        private static async Task SendToAll(IEnumerable<Peer> peers, SignalResponse response) {
            foreach (Peer peer in peers) {
                await peer.Send(response);
            }
        }

        private SignalResponse Update(Peer peer) {
            lock (gate) {
                return new SignalResponse { Update = new ParticipantUpdate { Participants = { Info(peer) } } };
            }
        }

        // The subscriber offer: every track the participant receives, with stream id "<participant sid>|<track sid>".
        private SignalResponse Offer(List<Peer> room, Peer receiver) {
            var sdp = new StringBuilder("v=0\r\n");
            lock (gate) {
                foreach (Peer peer in room.Where(p => p != receiver)) {
                    foreach (TrackInfo track in peer.Tracks) {
                        sdp.Append(track.Type == TrackType.Video ? "m=video\r\n" : "m=audio\r\n");
                        sdp.Append("a=msid:" + peer.Sid + "|" + track.Sid + " " + track.Sid + "\r\n");
                    }
                }
            }
            return new SignalResponse { Offer = new SessionDescription { Type = "offer", Sdp = sdp.ToString() } };
        }

        private static ParticipantInfo Info(Peer peer) {
            return new ParticipantInfo { Sid = peer.Sid, Identity = peer.Identity, State = ParticipantInfo.Types.State.Active, Tracks = { peer.Tracks.Select(t => t.Clone()) } };
        }

        private static string NewSid(string prefix) {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        // Identity and room from the token's payload, or null when it can't be read.
        private static string[] ReadToken(string token) {
            try {
                string payload = token.Split('.')[1].Replace('-', '+').Replace('_', '/');
                payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
                JsonElement claims = JsonDocument.Parse(Convert.FromBase64String(payload)).RootElement;
                return new[] { claims.GetProperty("sub").GetString(), claims.GetProperty("room").GetString() };
            } catch (Exception) {
                return null;
            }
        }
    }
}
