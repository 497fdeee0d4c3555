/*
 * Wraps a TCP socket that runs either as a listening server holding many accepted connections or
 * as a client with one outgoing connection, chosen by SocketMode before Start. Start launches a
 * working thread that loops on a ManualResetEvent: in server mode each pass begins one accept, in
 * client mode one receive, and the matching callback sets the event so the next pass can run.
 * Accepted server connections are kept in a locked list and read by receive callbacks that chain
 * themselves. Text travels as code page 1252 bytes framed by start and end markers, and each
 * complete frame is raised through OnReceiveText. All four events are posted through an
 * AsyncOperation captured at Start, so handlers run on the synchronization context of the thread
 * that called Start.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace Briraria.LockAdaptor.Controls
{
    /// <summary>
    /// Carries one decoded frame: the id given to the connection at accept time, the peer endpoint
    /// text and the frame body without markers. In client mode the id is 0 and the endpoint is
    /// null, because the client SocketData never has them set.
    /// </summary>
    public class ReceiveTextEventArgs : EventArgs
    {
        public int SocketId { get; set; }

        public string RemoteEndPoint { get; set; }

        public string Data { get; set; }

        public ReceiveTextEventArgs(int socketId, string remoteEndPoint, string data)
        {
            SocketId = socketId;
            RemoteEndPoint = remoteEndPoint;
            Data = data;
        }
    }

    public class AsynchronousSocket : Component, IDisposable
    {
        #region Constant, Event Handlers

        /// <summary>
        /// FormatData wraps every outgoing payload between these markers, and receivers cut frames
        /// by them. Both are six characters long, and frame extraction relies on that when it
        /// strips them by length.
        /// </summary>
        private const string DataPacketStartStr = "<BOF>\n";
        private const string DataPacketEndStr = "<EOF>\n";

        public event ConnectedEventHandler OnConnected;

        public event DisconnectedEventHandler OnDisconnected;

        public event ReceiveTextEventHandler OnReceiveText;

        public event ErrorEventHandler OnError;

        #endregion

        #region Private Fields

        /// <summary>
        /// Accepted connections in server mode. Adding, removing, clearing and SendAll all take
        /// _clientsLock, and the list positions are the indexes used by Send(int).
        /// </summary>
        private readonly List<SocketData> _clients;
        private readonly object _clientsLock = new object();
        private AsynchronousSocketMode _asyncSocketMode = AsynchronousSocketMode.Client;
        private string _ipAddress;
        private int _port;
        /// <summary>
        /// Loop flag for the working thread. Stop clears it and then sets _asyncOpDone, so a thread
        /// blocked in WaitOne wakes up and sees the change.
        /// </summary>
        private bool _continue;

        private Socket _socket;
        private string _remoteEndPoint;
        private Thread _workingThread;
        /// <summary>
        /// Makes repeated Start or Stop calls do nothing. It is set right after the thread starts,
        /// and cleared when Stop finishes or when the client fails to connect.
        /// </summary>
        private bool _workingThreadStarted;
        /// <summary>
        /// Paces the working thread. It is reset before each accept or receive begins, and the
        /// callback (or Stop) sets it to release the wait.
        /// </summary>
        private readonly ManualResetEvent _asyncOpDone;
        /// <summary>
        /// Created anew on each Start from the calling thread's context. Every event and error is
        /// posted through it, so RaiseError and both CloseSocket overloads need Start to have run
        /// first.
        /// </summary>
        private AsyncOperation _asyncOp;
        private readonly SendOrPostCallback _onConnectedDelegate;
        private readonly SendOrPostCallback _onDisconnectedDelegate;
        private readonly SendOrPostCallback _onReceiveTextDelegate;
        private readonly SendOrPostCallback _onErrorDelegate;

        #endregion

        #region Private Static Fields

        private static Socket _appSocket;

        #endregion


        /// <summary>
        /// Binds the four Post targets once, so every posted event reuses the same delegate, and
        /// creates the pacing event unsignaled.
        /// </summary>
        public AsynchronousSocket() : base()
        {
            _onConnectedDelegate = ReportConnected;
            _onDisconnectedDelegate = ReportDisconnected;
            _onReceiveTextDelegate = ReportReceiveText;
            _onErrorDelegate = ReportError;
            _asyncOpDone = new ManualResetEvent(false);
            _clients = new List<SocketData>();
        }

        /// <summary>
        /// Disposes the component first, then stops the thread and sockets; Stop returns at once if
        /// nothing was started.
        /// </summary>
        public new void Dispose()
        {
            base.Dispose();
            Stop();
        }

        /// <summary>
        /// Runs Dispose, and through it Stop, when the object is collected without being disposed.
        /// </summary>
        ~AsynchronousSocket()
        {
            Dispose();
        }

        #region Socket Creation/Initialization

        public AsynchronousSocketMode SocketMode
        {
            get { return _asyncSocketMode; }
            set { _asyncSocketMode = value; }
        }

        public string IpAddress
        {
            get { return _ipAddress; }
            set { _ipAddress = value; }
        }

        public int Port
        {
            get { return _port; }
            set { _port = value; }
        }

        public bool IsActive { get; set; }

        #endregion

        #region OnEvent Methods

        /// <summary>
        /// Each Report method is a Post target that forwards to the matching raiser. The raiser
        /// invokes its event only when a handler is attached; the receive path casts the posted
        /// object back to ReceiveTextEventArgs.
        /// </summary>
        private void ReportConnected(object socket)
        {
            Connected(socket);
        }

        private void Connected(object socket)
        {
            if (OnConnected != null)
            {
                OnConnected.Invoke(socket);
            }
        }

        private void ReportDisconnected(object socket)
        {
            Disconnected(socket);
        }

        private void Disconnected(object socket)
        {
            if (OnDisconnected != null)
            {
                OnDisconnected.Invoke(socket);
            }
        }

        private void ReportError(object errorMsg)
        {
            RepError(errorMsg);
        }

        private void RepError(object errorMsg)
        {
            if (OnError != null)
            {
                OnError.Invoke(errorMsg);
            }
        }

        private void ReportReceiveText(object rtEventArgs)
        {
            ReceiveText(rtEventArgs);
        }

        private void ReceiveText(object rtEventArgs)
        {
            if (OnReceiveText != null)
            {
                OnReceiveText.Invoke((ReceiveTextEventArgs)rtEventArgs);
            }
        }

        /// <summary>
        /// Builds one text of the form "Socket Error &lt;code&gt; - &lt;endpoint&gt; \r\n
        /// &lt;exception&gt;". The endpoint part is empty when no SocketData is given, and the text
        /// is posted to OnError.
        /// </summary>
        private void RaiseError(Exception exception, SocketData socketData = null, string exData = "")
        {
            _asyncOp.Post(_onErrorDelegate, string.Format("Socket Error {0} - {1} \r\n {2}", exData, socketData?.RemoteEndPoint ?? string.Empty, exception));
        }

        #endregion

        #region Close Socket

        /// <summary>
        /// Server-side close of one accepted connection. Closing and removal happen under the lock,
        /// and OnDisconnected is posted only if the entry was still in the list, so a connection
        /// closed from two callbacks reports once. A null argument returns at once.
        /// </summary>
        private void CloseSocket(SocketData socketData)
        {
            if (socketData == null)
            {
                return;
            }

            lock (_clientsLock)
            {
                if (socketData.Socket.Connected)
                {
                    socketData.Socket.Close();
                }

                if (_clients.Remove(socketData))
                {
                    _asyncOp.Post(_onDisconnectedDelegate, socketData.RemoteEndPoint);
                }
            }
        }

        /// <summary>
        /// Client-side close: stops the thread and socket, then posts OnDisconnected with the
        /// endpoint text saved at connect time.
        /// </summary>
        private void CloseSocket()
        {
            StopClient();
            _asyncOp.Post(_onDisconnectedDelegate, _remoteEndPoint);
        }


        #endregion

        #region Async Socket methods

        /// <summary>
        /// Does nothing while a working thread runs. Otherwise it starts the server or the client
        /// according to SocketMode, using Port, and IpAddress in client mode, as set beforehand.
        /// </summary>
        public void Start()
        {
            if (_workingThreadStarted)
            {
                return;
            }

            if (_asyncSocketMode == AsynchronousSocketMode.Server)
            {
                StartListening();
            }
            else
            {
                StartClient();
            }
        }

        public void Stop()
        {
            if (!_workingThreadStarted)
            {
                return;
            }

            if (_asyncSocketMode == AsynchronousSocketMode.Server)
            {
                StopListening();
            }
            else
            {
                StopClient();
            }
        }

        /// <summary>
        /// True only when a socket exists and is bound. On the normal path errMessage receives a
        /// diagnostic line with both checks, even when the result is true.
        /// </summary>
        public bool IsListenerSocketAlive(out string errMessage)
        {
            errMessage = string.Empty;
            try
            {
                errMessage = string.Format("IsListenerSocketAlive()->(_socket != null) -> {0} , _socket.IsBound -> {1}\r\n", _socket != null, _socket?.IsBound);

                return _socket != null && _socket.IsBound;
            }
            catch (Exception ex)
            {
                RaiseError(ex, null, "L01");
                return false;
            }
        }


        #endregion

        #region Servers

        // Start waiting for a connection
        private void StartListening()
        {
            // Captures the caller's SynchronizationContext, so events posted later from the worker
            // and I/O threads run where Start was called.
            _asyncOp = AsyncOperationManager.CreateOperation(null);
            _continue = true;
            _workingThread = new Thread(ListeningThreadMethod);
            _workingThread.Start();
            _asyncSocketMode = AsynchronousSocketMode.Server;
            _workingThreadStarted = true;

        }

        // Shutdown the socket listener
        private void StopListening()
        {
            // Order matters: clear the flag, wake the loop, then Join. This way the thread has
            // ended before the client sockets and the listener are closed.
            _continue = false;
            _asyncOpDone.Set();
            _workingThread.Join();

            // Each accepted socket is shut down if connected and then closed. A failure on one is
            // reported and the loop moves on. The list is then emptied without posting
            // OnDisconnected.
            lock (_clientsLock)
            {
                foreach (var clientSocket in _clients)
                {
                    try
                    {
                        if (clientSocket.Socket.Connected)
                        {
                            clientSocket.Socket.Shutdown(SocketShutdown.Both);
                        }
                        clientSocket.Socket.Close();
                    }
                    catch (Exception exception)
                    {
                        RaiseError(exception, null, "L02");
                    }
                }

                _clients.Clear();
            }

            try
            {
                // A listener that reports not connected, or a null _socket, takes the else branch
                // and posts an error text. With a null _socket the Close below then throws, and
                // the catch posts a second error.
                if (_socket?.Connected ?? false)
                {
                    _socket.Shutdown(SocketShutdown.Both);
                }
                else
                {
                    RaiseError(new Exception("StopListening()-> Socket disconnected"), null, "BRIRARIA");
                }
                _socket.Close();
            }
            catch (Exception exception)
            {
                RaiseError(exception, null, "L03");
            }

            // Cleared even when closing failed, so Start can run again.
            _workingThreadStarted = false;
        }

        private void StartClient()
        {
            _asyncOp = AsyncOperationManager.CreateOperation(null);
            _continue = true;
            _workingThread = new Thread(ClientThreadMethod);
            _workingThread.Start();
            _asyncSocketMode = AsynchronousSocketMode.Client;
            _workingThreadStarted = true;
        }

        /// <summary>
        /// Used by Stop and by CloseSocket(). Join waits for ClientThreadMethod to leave its loop
        /// before the socket is shut down and closed.
        /// </summary>
        private void StopClient()
        {
            _continue = false;
            _asyncOpDone.Set();
            _workingThread.Join();
            try
            {
                if (_socket.Connected)
                {
                    _socket.Shutdown(SocketShutdown.Both);
                }
                _socket.Close();
            }
            catch (Exception exception)
            {
                RaiseError(exception, null, "L04");
            }
            _workingThreadStarted = false;
        }

        /// <summary>
        /// Body of the server thread. It first tries to bind to all local addresses on Port. If
        /// that fails, it resolves the local host name and tries each address in turn, keeping the
        /// first that binds and reporting every failed bind. If none binds, a SocketException ends
        /// the thread through the outer catch.
        /// </summary>
        private void ListeningThreadMethod()
        {
            try
            {
                _socket = null;
                _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp)
                {
                    Blocking = true,
                    NoDelay = true,
                    ExclusiveAddressUse = true,
                    LingerState = new LingerOption(true, 2)
                };

                try
                {
                    _socket.Bind(new IPEndPoint(IPAddress.Any, _port));
                }
                catch (Exception exception)
                {
                    _socket = null;
                    RaiseError(exception, null, "L05");
                }

                if (_socket == null)
                {
                    var localIpAddresses = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
                    foreach (var ipAddress in localIpAddresses)
                    {
                        var endPoint = new IPEndPoint(ipAddress, _port);
                        _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp)
                        {
                            Blocking = true,
                            NoDelay = true,
                            ExclusiveAddressUse = true,
                            LingerState = new LingerOption(true, 2)
                        };

                        try
                        {
                            _socket.Bind(endPoint);
                            break;
                        }
                        catch (Exception exception)
                        {
                            _socket = null;
                            RaiseError(exception, null, "L06");
                        }

                    }

                }


                if (_socket == null)
                {
                    throw new SocketException();
                }

                // Allows up to 1000 pending connections in the backlog.
                _socket.Listen(1000);

                while (_continue)
                {
                    // Reset comes before the flag check. If Stop sets the event after the check,
                    // WaitOne still returns at once because the event stays set; if Stop acts
                    // before the check, the check sees the cleared flag.
                    _asyncOpDone.Reset();
                    if (!_continue)
                    {
                        break;
                    }
                    _socket.BeginAccept(AcceptCallback, _socket);
                    // Blocks until AcceptCallback sets the event, so only one accept is
                    // outstanding at a time.
                    _asyncOpDone.WaitOne();
                }
            }
            catch (Exception exception)
            {
                RaiseError(exception, null, "L07");
            }
        }

        /// <summary>
        /// Body of the client thread. It first connects using IpAddress as given, then on failure
        /// resolves it through DNS and tries each address until one connects. If none connects, the
        /// flags are cleared and the thread ends with no event other than the posted errors.
        /// </summary>
        private void ClientThreadMethod()
        {
            try
            {
                _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp)
                {
                    Blocking = true,
                    NoDelay = true
                };

                try
                {
                    _socket.Connect(_ipAddress, _port);
                    // A socket that reports not connected after Connect counts as a failure and
                    // triggers the DNS fallback.
                    if (!_socket.Connected)
                    {
                        _socket = null;
                    }
                }
                catch (Exception ex)
                {
                    _socket = null;
                    RaiseError(ex, null, "L08");
                }

                if (_socket == null)
                {
                    // The lookup is outside the inner try, so a resolution failure ends the thread
                    // through the outer catch.
                    var remoteHostEntry = Dns.GetHostEntry(_ipAddress);
                    foreach (var ipAddress in remoteHostEntry.AddressList)
                    {
                        var endPoint = new IPEndPoint(ipAddress, _port);
                        _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp)
                        {
                            Blocking = true,
                            NoDelay = true
                        };

                        try
                        {
                            _socket.Connect(endPoint);
                            if (!_socket.Connected)
                            {
                                _socket = null;
                                continue;
                            }
                            break;
                        }
                        catch (Exception ex)
                        {
                            _socket = null;
                            RaiseError(ex, null, "L09");
                        }
                    }
                }

                if (_socket == null)
                {
                    _continue = false;
                    _workingThreadStarted = false;
                    return;
                }

                // Saved for the disconnected event that CloseSocket() posts later.
                _remoteEndPoint = _socket.RemoteEndPoint.ToString();
                _asyncOp.Post(_onConnectedDelegate, _remoteEndPoint);
                // One SocketData, and so one buffer and one accumulator, serves every receive on
                // this connection. The loop begins each BeginReceive only after ReceiveCallback
                // sets the event, so one receive is outstanding at a time.
                var socketData = new SocketData { Socket = _socket };

                while (_continue)
                {
                    _asyncOpDone.Reset();
                    if (!_continue)
                    {
                        break;
                    }

                    _socket.BeginReceive(socketData.Buffer, 0, socketData.Buffer.Length, SocketFlags.None, ReceiveCallback, socketData);
                    _asyncOpDone.WaitOne();
                }
            }
            catch (Exception exception)
            {
                RaiseError(exception, null, "L0A");
            }
        }

        // AsyncCallBack from Listener Socket
        private void AcceptCallback(IAsyncResult ar)
        {
            // Set first, so the listening loop can begin the next accept while this connection is
            // being set up.
            _asyncOpDone.Set();
            SocketData clientSocket = null;

            try
            {
                var clientsocket = ((Socket)ar.AsyncState).EndAccept(ar);
                clientSocket = new SocketData { Socket = clientsocket, RemoteEndPoint = clientsocket.RemoteEndPoint.ToString() };

                lock (_clientsLock)
                {
                    _clients.Add(clientSocket);
                    // The id is the list position at the moment of adding; it is not updated when
                    // earlier entries are removed.
                    clientSocket.SocketId = _clients.Count - 1;
                }

                // Only a connected socket gets the connected event and its first receive;
                // ReadCallback chains the receives that follow.
                if (clientSocket.Socket?.Connected ?? false)
                {
                    _asyncOp.Post(_onConnectedDelegate, clientSocket.RemoteEndPoint);
                    clientsocket.BeginReceive(clientSocket.Buffer, 0, clientSocket.Buffer.Length, SocketFlags.None, ReadCallback, clientSocket);
                }
            }
            catch (Exception exception)
            {
                // If EndAccept itself failed, clientSocket is still null and CloseSocket returns
                // at once.
                RaiseError(exception, clientSocket, "L0B");
                CloseSocket(clientSocket);
            }
        }

        // AsyncCallBack from Client Socket
        private void ReceiveCallback(IAsyncResult ar)
        {
            // Client-mode receive completion. It appends the new text, posts every complete frame
            // and then releases the client thread for the next receive.
            SocketData clientSocket = null;

            try
            {
                clientSocket = (SocketData)ar.AsyncState;
                var read = clientSocket.Socket.EndReceive(ar);

                if (read > 0)
                {
                    clientSocket.StringData.Append(Encoding.GetEncoding(1252).GetString(clientSocket.Buffer, 0, read));
                    var data = clientSocket.StringData.ToString();

                    var bofIndex = data.IndexOf(DataPacketStartStr);
                    // Text before the first start marker is dropped from the accumulator. When the
                    // marker is at position 0, or absent, nothing is trimmed.
                    if (bofIndex > 0)
                    {
                        data = data.Substring(bofIndex);
                        clientSocket.StringData.Length = 0;
                        clientSocket.StringData.Append(data);
                    }

                    bofIndex = data.IndexOf(DataPacketEndStr);
                    while (bofIndex > -1)
                    {
                        // Example: the accumulator "<BOF>\nhi<EOF>\n<BOF>\nyo" finds the end
                        // marker at 8, takes the first 14 characters as the frame and keeps
                        // "<BOF>\nyo" for the next read.
                        var completeMessage = data.Substring(0, bofIndex + DataPacketEndStr.Length);
                        data = data.Remove(0, bofIndex + DataPacketEndStr.Length);
                        clientSocket.StringData.Length = 0;
                        clientSocket.StringData.Append(data);
                        // Strips the markers by length: six characters from the front and six from
                        // the back, so "<BOF>\nhi<EOF>\n" yields "hi".
                        completeMessage = completeMessage.Substring(DataPacketStartStr.Length, completeMessage.Length - DataPacketStartStr.Length - DataPacketEndStr.Length);


                        var ReceivedEventArgs = new ReceiveTextEventArgs(clientSocket.SocketId, clientSocket.RemoteEndPoint, completeMessage);
                        _asyncOp.Post(_onReceiveTextDelegate, ReceivedEventArgs);
                        bofIndex = data.IndexOf(DataPacketEndStr);
                    }
                }
                else
                {
                    // A zero-byte read means the peer closed its side, so the whole client is
                    // stopped and OnDisconnected is posted.
                    CloseSocket();
                }

                // Lets the client thread begin the next receive; on the close path StopClient has
                // already set it.
                _asyncOpDone.Set();
            }
            catch (Exception exception)
            {
                RaiseError(exception, clientSocket, "L0C");
                CloseSocket();
            }
        }

        // AsyncCallBack from Listener Socket
        private void ReadCallback(IAsyncResult ar)
        {
            // Server-mode receive completion, chained per connection. Each call handles one read
            // and, if bytes arrived, begins the next read itself.
            string sessionId = string.Empty;
            SocketData clientSocket = null;

            try
            {
                clientSocket = (SocketData)ar.AsyncState;

                // A socket that is no longer connected ends this read chain after posting an
                // error; no further receive is begun for it.
                if (!clientSocket.Socket.Connected)
                {
                    RaiseError(new Exception("ReadCallback()-> Error in socket connection ... "), clientSocket, "BRIRARIA");
                    return;
                }

                var read = clientSocket.Socket.EndReceive(ar);

                if (read > 0)
                {
                    clientSocket.StringData.Append(Encoding.GetEncoding(1252).GetString(clientSocket.Buffer, 0, read));
                    var data = clientSocket.StringData.ToString();

                    // Splits off a bracketed session tag. Example: "<BOF>\nabc<EOF>\n[42]" splits
                    // into "<BOF>\nabc<EOF>\n" and "42", and the frame is posted as "abc<>42".
                    var split = data.Split(new[] { "[", "]" }, StringSplitOptions.RemoveEmptyEntries);
                    if (split.Length > 1)
                        sessionId = split[1];

                    // Only the first part is framed. Any session id found in this read is appended
                    // to every frame posted from it.
                    data = split[0];
                    var bofIndex = data.IndexOf(DataPacketStartStr);
                    if (bofIndex > 0)
                    {
                        data = data.Substring(bofIndex);
                        clientSocket.StringData.Length = 0;
                        clientSocket.StringData.Append(data);
                    }

                    bofIndex = data.IndexOf(DataPacketEndStr);
                    while (bofIndex > -1)
                    {
                        var completeMessage = data.Substring(0, bofIndex + DataPacketEndStr.Length);
                        data = data.Remove(0, bofIndex + DataPacketEndStr.Length);
                        clientSocket.StringData.Length = 0;
                        clientSocket.StringData.Append(data);
                        completeMessage = completeMessage.Substring(DataPacketStartStr.Length, completeMessage.Length - DataPacketStartStr.Length - DataPacketEndStr.Length);

                        var ReceivedEventArgs = new ReceiveTextEventArgs(clientSocket.SocketId, clientSocket.RemoteEndPoint, (!string.IsNullOrEmpty(sessionId) ? completeMessage + "<>" + sessionId : completeMessage));
                        _asyncOp.Post(_onReceiveTextDelegate, ReceivedEventArgs);
                        bofIndex = data.IndexOf(DataPacketEndStr);
                    }

                    // The next read begins only after all complete frames are posted, so this
                    // connection's buffer and accumulator are used by one callback at a time.
                    clientSocket.Socket.BeginReceive(clientSocket.Buffer, 0, clientSocket.Buffer.Length, SocketFlags.None, ReadCallback, clientSocket);
                }
                else
                {
                    // Zero bytes means the peer closed; the entry is removed and OnDisconnected is
                    // posted.
                    CloseSocket(clientSocket);
                }
            }
            catch (Exception exception)
            {
                RaiseError(exception, clientSocket, "L0D");
                CloseSocket(clientSocket);
            }
        }

        /// <summary>
        /// Example: "hi" becomes "&lt;BOF&gt;\nhi&lt;EOF&gt;\n".
        /// </summary>
        private static string FormatData(string dataStr)
        {
            return string.Format("{0}{1}{2}", DataPacketStartStr, dataStr, DataPacketEndStr);
        }

        // Send from Server to all clients.
        public void SendAll(string data)
        {
            // Holding the lock keeps the list from changing between the count check and each
            // indexed Send.
            lock (_clientsLock)
            {
                for (var i = 0; i < _clients.Count; i++)
                {
                    Send(i, data);
                }
            }
        }


        /// <summary>
        /// Sends to the first entry whose endpoint text equals the given one; when nothing matches,
        /// nothing is sent.
        /// </summary>
        public void Send(string remoteEndPoint, string data)
        {
            for (var i = 0; i < _clients.Count; i++)
            {
                if (_clients[i].RemoteEndPoint == remoteEndPoint)
                {
                    Send(i, data);
                    return;
                }
            }
        }

        /// <summary>
        /// Server only; in client mode it returns silently. The text is framed, encoded as code
        /// page 1252 and sent asynchronously. If the send cannot begin, that connection is closed
        /// and removed.
        /// </summary>
        public void Send(int clientSocketIndex, string data)
        {
            if (_asyncSocketMode != AsynchronousSocketMode.Server)
            {
                return;
            }

            data = FormatData(data);
            var byteData = Encoding.GetEncoding(1252).GetBytes(data);
            try
            {
                // The SocketData goes along as state, so SendCallback can close the same entry if
                // the send fails.
                _clients[clientSocketIndex].Socket.BeginSend(byteData, 0, byteData.Length, SocketFlags.None, SendCallback, _clients[clientSocketIndex]);
            }
            catch (Exception exception)
            {
                RaiseError(exception, _clients[clientSocketIndex], "L0E");
                CloseSocket(_clients[clientSocketIndex]);
            }
        }

        // Send a string of data
        private void SendCallback(IAsyncResult ar)
        {
            // Completes a server send; an error closes and removes that connection.
            SocketData clientSocket = null;

            try
            {
                clientSocket = (SocketData)ar.AsyncState;
                clientSocket.Socket.EndSend(ar);
            }
            catch (Exception exception)
            {
                RaiseError(exception, clientSocket, "L0F");
                CloseSocket(clientSocket);
            }
        }

        // Send from Client. in this case Server has only one client.
        public void Send(string data)
        {
            // Client-only counterpart; in server mode it returns silently. If the send cannot
            // begin, the whole client is stopped.
            if (_asyncSocketMode != AsynchronousSocketMode.Client)
            {
                return;
            }

            data = FormatData(data);
            var byteData = Encoding.GetEncoding(1252).GetBytes(data);

            try
            {
                _socket.BeginSend(byteData, 0, byteData.Length, SocketFlags.None, ClientSendCallback, _socket);
            }
            catch (Exception exception)
            {
                RaiseError(exception, null, "L10");
                CloseSocket();
            }
        }

        /// <summary>
        /// Completes a client send; a failure stops the client and posts OnDisconnected.
        /// </summary>
        private void ClientSendCallback(IAsyncResult ar)
        {
            try
            {
                var socket = (Socket)ar.AsyncState;
                socket.EndSend(ar);
            }
            catch (Exception exception)
            {
                RaiseError(exception, null, "L11");
                CloseSocket();
            }
        }

        /// <summary>
        /// Calls WSACleanup and then WSAStartup directly in ws2_32.dll. _appSocket is assigned only
        /// when WSAStartup does not return Success.
        /// </summary>
        public static void ReInitializeSockets()
        {
            WSACleanup();
            var wsaData = new WSAData();
            if (WSAStartup(0x0202, out wsaData) != SocketError.Success)
                _appSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        }

        #endregion

        #region Helper Classes

        // Class for hold client/listener socket.
        private class SocketData
        {
            public Socket Socket;

            public string RemoteEndPoint;

            public int SocketId;

            /// <summary>
            /// Each read fills at most 2048 bytes. A longer frame arrives over several callbacks
            /// and is joined in StringData.
            /// </summary>
            public readonly byte[] Buffer = new byte[2048];
            /// <summary>
            /// Collects decoded text across reads until a complete frame is present. Text after the
            /// last end marker stays here for the next read.
            /// </summary>
            public readonly StringBuilder StringData = new StringBuilder();
        }

        #endregion

        #region Win32 error codes

        // This code is used in WinSock following function calls : WSAStartup, WSACleanup.

        internal struct WSAData
        {
            /// <summary>
            /// Mirrors the native structure that WSAStartup fills. The two description fields are
            /// marshalled as inline ANSI strings of 257 and 129 characters.
            /// </summary>
            internal short wVersion;
            internal short wHighVersion;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
            internal string szDescription;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
            internal string szSystemStatus;
            internal short iMaxSockets;
            internal short iMaxUdpDg;
            internal IntPtr lpVendorInfo;
        }

        /// <summary>
        /// Both imports return the nested SocketError enum below, which hides
        /// System.Net.Sockets.SocketError inside this class.
        /// </summary>
        [DllImport("ws2_32.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        internal static extern SocketError WSAStartup([In] short wVersionRequested, out WSAData lpWSAData);

        [DllImport("ws2_32.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        internal static extern SocketError WSACleanup();

        /// <summary>
        /// Integer values of native Winsock results as returned by the imports; the code here
        /// compares only against Success.
        /// </summary>
        internal enum SocketError
        {
            AccessDenied = 10013,
            AddressAlreadyInUse = 10048,
            AddressFamilyNotSupported = 10047,
            AddressNotAvailable = 10049,
            AlreadyInProgress = 10037,
            ConnectionAborted = 10053,
            ConnectionRefused = 10061,
            ConnectionReset = 10054,
            DestinationAddressRequired = 10039,
            Disconnecting = 10101,
            Fault = 10014,
            HostDown = 10064,
            HostNotFound = 11001,
            HostUnreachable = 10065,
            InProgress = 10036,
            Interrupted = 10004,
            InvalidArgument = 10022,
            IOPending = 997,
            IsConnected = 10056,
            MessageSize = 10040,
            NetworkDown = 10050,
            NetworkReset = 10052,
            NetworkUnreachable = 10051,
            NoBufferSpaceAvailable = 10055,
            NoData = 11004,
            NoRecovery = 11003,
            NotConnected = 10057,
            NotInitialized = 10093,
            NotSocket = 10038,
            OperationAborted = 995,
            OperationNotSupported = 10045,
            ProcessLimit = 10067,
            ProtocolFamilyNotSupported = 10046,
            ProtocolNotSupported = 10043,
            ProtocolOption = 10042,
            ProtocolType = 10041,
            Shutdown = 10058,
            SocketError = -1,
            SocketNotSupported = 10044,
            Success = 0,
            SystemNotReady = 10091,
            TimedOut = 10060,
            TooManyOpenSockets = 10024,
            TryAgain = 11002,
            TypeNotFound = 10109,
            VersionNotSupported = 10092,
            WouldBlock = 10035,
        }
        #endregion
    }
}
