// Stand-in for the outside library LotusAPI (namespace LotusAPI.OS: request/reply services and
// published data between processes), written from this project's callers. NetMQ carries the messages.
//
// Topics: every topic (e.g. "/PLC/server", "/PLC/data") names one TCP endpoint on 127.0.0.1. Its port is
// Topic.BasePort plus the topic's 32-bit FNV-1a hash (UTF-8) modulo Topic.PortRange. A server or a
// publisher binds that port, a client or a subscriber connects to it.
// Requests and replies: one frame of JSON text ({"Type": ..., "Status": ..., fields}) and, for a reply
// that carries binary data, a second frame with the bytes. Published data: one frame of JSON text.
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using NetMQ;
using NetMQ.Sockets;
using Newtonsoft.Json.Linq;

namespace LotusAPI.OS
{
    public static class Topic
    {
        public const int BasePort = 20000;
        public const int PortRange = 10000;

        public static string ToEndpoint(string topic)
        {
            uint h = 2166136261;
            foreach (byte b in Encoding.UTF8.GetBytes(topic))
            {
                h ^= b;
                h *= 16777619;
            }
            return "tcp://127.0.0.1:" + (BasePort + h % PortRange);
        }

        internal static void Close(NetMQSocket socket)
        {
            if (socket == null) return;
            socket.Options.Linger = TimeSpan.Zero;
            socket.Dispose();
        }

        // Binds the socket to the topic's endpoint; a socket that cannot bind is closed.
        internal static T Bind<T>(T socket, string topic) where T : NetMQSocket
        {
            try
            {
                socket.Bind(ToEndpoint(topic));
            }
            catch (Exception)
            {
                Close(socket);
                throw;
            }
            return socket;
        }
    }

    // A named background thread that runs until it is stopped.
    internal sealed class Worker
    {
        private CancellationTokenSource m_cts = null;
        private Thread m_thread = null;

        internal void Start(string name, Action<CancellationToken> body)
        {
            m_cts = new CancellationTokenSource();
            var token = m_cts.Token;
            m_thread = new Thread(() => body(token)) { IsBackground = true, Name = name };
            m_thread.Start();
        }

        internal void Stop()
        {
            m_cts?.Cancel();
            m_thread?.Join();
            m_thread = null;
            m_cts = null;
        }
    }

    // Fields of a request or a reply, kept as a JSON object.
    public abstract class JsonMessage
    {
        internal Json Body { get; }

        protected JsonMessage(Json body)
        {
            Body = body;
        }

        public string Type => Body["Type"].GetString("");

        public void Set(string key, object value)
        {
            Body[key] = value is Json j ? j : JsonUtils.ToJson(value, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
        }

        public T Get<T>(string key)
        {
            if (!Contains(key)) throw new Exception(Type + ": no field '" + key + "'");
            return JsonUtils.Read<T>(Body[key]);
        }

        public bool Contains(string key) => !Body[key].IsNull;
        public int GetInt(string key, int def = 0) => Body[key].GetInt(def);
        public string GetString(string key, string def) => Body[key].GetString(def);
        public bool GetBool(string key, bool def) => Body[key].GetBool(def);
        public double GetDouble(string key, double def = 0) => Body[key].GetDouble(def);

        public override string ToString() => Body.ToString(0);
    }

    public class JsonRequest : JsonMessage
    {
        public JsonRequest(string type) : base(new Json())
        {
            Body["Type"] = type;
        }

        internal JsonRequest(Json body) : base(body)
        {
        }
    }

    public class JsonResponse : JsonMessage
    {
        public JsonResponse(string type, string status) : base(new Json())
        {
            Body["Type"] = type;
            Body["Status"] = status;
        }

        internal JsonResponse(Json body) : base(body)
        {
        }

        public string Status => Body["Status"].GetString("");

        // Binary data sent after the fields (e.g. an encoded point cloud); null when there is none.
        public ByteArrayBuffer Data { get; private set; } = null;

        public void SetStatus(string status)
        {
            Body["Status"] = status;
        }

        public void SetData(ByteArrayBuffer data)
        {
            Data = data;
        }

        // A reply succeeded when its status is "OK".
        public static void ThrowIfFailed(JsonResponse response)
        {
            if (response == null) throw new Exception("No response");
            if (response.Status != "OK") throw new Exception(response.Type + ": " + response.Status);
        }

        public static void ThrowIfFailedOrNoData(JsonResponse response)
        {
            ThrowIfFailed(response);
            if (response.Data == null || response.Data.Length == 0) throw new Exception(response.Type + ": no data");
        }

