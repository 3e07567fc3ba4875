// Stand-in for BestHTTP's socket.io client (BestHTTP.SocketIO): the members the game calls, handing the real work on
// to NuGet's SocketIOClient, which trusts the server certificates that ServerTrust trusts. Events reach the handlers on
// the frame loop's thread, each argument as the object tree that BestHTTP gives (Dictionary<string, object>,
// List<object>, double, string, bool, null).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BestHTTP.SocketIO.Events;
using Microsoft.Extensions.DependencyInjection;
using UnityStandIn;

namespace BestHTTP.SocketIO
{
    public enum SocketIOEventTypes { Connect, Disconnect, Event, Ack, Error }

    public enum SocketIOErrors { UnknownTransport, UnknownSid, BadHandshakeMethod, BadRequest, Internal, User, Custom }

    public sealed class Error
    {
        public SocketIOErrors Code;
        public string Message;
        public Error(SocketIOErrors code, string message) { Code = code; Message = message; }
        public override string ToString() => Code + ": " + Message;
    }

    public sealed class Packet
    {
        public SocketIOEventTypes SocketIOEvent;
        public string EventName;
        public Packet(SocketIOEventTypes type, string eventName) { SocketIOEvent = type; EventName = eventName; }
    }

    public sealed class SocketOptions
    {
        public TimeSpan Timeout = TimeSpan.FromSeconds(20);
        public bool Reconnection = true;
        public bool AutoConnect = true;
        public TimeSpan ReconnectionDelayMax = TimeSpan.FromSeconds(5);
    }

    public sealed class SocketManager
    {
        public readonly Socket Socket;

        /// <summary>
        /// This stub ignores AutoConnect and connects only on Open, unlike BestHTTP, which opens at
        /// once when AutoConnect is true.
        /// </summary>
        public SocketManager(Uri uri, SocketOptions options)
        {
            Socket = new Socket(uri, options ?? new SocketOptions());
        }

        public void Open() => Socket.Open();

        public void Close() => Socket.Close();
    }

    public sealed class Socket
    {
        readonly SocketIOClient.SocketIO client;
        readonly Dictionary<string, List<SocketIOCallback>> callbacks = new Dictionary<string, List<SocketIOCallback>>();
        Task sending = Task.CompletedTask;
        bool closed;

        public bool IsOpen { get; private set; }

        internal Socket(Uri uri, SocketOptions options)
        {
            client = new SocketIOClient.SocketIO(new Uri(uri.GetLeftPart(UriPartial.Authority)), new SocketIOClient.SocketIOOptions
            {
                Path = uri.AbsolutePath.TrimEnd('/'),
                ConnectionTimeout = options.Timeout,
                Reconnection = options.Reconnection,
                ReconnectionDelayMax = (int)options.ReconnectionDelayMax.TotalMilliseconds,
            }, services =>
            {
                services.AddSingleton(_ => new System.Net.Http.HttpClient(ServerTrust.Handler()));
                services.AddSingleton(new SocketIOClient.Protocol.WebSocket.WebSocketOptions { RemoteCertificateValidationCallback = (s, certificate, chain, errors) => ServerTrust.Trusts(certificate, errors) });
            });
            client.OnConnected += (s, e) => Frame.Post(() => { if (closed) return; IsOpen = true; Call(SocketIOEventTypes.Connect.ToString(), new Packet(SocketIOEventTypes.Connect, null)); });
            client.OnDisconnected += (s, reason) => Frame.Post(() => Disconnected(reason));
            client.OnError += (s, message) => Frame.Post(() => Failed(SocketIOErrors.Custom, message));
            client.OnAny((name, context) =>
            {
                List<object> items = BestHTTP.JSON.Json.Decode(context.RawText) as List<object>;
                Frame.Post(() => { if (!closed) Call(name, new Packet(SocketIOEventTypes.Event, name), items.Skip(1).ToArray()); });
                return Task.CompletedTask;
            });
        }

        public void On(string eventName, SocketIOCallback callback)
        {
            if (!callbacks.TryGetValue(eventName, out List<SocketIOCallback> list)) callbacks[eventName] = list = new List<SocketIOCallback>();
            list.Add(callback);
        }

        public void On(SocketIOEventTypes type, SocketIOCallback callback) => On(type.ToString(), callback);

        public Socket Emit(string eventName, params object[] args)
        {
            if (IsOpen)
            {
                sending = sending.ContinueWith(_ => client.EmitAsync(eventName, args)).Unwrap()
                    .ContinueWith(t => { if (t.IsFaulted) Frame.Post(() => Failed(SocketIOErrors.Internal, t.Exception.GetBaseException().Message)); });
            }
            return this;
        }

        internal void Open()
        {
            Task.Run(async () =>
            {
                try { await client.ConnectAsync(); }
                catch (Exception e) { Frame.Post(() => Failed(SocketIOErrors.Internal, e.Message)); }
            });
        }

        /// <summary>As BestHTTP does, a close tells the Disconnect handlers at once, and nothing is told after it.</summary>
        internal void Close()
        {
            bool wasOpen = IsOpen;
            IsOpen = false;
            closed = true;
            Task.Run(() => client.DisconnectAsync());
            if (wasOpen) Call(SocketIOEventTypes.Disconnect.ToString(), new Packet(SocketIOEventTypes.Disconnect, null));
        }

        void Disconnected(string reason)
        {
            if (closed || !IsOpen) return;
            IsOpen = false;
            Call(SocketIOEventTypes.Disconnect.ToString(), new Packet(SocketIOEventTypes.Disconnect, null), reason);
        }

        void Failed(SocketIOErrors code, string message)
        {
            if (!closed) Call(SocketIOEventTypes.Error.ToString(), new Packet(SocketIOEventTypes.Error, null), new Error(code, message));
        }

        void Call(string eventName, Packet packet, params object[] args)
        {
            if (!callbacks.TryGetValue(eventName, out List<SocketIOCallback> list)) return;
            foreach (SocketIOCallback callback in list.ToList()) callback(this, packet, args);
        }
    }
}

namespace BestHTTP.SocketIO.Events
{
    public delegate void SocketIOCallback(Socket socket, Packet packet, params object[] args);
}
