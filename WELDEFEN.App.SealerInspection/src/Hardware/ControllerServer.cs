/*
 * Receives framed text commands from a controller and sends replies, over either a TCP connection
 * (this side listens, one client at a time) or a serial port. Settings live in Registry under
 * "Setting"; most setters ask for permission and then call Start, which calls Stop first and
 * launches one background reader thread for the chosen link. That thread takes bytes between STX
 * and ETX, looks up the first matching CommandInfo, and raises OnCommandReceived. A keep-alive
 * stopwatch is restarted on each complete frame and drives the disconnect and reconnect events.
 * Serial frames carry two hex checksum digits, which Send builds the same way. The thread and
 * callers share state through the ThreadSafeFlag fields and that stopwatch.
 */
using LotusAPI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace WELDEFEN.App.SealerInspection.Hardware
{
    /// <summary>
    /// One entry of the command map, written to and read from JSON by the Commands setter, SaveMap
    /// and LoadMap. Incoming messages are matched against Command; Name and Text are carried for
    /// display.
    /// </summary>
    [JsonSerializable]
    public class CommandInfo
    {
        public enum FunctionType
        { DI = 0, DO = 1, AI = 2, AO = 3 };
        public FunctionType Function { get; set; }
        /// <summary>
        /// Produces e.g. "[DI]Name(Command): Text" for lists and logs.
        /// </summary>
        public override string ToString()
            => $"[{Function}]{Name}({Command}): {Text}";
        public string Command { get; set; } = "None";
        public string Text { get; set; } = "None";
        public string Name { get; set; } = "None";
    }

    public class ControllerServer
    {
        public delegate void ClientConnectedHandler(string ip);
        public delegate void ClientDisconnectedHandler();
        public delegate void CommandReceivedHandler(CommandInfo cmd, string msg);
        public delegate void ServerStartedHandler();
        public event CommandReceivedHandler OnCommandReceived;
        public event ServerStartedHandler OnServerStarted;
        public event ClientConnectedHandler OnClientConnected;
        public event ClientDisconnectedHandler OnClientDisconnected;

        /// <summary>
        /// Lets other code raise the same events that the reader threads raise.
        /// </summary>
        public void FireCommandReceivedEvent(CommandInfo cmd, string msg) => OnCommandReceived?.Invoke(cmd, msg);

        public void FireServerStartedEvent() => OnServerStarted?.Invoke();

        public void FireClientConnected(string ip) => OnClientConnected?.Invoke(ip);

        public void FireClientDisconnected() => OnClientDisconnected?.Invoke();

        /// <summary>
        /// Both links frame a message between these two bytes; a byte before STX is discarded.
        /// </summary>
        private const byte STX = 0x02;
        private const byte ETX = 0x03;

        [System.ComponentModel.Category("Test"),
         System.ComponentModel.DisplayNameAttribute("Send command"),
         System.ComponentModel.Description("")]
        public string SendCommand
        {
            // Always reads empty so the property grid shows a blank field; typing a value in the
            // grid sends it through Send.
            get => "";
            set => Send(value);
        }
        public enum LinkType { Ethernet, RS232 }
        /// <summary>
        /// Read once from Registry in the constructor; IP, Port, PortName and BaudRate check this
        /// field to decide whether they apply.
        /// </summary>
        LinkType m_interface = LinkType.RS232;
        [System.ComponentModel.Category("Controller"),
         System.ComponentModel.DisplayNameAttribute("Link type"),
         System.ComponentModel.Description("")]
        public LinkType Interface
        {
            set
            {
                // If permission is refused nothing changes, not even the stored value.
                if (DialogUtils.AskForPermission())
                {
                    m_interface = value;
                    // Stored as the enum name because the constructor reads it back with
                    // Enum.Parse.
                    Registry.SetValue("Setting", "LinkType", m_interface.ToString());
                    // Start stops the running link before it opens the new one.
                    Start();
                }
            }
            get => m_interface;
        }

        /// <summary>
        /// Seconds without a complete frame before the link counts as lost; the constructor
        /// replaces this initial 120 with the Registry value, default 90.
        /// </summary>
        ThreadSafeFlag m_keepAliveTimeout = new ThreadSafeFlag(120);
        [System.ComponentModel.Category("Controller"),
         System.ComponentModel.DisplayNameAttribute("KeepAliveTimeout"),
         System.ComponentModel.Description("")]
        public int KeepAliveTimeout
        {
            set
            {
                if (DialogUtils.AskForPermission())
                {
                    // Takes effect at once because the reader loop reads the flag on each pass;
                    // the Registry copy is only read again by the constructor.
                    m_keepAliveTimeout.Set(value);
                    Registry.SetValue("Setting", "KeepAliveTimeout", (int)m_keepAliveTimeout);
                }
            }
            get => (int)m_keepAliveTimeout;
        }

        /// <summary>
        /// Seconds the TCP server waits for a client before it resets the network adapter; the
        /// constructor replaces the initial 20 with the Registry value, default 30.
        /// </summary>
        ThreadSafeFlag m_connectionWaitTimeout = new ThreadSafeFlag(20);
        [System.ComponentModel.Category("Controller"),
         System.ComponentModel.DisplayNameAttribute("ConnectionWaitTimeout"),
         System.ComponentModel.Description("")]
        public int ConnectionWaitTimeout
        {
            set
            {
                if (DialogUtils.AskForPermission())
                {
                    m_connectionWaitTimeout.Set(value);
                    Registry.SetValue("Setting", "ConnectionWaitTimeout", (int)m_connectionWaitTimeout);
                }
            }
            get => (int)m_connectionWaitTimeout;
        }

        [System.ComponentModel.Category("Network settings"),
        System.ComponentModel.DisplayNameAttribute("Adapter name"),
        System.ComponentModel.Description("")]
        public string AdapterName
        {
            // Read from Registry on every use, so a new name is used at the next adapter reset
            // without a restart.
            get => Registry.GetStringValue("Setting", nameof(AdapterName), "CONTROLLER");
            set
            {
                // The setter is ignored while the serial link is selected, and it never restarts
                // the server.
                if (Interface == LinkType.Ethernet &&
                    DialogUtils.AskForPermission())
                {
                    Registry.SetValue("Setting", nameof(AdapterName), value);

                }
            }
        }

        [System.ComponentModel.Category("Network settings"),
         System.ComponentModel.DisplayNameAttribute("Server IP"),
         System.ComponentModel.Description("")]
        public string IP
        {
            // Shows blank in serial mode; the value is read from Registry on every access,
            // including each time the listener is rebuilt.
            get =>
                Interface == LinkType.RS232 ? "" :
                Registry.GetStringValue("Setting", "ServerIP", "192.168.1.1");
            set
            {
                if (Interface == LinkType.Ethernet &&
                    DialogUtils.AskForPermission())
                {
                    Registry.SetValue("Setting", "ServerIP", value);
                    Start();
                }
            }
        }

        [System.ComponentModel.Category("Network settings"),
         System.ComponentModel.DisplayNameAttribute("Server Port"),
         System.ComponentModel.Description("")]
        public int Port
        {
            // Reads 0 in serial mode so the grid hides the unused setting.
            get =>
                Interface == LinkType.RS232 ? 0 :
                Registry.GetIntValue("Setting", "ServerPort", 5001);
            set
            {
                if (Interface == LinkType.Ethernet &&
                    DialogUtils.AskForPermission())
                {
                    Registry.SetValue("Setting", "ServerPort", value);
                    Start();
                }
            }
        }

        [System.ComponentModel.Category("Serial settings"),
        System.ComponentModel.DisplayNameAttribute("Port name"),
        System.ComponentModel.Description("")]
        public string PortName
        {
            // Reads blank in Ethernet mode; the serial link reads it once when it opens the port.
            get =>
                Interface == LinkType.Ethernet ? "" :
                Registry.GetStringValue("Setting", nameof(PortName), "COM1");
            set
            {
                if (Interface == LinkType.RS232 &&
                    DialogUtils.AskForPermission())
                {
                    Registry.SetValue("Setting", nameof(PortName), value);
                    Start();
                }
            }
        }

        [System.ComponentModel.Category("Serial settings"),
        System.ComponentModel.DisplayNameAttribute("Baud rate"),
        System.ComponentModel.Description("")]
        public int BaudRate
        {
            // Reads 0 in Ethernet mode, mirroring PortName.
            get =>
                Interface == LinkType.Ethernet ? 0 :
                Registry.GetIntValue("Setting", nameof(BaudRate), 19200);
            set
            {
                if (Interface == LinkType.RS232 &&
                    DialogUtils.AskForPermission())
                {
                    Registry.SetValue("Setting", nameof(BaudRate), value);
                    Start();
                }
            }
        }

        /// <summary>
        /// Writes only to Registry. IP, Port, PortName, BaudRate and AdapterName read Registry on
        /// each access and show the new values at once. Interface and both timeouts keep the values
        /// held in their fields until a new instance reads Registry in its constructor.
        /// </summary>
        public void SetDefault()
        {
            Registry.SetValue("Setting", nameof(AdapterName), "CONTROLLER");
            Registry.SetValue("Setting", nameof(BaudRate), 19200);
            Registry.SetValue("Setting", "KeepAliveTimeout", 90);
            Registry.SetValue("Setting", "ConnectionWaitTimeout", 30);
            Registry.SetValue("Setting", "LinkType", LinkType.Ethernet.ToString());
            Registry.SetValue("Setting", nameof(PortName), "COM1");
            Registry.SetValue("Setting", "ServerIP", "192.168.5.41");
            Registry.SetValue("Setting", "ServerPort", 5001);
        }

        /// <summary>
        /// True from thread launch until the reader thread exits; Stop waits on it.
        /// </summary>
        ThreadSafeFlag started = new ThreadSafeFlag(false);
        /// <summary>
        /// Set by Stop and cleared by each StartEthernet or StartRS232 call; the reader loops check
        /// it to end.
        /// </summary>
        ThreadSafeFlag shouldstop = new ThreadSafeFlag(false);
        /// <summary>
        /// True only while an Ethernet frame is being written in Send.
        /// </summary>
        ThreadSafeFlag sending = new ThreadSafeFlag(false);
        /// <summary>
        /// When false, both reader loops restart the keep-alive stopwatch on every pass, so the
        /// keep-alive timeout never fires; the Ethernet loop also skips its socket checks.
        /// </summary>
        ThreadSafeFlag pollConnectionStatus = new ThreadSafeFlag(true);
        /// <summary>
        /// Time base for the socket check every 500 ms, compared with nextPollTime.
        /// </summary>
        Stopwatch pollSw = new Stopwatch();

        /// <summary>
        /// Only one client is held; the listener is stopped once it accepts that client and is
        /// rebuilt for the next one.
        /// </summary>
        System.Net.Sockets.TcpListener m_listener;
        System.Net.Sockets.TcpClient m_client;
        System.IO.Ports.SerialPort m_sp;

        [System.ComponentModel.Category("Protocol"),
         System.ComponentModel.DisplayNameAttribute("Commands"),
         System.ComponentModel.Description(""),
         System.ComponentModel.EditorAttribute(typeof(System.ComponentModel.Design.CollectionEditor),
                                              typeof(System.Drawing.Design.UITypeEditor))]
        public List<CommandInfo> Commands
        {
            // The new list replaces the map only if permission is granted, and it is saved to the
            // controller setting file right away; a write error is shown in a dialog and the new
            // list stays in memory.
            set
            {
                if (DialogUtils.AskForPermission())
                {
                    try
                    {
                        m_cmds = value;
                        LotusAPI.Json.WriteToFile(Global.GetControllerSettingPath(),
                                             JsonUtils.ToJson(m_cmds, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public));
                    }
                    catch (Exception e)
                    {
                        DialogUtils.ShowErrMsg(e.Message);
                    }
                }
            }
            get => m_cmds;
        }
        /// <summary>
        /// Public backing field of Commands; LoadMap replaces it and FindCommand searches it
        /// through Commands.
        /// </summary>
        public List<CommandInfo> m_cmds = new List<CommandInfo>();

        public void SaveMap()
        {
            try
            {
                LotusAPI.Logger.Debug($"Saving controller signal maps...");
                // Writes the same JSON as the Commands setter, without asking for permission.
                LotusAPI.Json.WriteToFile(Global.GetControllerSettingPath(),
                                     JsonUtils.ToJson(m_cmds, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public));
            }
            catch (Exception e)
            {
                DialogUtils.ShowErrMsg(e.Message);
            }
        }

        public void LoadMap()
        {
            try
            {
                // A file that yields null gives an empty map; if reading throws, the error is
                // logged and the previous map is kept.
                m_cmds = JsonUtils.Read<List<CommandInfo>>(
                            LotusAPI.Json.ReadFromFile(Global.GetControllerSettingPath()),
                            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public) ??
                            new List<CommandInfo>();
            }
            catch (Exception e)
            {
                LotusAPI.Logger.Error(e.Message);
            }
        }

        /// <summary>
        /// Used two ways by the Ethernet thread: before a client connects it times the connection
        /// wait, and after that it times the keep-alive. The serial thread uses it only for the
        /// keep-alive.
        /// </summary>
        Stopwatch _sw_keepalive = new Stopwatch();
        /// <summary>
        /// Milliseconds on pollSw at which the next socket check is due; it grows by 500 after each
        /// check.
        /// </summary>
        double nextPollTime = 0;
        System.Threading.Thread pollthread;
        public ControllerServer()
        {
            // Enum.Parse throws on a stored name that is not a LinkType, and then construction
            // fails.
            m_interface = (LinkType)Enum.Parse(typeof(LinkType),
                                    Registry.GetStringValue("Setting",
                                                        "LinkType",
                                                        LinkType.RS232.ToString()));
            m_keepAliveTimeout.Set(Registry.GetIntValue("Setting",
                                                        "KeepAliveTimeout",
                                                        90));
            m_connectionWaitTimeout.Set(Registry.GetIntValue("Setting",
                                                        "ConnectionWaitTimeout",
                                                        30));
        }
        /// <summary>
        /// Stop returns at once when no reader thread is running.
        /// </summary>
        ~ControllerServer() => Stop();

        private CommandInfo FindCommand(string msg)
        {
            try
            {
                // Returns the first entry whose Command occurs anywhere in the message, so list
                // order decides between overlapping entries: for "START01", an entry "START"
                // placed before "START0" wins. No match gives null, which subscribers of
                // OnCommandReceived receive with the raw text.
                return Commands.Find(x => msg.Contains(x.Command));
            }
            catch (Exception)
            {
            }
            return null;
        }
        /// <summary>
        /// Lets callers suspend the keep-alive and socket checks; each StartEthernet or StartRS232
        /// call turns them back on.
        /// </summary>
        public void SetPollConnectionStatus(bool enable)
        {
            pollConnectionStatus.Set(enable);
        }

        bool IsConnected(TcpClient client)
        {
            try
            {
                // Poll waits 1 microsecond. A readable socket with no bytes available means the
                // peer closed the connection, so that case counts as disconnected.
                if (client.Client.Poll(1, SelectMode.SelectRead) && client.Client.Available == 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
            }
            // Any exception, such as a disposed socket, also counts as disconnected.
            return false;
        }

        public void Start()
        {
            // Stopping first keeps only one reader thread and frees the listener or serial port
            // before the new link opens it.
            Stop();
            switch (Interface)
            {
                case LinkType.Ethernet:
                    // MainForm may be null, e.g. before the main form exists, so the label update
                    // is skipped then.
                    Global.MainForm?.SetCurrentControllerType("ETH");
                    StartEthernet();
                    break;
                case LinkType.RS232:
                    Global.MainForm?.SetCurrentControllerType("RS232");
                    StartRS232();
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Returns once the thread is launched; connecting, reading and reconnecting all happen on
        /// that thread until Stop sets shouldstop.
        /// </summary>
        public void StartEthernet()
        {
            try
            {
                shouldstop.Set(false);
                pollConnectionStatus.Set(true);
                pollSw.Start();
                // Each outer pass listens for one client, reads it until it is lost or timed out,
                // then sleeps 5 s and listens again.
                pollthread = new Thread(() =>
                {
                    _sw_keepalive.Start();
                    while (true)
                    {
                        try
                        {
                            // Releases the port taken by the last listener before a new one is
                            // bound to it.
                            m_listener?.Stop();
                            if (shouldstop)
                                break;
                            LotusAPI.Logger.Info($"Starting tcp server {IP}:{Port}");

                            // A bad IP makes IPAddress.Parse throw, and binding fails for an
                            // address this machine does not have; both are logged by the outer
                            // catch and retried after 5 s.
                            m_listener = new TcpListener(IPAddress.Parse(IP), Port);
                            m_listener.Start();
                            _sw_keepalive.Restart();
                            LotusAPI.Logger.Info("Waiting for connection...");
                            OnServerStarted?.Invoke();
                            while (!shouldstop)
                            {
                                // Checks for a waiting client without blocking, so shouldstop is
                                // seen at least every 500 ms while waiting.
                                if (!m_listener.Pending())
                                {
                                    Thread.Sleep(500);
                                    // With the default 30 s, no client for 30 s disables the
                                    // adapter, waits 2 s, enables it, waits 5 s, then restarts the
                                    // count.
                                    if (_sw_keepalive.ElapsedMilliseconds >
                                        (int)m_connectionWaitTimeout * 1000)
                                    {
                                        LotusAPI.Logger.Error($"No incoming connection in the past {m_connectionWaitTimeout}s => Reset network adapter ({AdapterName}).");
                                        NetUtils.DisableAdapter(AdapterName);
                                        Thread.Sleep(2000);
                                        NetUtils.EnableAdapter(AdapterName);
                                        Thread.Sleep(5000);
                                        _sw_keepalive.Restart();
                                    }

                                    continue;
                                }
                                // Does not block here because Pending reported a waiting client.
                                m_client = m_listener.AcceptTcpClient();
                                // One client at a time: others are refused until the server listens again.
                                m_listener.Stop();
                                _sw_keepalive.Restart();
                                break;
                            }
                            // A stop request that arrives while waiting closes whatever client the
                            // field still holds before the thread ends.
                            if (shouldstop)
                            {
                                if (m_client != null)
                                {
                                    try
                                    {
                                        m_client.Client.Shutdown(SocketShutdown.Both);
                                        m_client.Close();

                                    }
                                    catch (Exception e)
                                    {
                                        LotusAPI.Logger.Error(e.Message);
                                    }
                                }
                                break;
                            }

                            // The stream is disposed when this connection's read loop ends.
                            using (NetworkStream ns = m_client.GetStream())
                            {
                                LotusAPI.Logger.Info($"Controller connected @{m_client.Client.RemoteEndPoint}");
                                OnClientConnected?.Invoke(m_client.Client.RemoteEndPoint.ToString());
                                // Bytes are read one at a time, so only rx[0] is used.
                                byte[] rx = new byte[16];
                                // Text of the frame being built; it and state persist across
                                // passes, so a frame split over several TCP reads is still joined.
                                string cache = "";
                                // 0 means searching for STX, 1 means collecting bytes up to ETX.
                                int state = 0;
                                while (true)
                                {
                                    try
                                    {
                                        System.Threading.Thread.Sleep(1);
                                        if (shouldstop)
                                            break;

                                        if (!pollConnectionStatus)
                                            _sw_keepalive.Restart();
                                        // With a timeout of 90, a client that sends no complete
                                        // frame for 90000 ms is closed, and the outer loop listens
                                        // again after 5 s.
                                        if (_sw_keepalive.ElapsedMilliseconds >
                                            1000 * (int)m_keepAliveTimeout)
                                        {
                                            _sw_keepalive.Restart();
                                            LotusAPI.Logger.Error($"No data received in the past {(int)m_keepAliveTimeout}s, please check the connection!");
                                            OnClientDisconnected?.Invoke();
                                            m_client.Client.Shutdown(SocketShutdown.Both);
                                            m_client.Close();
                                            break;
                                        }
                                        // If polling was off for a while, nextPollTime lags pollSw
                                        // and checks run on every pass until it catches up in 500
                                        // ms steps.
                                        if (pollConnectionStatus &&
                                            pollSw.ElapsedMilliseconds > nextPollTime)
                                        {
                                            nextPollTime += (double)500;
                                            if (!IsConnected(m_client))
                                                throw new Exception("Controller connection lost!");
                                        }
                                        if (state == 0)
                                        {
                                            while (ns.DataAvailable)
                                            {
                                                ns.Read(rx, 0, 1);
                                                // A new STX clears the cache, so bytes from an
                                                // unfinished frame are dropped.
                                                if (rx[0] == STX)
                                                {
                                                    cache = "";
                                                    state = 1;
                                                    break;
                                                }
                                                if (shouldstop)
                                                    break;
                                            }
                                        }
                                        if (state == 1)
                                        {
                                            while (ns.DataAvailable)
                                            {
                                                ns.Read(rx, 0, 1);
                                                if (rx[0] != ETX)
                                                {
                                                    // Each byte is cast to a char, so the message has
                                                    // one char per byte.
                                                    cache += ((char)rx[0]).ToString();
                                                }
                                                else
                                                {
                                                    state = 0;
                                                    // Only a complete frame counts as activity for the
                                                    // keep-alive.
                                                    _sw_keepalive.Restart();
                                                    OnCommandReceived?.Invoke(FindCommand(cache), cache);
                                                    break;
                                                }
                                                if (shouldstop)
                                                    break;
                                            }
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        LotusAPI.Logger.Error(e.Message);
                                        // Errors on a connection that is still open are logged and
                                        // reading goes on; a closed connection raises the
                                        // disconnect event and goes back to listening.
                                        if (!IsConnected(m_client))
                                        {
                                            OnClientDisconnected?.Invoke();
                                            break;//break while(true)
                                        }
                                    }
                                }//while (true)
                            }//using (NetworkStream ns = m_client.GetStream())
                            // Without a stop request, the code falls through to the 5 s pause
                            // before listening again; the pause also follows errors caught below.
                            if (shouldstop)
                                break;
                        }
                        catch (Exception e)
                        {
                            LotusAPI.Logger.Error($"{e.Message}\n{e.StackTrace}");
                        }
                        System.Threading.Thread.Sleep(5000);
                    }//while (true)
                    // Clearing the flag releases the wait in Stop.
                    started.Set(false);
                });
                pollthread.Start();
                started.Set(true);
            }
            catch (Exception e)
            {
                LotusAPI.Logger.Error(e.Message);
            }
        }

        private byte HexToNum(byte c)
        {
            // Expects a hex digit character, either case: 'f' gives 15, 'B' gives 11, '7' gives 7.
            if (c >= 'a')
                return (byte)(c - 'a' + 10);
            else if (c >= 'A')
                return (byte)(c - 'A' + 10);
            return (byte)(c - '0');
        }

        /// <summary>
        /// Restarts the keep-alive stopwatch shared by whichever link thread is running, pushing
        /// back its timeout.
        /// </summary>
        public void ResetAliveTimer()
        {
            _sw_keepalive.Restart();
        }
        public void StartRS232()
        {
            // Captured by the reader thread. It records that a disconnect was reported, so that
            // the next valid frame reports the link as connected again.
            bool disconnected = false;
            try
            {
                shouldstop.Set(false);
                pollConnectionStatus.Set(true);

                // The port object is reused; Stop closes it first, since SerialPort does not
                // accept a new name or baud rate while open.
                if (m_sp == null) m_sp = new SerialPort();
                m_sp.PortName = PortName;
                m_sp.BaudRate = BaudRate;
                // Open throws when the port is missing or in use; the catch at the end logs it,
                // and no thread is started, so started stays false.
                m_sp.Open();
                LotusAPI.Logger.Info($"Starting Serial port {PortName}@{BaudRate}");
                if (!m_sp.IsOpen)
                {
                    OnClientDisconnected?.Invoke();
                    LotusAPI.Logger.Error($"Failed to open {PortName}");
                    return;
                }
                OnClientConnected(string.Format("{0}@{1}", PortName, BaudRate));

                pollSw.Start();
                _sw_keepalive.Start();

                // Unlike the Ethernet link, the port stays open for the life of the thread; a
                // keep-alive timeout only reports a disconnect and reading goes on.
                pollthread = new Thread(() =>
                {
                    // Holds one whole frame: STX at 0, an id byte at 1, the payload, two checksum
                    // digits and ETX. The largest frame, with ETX at index 31, carries 27 payload
                    // bytes.
                    byte[] rx = new byte[32];
                    // Index of the next byte to store; it starts at 1 because the STX sits at
                    // rx[0].
                    int i = 0;
                    int state = 0;//0: search STX, 1: receive data
                    // Limits the missing-ETX warning to once per frame.
                    bool noetx = false;
                    while (true)
                    {
                        try
                        {
                            System.Threading.Thread.Sleep(1);
                            if (shouldstop)
                                break;

                            if (!pollConnectionStatus)
                                _sw_keepalive.Restart();
                            // Fires once per timeout period while no frame arrives; restarting the
                            // stopwatch spaces the repeated disconnect events by that period.
                            if (_sw_keepalive.ElapsedMilliseconds >
                                (int)m_keepAliveTimeout * 1000)
                            {
                                LotusAPI.Logger.Error($"No data received in the past {(int)m_keepAliveTimeout}s, please check the connection!");
                                OnClientDisconnected?.Invoke();
                                disconnected = true;
                                _sw_keepalive.Restart();
                                continue;
                            }
                            if (state == 0)
                            {
                                while (m_sp.BytesToRead > 0)
                                {
                                    m_sp.Read(rx, 0, 1);
                                    if (rx[0] == STX)
                                    {
                                        i = 1;
                                        state = 1;
                                        noetx = false;
                                        break;
                                    }
                                    if (shouldstop) goto END;
                                }
                            }
                            if (state == 1)
                            {
                                while (m_sp.BytesToRead > 0)
                                {
                                    m_sp.Read(rx, i, 1);
                                    // An STX inside a frame restarts it: i becomes 0, the
                                    // increment below makes it 1, and the new STX stays at rx[0]
                                    // as in a fresh frame.
                                    if (rx[i] == STX)
                                    {
                                        i = 0;
                                        if (!noetx)
                                        {
                                            noetx = true;
                                            LotusAPI.Logger.Warn("No ETX!!!");
                                        }
                                    }
                                    else if (rx[i] == ETX)
                                    {
                                        state = 0;
                                        // The two hex digits before ETX, high nibble first: '3'
                                        // and 'C' give 0x3C.
                                        byte chksum = (byte)(HexToNum(rx[i - 2]) << 4 | HexToNum(rx[i - 1]));
                                        // Covers rx[0] up to rx[i-3], i.e. STX, id and payload,
                                        // the same bytes Send checks. A frame too short to hold
                                        // these fields makes an index or count negative and
                                        // throws, and the catch below logs it.
                                        byte chksum_expected = LotusAPI.ChecksumUtils.BSDChecksum8(rx, 0, i - 2);
                                        if (chksum != chksum_expected)
                                        {
                                            throw new Exception($"Corrupted message detected.\n" +
                                                $"(Checksum missmatched, expected 0x{chksum_expected:X2}, but received 0x{chksum:X2})");
                                        }
                                        // Payload starts after STX and the id byte: with ETX at i
                                        // = 6 it is rx[2] and rx[3].
                                        string cmd = Encoding.ASCII.GetString(rx, 2, i - 4);
                                        if (disconnected)
                                        {
                                            disconnected = false;
                                            OnClientConnected(string.Format("{0}@{1}", PortName, BaudRate));
                                        }
                                        _sw_keepalive.Restart();
                                        // The keep-alive is restarted only after the checksum
                                        // matches, so corrupted frames do not count as activity.
                                        OnCommandReceived?.Invoke(FindCommand(cmd), cmd);
                                        break;
                                    }
                                    i++;

                                    // 32 bytes without ETX ends the frame; the catch dumps what
                                    // was collected, and the next STX starts again at i = 1.
                                    if (i >= rx.Length)
                                    {
                                        state = 0;
                                        throw new Exception($"Corrupted message detected. (Buffer overflown, No ETX)");
                                    }
                                    if (shouldstop) goto END;
                                }
                            }

                        }
                        catch (Exception e)
                        {
                            LotusAPI.Logger.Error(e.Message);
                            // Keeps the dump inside the buffer after the overflow case.
                            i = Math.Min(i, rx.Length);
                            try
                            {
                                // Dumps the bytes after STX; if this throws, e.g. because a count
                                // is negative, the error is ignored.
                                LotusAPI.Logger.Debug($"Message dump:{Encoding.ASCII.GetString(rx, 1, i - 1)}");
                                LotusAPI.Logger.Debug($"Hex dump:\n{StringUtils.HexDump(rx, 16)}");
                            }
                            catch (Exception) { }
                        }
                    }
                // Reached only through a stop request, by break or goto.
                END:
                    started.Set(false);
                });
                pollthread.Start();
                started.Set(true);
            }
            catch (Exception e)
            {
                LotusAPI.Logger.Error(e.Message);
            }
        }

        public void Stop()
        {
            // Nothing to stop when no reader thread was launched or it has already ended.
            if (!started) return;

            LotusAPI.Logger.Debug($"Terminating controller server...");
            shouldstop.Set(true);
            // For Ethernet, the reader thread checks shouldstop only between sleeps and while no
            // client is connected. During an adapter reset this wait can last up to 7 s.
            // A thread that was aborted (e.g. at domain unload) never clears started.
            while (started && pollthread.IsAlive)
                Thread.Sleep(50);
            // Both links are closed: after a link type change Interface names the new one, not the
            // running one. Close also shuts down a client whose stream is already disposed.
            m_client?.Close();
            m_listener?.Server?.Close();
            m_listener?.Stop();
            m_sp?.Close();
            LotusAPI.Logger.Debug($"controller server terminated!");
            pollthread.Join();
        }
        /// <summary>
        /// Turns a value from 0 to 15 into an upper-case hex digit: 12 gives 'C', 3 gives '3'.
        /// </summary>
        private byte HexChar(int value)
        {
            if (value >= 10)
                return (byte)(value - 10 + 'A');
            return (byte)(value + '0');
        }

        /// <summary>
        /// Sends on the link currently selected by Interface; any error, such as there being no
        /// client or an unopened port, is logged and not thrown.
        /// </summary>
        public void Send(string msg)
        {
            try
            {
                // Characters outside ASCII are encoded as '?'.
                byte[] payload = System.Text.Encoding.ASCII.GetBytes(msg);
                if (Interface == LinkType.Ethernet)
                {
                    sending.Set(true);
                    // Ethernet frames are STX, payload, ETX, with no checksum.
                    byte[] data = new byte[payload.Length + 2];
                    data[0] = STX;
                    data[data.Length - 1] = ETX;
                    // The loop runs over msg.Length, which matches payload only while every
                    // character encodes to one ASCII byte. ASCII encoding guarantees that.
                    for (var i = 0; i < msg.Length; i++)
                        data[i + 1] = payload[i];
                    // Writes on the caller's thread, so it can overlap with the reader thread's
                    // use of the same client.
                    m_client.GetStream().Write(data, 0, data.Length);
                    sending.Set(false);
                }
                else if (Interface == LinkType.RS232)
                {
                    // Five extra bytes: STX, the id 'V', two checksum digits and ETX; "AB" becomes
                    // a 7-byte frame.
                    byte[] data = new byte[payload.Length + 5];
                    data[0] = STX;
                    data[data.Length - 1] = ETX;
                    data[1] = (byte)'V';//unique id
                    for (var i = 0; i < payload.Length; i++)
                        data[i + 2] = payload[i];
                    // Covers STX, 'V' and the payload, the same bytes the serial reader checks.
                    byte chksum = ChecksumUtils.BSDChecksum8(data, 0, payload.Length + 2);
                    // High nibble first, then low, matching how the reader decodes them.
                    data[data.Length - 3] = HexChar((chksum >> 4) & 0x0F);
                    data[data.Length - 2] = HexChar(chksum & 0x0F);
                    m_sp.Write(data, 0, data.Length);
                }
            }
            catch (Exception e)
            {
                LotusAPI.Logger.Error(e.Message);
            }
        }
    }
}