        internal static JsonResponse FromMessage(NetMQMessage msg)
        {
            var r = new JsonResponse(new Json(JToken.Parse(msg[0].ConvertToString(Encoding.UTF8))));
            if (msg.FrameCount > 1)
            {
                byte[] bytes = msg[1].ToByteArray();
                r.Data = new ByteArrayBuffer(bytes.Length);
                Buffer.BlockCopy(bytes, 0, r.Data.Buffer, 0, bytes.Length);
                r.Data.Length = bytes.Length;
            }
            return r;
        }

        internal NetMQMessage ToMessage()
        {
            var msg = new NetMQMessage();
            msg.Append(Body.ToString(0), Encoding.UTF8);
            if (Data != null)
            {
                var bytes = new byte[Data.Length];
                Buffer.BlockCopy(Data.Buffer, 0, bytes, 0, Data.Length);
                msg.Append(bytes);
            }
            return msg;
        }
    }

    // Answers the requests sent to its topic, one at a time, with the handler that was set.
    public class Server : IDisposable
    {
        internal const string Ping = "__ping__";

        private Func<JsonRequest, CancellationToken, Task<JsonResponse>> m_handler = null;
        private readonly Worker m_worker = new Worker();

        private string Name { get; }
        private string Topic { get; }

        public Server(string name, string topic, int threads = 1, int buffer_size = 65536)
        {
            Name = name;
            Topic = topic;
        }

        public void SetOnDataReceivedAsync(Func<JsonRequest, CancellationToken, Task<JsonResponse>> handler)
        {
            m_handler = handler;
        }

        public void SetOnDataReceived(Func<JsonRequest, JsonResponse> handler)
        {
            m_handler = (request, ct) => Task.FromResult(handler(request));
        }

        public void Start()
        {
            Stop();
            var socket = OS.Topic.Bind(new ResponseSocket(), Topic);
            m_worker.Start(Name, token => Serve(socket, token));
        }

        private void Serve(ResponseSocket socket, CancellationToken token)
        {
            try
            {
                while (!token.IsCancellationRequested)
                {
                    NetMQMessage msg = null;
                    if (!socket.TryReceiveMultipartMessage(TimeSpan.FromMilliseconds(100), ref msg)) continue;
                    JsonResponse response;
                    try
                    {
                        var request = new JsonRequest(new Json(JToken.Parse(msg[0].ConvertToString(Encoding.UTF8))));
                        if (request.Type == Ping) response = new JsonResponse(Ping, "OK");
                        else if (m_handler == null) response = new JsonResponse(request.Type, "ERROR: no handler");
                        else response = m_handler(request, token).GetAwaiter().GetResult();
                    }
                    catch (Exception e)
                    {
                        response = new JsonResponse("", "ERROR: " + e.Message);
                    }
                    socket.SendMultipartMessage(response.ToMessage());
                }
            }
            finally
            {
                OS.Topic.Close(socket);
            }
        }

        public void Stop()
        {
            m_worker.Stop();
        }

        public void Dispose()
        {
            Stop();
        }
    }

    // Sends requests to the server of a topic and waits for the reply.
    public class Client : IDisposable
    {
        private readonly object m_lock = new object();
        private RequestSocket m_socket = null;

        private string Name { get; }
        private string Topic { get; }
        public bool IsConnected { get; private set; } = false;

        public Client(string name, string topic)
        {
            Name = name;
            Topic = topic;
        }

        // True when the server answered within the time.
        public async Task<bool> ConnectAsync(int timeout_ms)
        {
            try
            {
                await SendAsync(new JsonRequest(Server.Ping), timeout_ms).ConfigureAwait(false);
            }
            catch (Exception)
            {
            }
            return IsConnected;
        }

        public Task<JsonResponse> SendAsync(JsonRequest request, int timeout_ms)
        {
            return Task.Run(() =>
            {
                lock (m_lock)
                {
                    if (m_socket == null)
                    {
                        m_socket = new RequestSocket();
                        m_socket.Connect(OS.Topic.ToEndpoint(Topic));
                    }
                    var msg = new NetMQMessage();
                    msg.Append(request.ToString(), Encoding.UTF8);
                    NetMQMessage reply = null;
                    if (!m_socket.TrySendMultipartMessage(TimeSpan.FromMilliseconds(timeout_ms), msg)
                        || !m_socket.TryReceiveMultipartMessage(TimeSpan.FromMilliseconds(timeout_ms), ref reply))
                    {
                        // A request socket that got no reply cannot send again: start over.
                        CloseSocket();
                        throw new TimeoutException(Name + ": no reply from " + Topic + " to " + request.Type + " within " + timeout_ms + " ms");
                    }
                    IsConnected = true;
                    return JsonResponse.FromMessage(reply);
                }
            });
        }

        private void CloseSocket()
        {
            OS.Topic.Close(m_socket);
            m_socket = null;
            IsConnected = false;
        }

        public void Disconnect()
        {
            lock (m_lock) CloseSocket();
        }

        public void Dispose()
        {
            Disconnect();
        }
    }

    // Publishes the value that its action returns, `rate` times a second, on its topic.
    public class Publisher_<T> : IDisposable
    {
        private Func<CancellationToken, Task<T>> m_action = null;
        private readonly Worker m_worker = new Worker();

        private string Name { get; }
        private string Topic { get; }
        private double Rate { get; }

        public Publisher_(string name, string topic, double rate, int queue_size = 10, int threads = 1)
        {
            Name = name;
            Topic = topic;
            Rate = rate;
        }

        public void SetPublishAction(Func<T> action)
        {
            m_action = ct => Task.FromResult(action());
        }

        public void SetPublishActionAsync(Func<CancellationToken, Task<T>> action)
        {
            m_action = action;
        }

        public void Start()
        {
            Stop();
            var socket = OS.Topic.Bind(new PublisherSocket(), Topic);
            m_worker.Start(Name, token => Publish(socket, token));
        }

        private void Publish(PublisherSocket socket, CancellationToken token)
        {
            int period = (int)(1000.0 / (Rate > 0 ? Rate : 1));
            try
            {
                while (!token.IsCancellationRequested)
                {
                    var next = DateTime.Now.AddMilliseconds(period);
                    try
                    {
                        T value = m_action == null ? default(T) : m_action(token).GetAwaiter().GetResult();
                        socket.SendFrame(Serialize(value));
                    }
                    catch (Exception e)
                    {
                        Logger.Error(Name + ": " + e.Message);
                    }
                    int wait = (int)(next - DateTime.Now).TotalMilliseconds;
                    if (wait > 0) token.WaitHandle.WaitOne(wait);
                }
            }
            finally
            {
                OS.Topic.Close(socket);
            }
        }

        private static string Serialize(T value)
        {
            if (value == null) return "null";
            if (value is Json j) return j.ToString(0);
            return JsonUtils.ToJson(value, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).ToString(0);
        }

        public void Stop()
        {
            m_worker.Stop();
        }

        public void Dispose()
        {
            Stop();
        }
    }

    // Receives what is published on a topic. Connected when data comes, disconnected when none has come
    // for DisconnectTimeout.
    public abstract class Subscriber : IDisposable
    {
        private readonly Worker m_worker = new Worker();

        private string Name { get; }
        private string Topic { get; }
        private bool IsConnected { get; set; } = false;
        private static readonly TimeSpan DisconnectTimeout = TimeSpan.FromSeconds(3);

        public event EventHandler ConnectedEvent;
        public event EventHandler DisconnectedEvent;

        protected Subscriber(string name, string topic)
        {
            Name = name;
            Topic = topic;
        }

        protected abstract void OnData(string text);

        public void Start()
        {
            Stop();
            m_worker.Start(Name, Receive);
        }

        private void Receive(CancellationToken token)
        {
            var socket = new SubscriberSocket();
            try
            {
                socket.Connect(OS.Topic.ToEndpoint(Topic));
                socket.SubscribeToAnyTopic();
                var last = DateTime.Now;
                while (!token.IsCancellationRequested)
                {
                    if (socket.TryReceiveFrameString(TimeSpan.FromMilliseconds(100), out string text))
                    {
                        last = DateTime.Now;
                        if (!IsConnected)
                        {
                            IsConnected = true;
                            ConnectedEvent?.Invoke(this, EventArgs.Empty);
                        }
                        try
                        {
                            OnData(text);
                        }
                        catch (Exception e)
                        {
                            Logger.Error(Name + ": " + e.Message);
                        }
                    }
                    else if (IsConnected && DateTime.Now - last > DisconnectTimeout)
                    {
                        IsConnected = false;
                        DisconnectedEvent?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
            finally
            {
                OS.Topic.Close(socket);
            }
        }

        public void Stop()
        {
            m_worker.Stop();
            IsConnected = false;
        }

        public void Dispose()
        {
            Stop();
        }
    }

    public class Subscriber_<T> : Subscriber
    {
        private Action<T> m_onData = null;

        public Subscriber_(string name, string topic) : base(name, topic)
        {
        }

        public void SetOnDataReceived(Action<T> action)
        {
            m_onData = action;
        }

        protected override void OnData(string text)
        {
            var json = new Json(JToken.Parse(text));
            object value = typeof(T) == typeof(Json) ? json : json.IsNull ? null : (object)JsonUtils.Read<T>(json);
            m_onData?.Invoke((T)value);
        }
    }
}

namespace LotusAPI
{
    // A byte buffer and the count of its bytes in use.
    public class ByteArrayBuffer
    {
        public byte[] Buffer;
        public int Length;

        public ByteArrayBuffer(int capacity)
        {
            Buffer = new byte[capacity];
            Length = 0;
        }
    }
}
