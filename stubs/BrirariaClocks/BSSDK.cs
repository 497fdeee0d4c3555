// Stand-in for BSSDK, the Suprema device SDK (native) that the clock vendor's library BrirariaClocks wraps; the
// service reaches it as BrirariaClocks.BSSDK. Only the server-app (client mode) calls the service makes: a TCP listener
// that devices connect to; each connection gets a handle, the device's ID is asked with the stubs/ClockStandIn
// protocol ("DEVICEID"), and the callbacks are called as the service registered them. A BioDevice in client mode
// then talks to the device over that connection. Return values: 0 success, negative an error.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace BrirariaClocks
{
    public static class BSSDK
    {
        public delegate int BS_ConnectionProc(int handle, uint deviceID, int deviceType, int connectionType, int functionType, string ipAddress);

        public delegate int BS_DisconnectedProc(int handle, uint deviceID, int deviceType, int connectionType, int functionType, string ipAddress);

        public delegate int BS_RequestStartProc(int handle, uint deviceID, int deviceType, int connectionType, int functionType, string ipAddress);

        public const int BS_SUCCESS = 0;
        public const int BS_ERR_NOT_INITIALIZED = -1;
        public const int BS_ERR_SOCKET = -2;
        public const int BS_ERR_INVALID_HANDLE = -3;

        private class Session
        {
            public Socket Socket;
            public uint DeviceId;
            public int DeviceType;
            public string Ip;
        }

        private static readonly object Lock = new object();
        private static readonly Dictionary<int, Session> Sessions = new Dictionary<int, Session>();
        private static bool _initialized;
        private static int _lastHandle;
        private static TcpListener _listener;
        private static Timer _watch;
        private static BS_ConnectionProc _connected;
        private static BS_DisconnectedProc _disconnected;
        private static BS_RequestStartProc _requestStarted;

        public static int BS_InitSDK()
        {
            _initialized = true;
            return BS_SUCCESS;
        }

        public static int BS_SetConnectedCallback(BS_ConnectionProc callback, bool isSTFace, bool sdkMode)
        {
            _connected = callback;
            return BS_SUCCESS;
        }

        public static int BS_SetDisconnectedCallback(BS_DisconnectedProc callback, bool isSTFace)
        {
            _disconnected = callback;
            return BS_SUCCESS;
        }

        public static int BS_SetRequestStartedCallback(BS_RequestStartProc callback, bool isSTFace, bool sdkMode)
        {
            _requestStarted = callback;
            return BS_SUCCESS;
        }

        public static int BS_SetSynchronousOperation(bool synchronous) => BS_SUCCESS;

        /// <summary>Listens for devices on port. SSL (openSslPath, sslPassword) is not used by the stand-in.</summary>
        public static int BS_StartServerApp(int port, int maxConnection, string openSslPath, string sslPassword, int keepAliveTime)
        {
            if (!_initialized)
                return BS_ERR_NOT_INITIALIZED;
            try
            {
                BS_StopServerApp();
                _listener = new TcpListener(IPAddress.Any, port);
                _listener.Start(maxConnection);
                _listener.BeginAcceptSocket(Accept, _listener);
                _watch = new Timer(_ => WatchSessions(), null, 1000, 1000);
                return BS_SUCCESS;
            }
            catch (SocketException)
            {
                return BS_ERR_SOCKET;
            }
        }

        public static int BS_StartRequest(int handle, int deviceType, int port)
        {
            Session session;
            lock (Lock)
            {
                if (!Sessions.TryGetValue(handle, out session))
                    return BS_ERR_INVALID_HANDLE;
            }
            _requestStarted?.Invoke(handle, session.DeviceId, session.DeviceType, 0, 0, session.Ip);
            return BS_SUCCESS;
        }

        public static int BS_StopServerApp()
        {
            _watch?.Dispose();
            _watch = null;
            _listener?.Stop();
            _listener = null;
            lock (Lock)
            {
                foreach (Session session in Sessions.Values)
                    session.Socket.Close();
                Sessions.Clear();
            }
            return BS_SUCCESS;
        }

        /// <summary>The connection of a device in client mode, or null when the handle is gone.</summary>
        internal static Socket GetSocket(int handle)
        {
            lock (Lock)
            {
                Session session;
                return Sessions.TryGetValue(handle, out session) ? session.Socket : null;
            }
        }

        private static void Accept(IAsyncResult ar)
        {
            var listener = (TcpListener)ar.AsyncState;
            Socket socket;
            try
            {
                socket = listener.EndAcceptSocket(ar);
                listener.BeginAcceptSocket(Accept, listener);
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            catch (SocketException)
            {
                return;
            }
            var session = new Session { Socket = socket, Ip = ((IPEndPoint)socket.RemoteEndPoint).Address.ToString() };
            try
            {
                socket.ReceiveTimeout = 10000;
                session.DeviceId = uint.Parse(Ask(socket, "DEVICEID"), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                socket.Close();
                return;
            }
            int handle;
            lock (Lock)
            {
                handle = ++_lastHandle;
                Sessions[handle] = session;
            }
            _connected?.Invoke(handle, session.DeviceId, session.DeviceType, 0, 0, session.Ip);
        }

        private static string Ask(Socket socket, string command)
        {
            socket.Send(Encoding.UTF8.GetBytes(command + "\n"));
            var reply = new StringBuilder();
            var one = new byte[1];
            while (socket.Receive(one) == 1 && one[0] != '\n')
                reply.Append((char)one[0]);
            string text = reply.ToString().TrimEnd('\r');
            if (!text.StartsWith("OK "))
                throw new Exception(text);
            return text.Substring(3);
        }

        private static void WatchSessions()
        {
            var gone = new List<KeyValuePair<int, Session>>();
            lock (Lock)
            {
                foreach (KeyValuePair<int, Session> item in Sessions)
                {
                    Socket socket = item.Value.Socket;
                    bool closed;
                    try
                    {
                        closed = socket.Poll(0, SelectMode.SelectRead) && socket.Available == 0;
                    }
                    catch (ObjectDisposedException)
                    {
                        closed = true;
                    }
                    if (closed)
                        gone.Add(item);
                }
                foreach (KeyValuePair<int, Session> item in gone)
                    Sessions.Remove(item.Key);
            }
            foreach (KeyValuePair<int, Session> item in gone)
            {
                item.Value.Socket.Close();
                _disconnected?.Invoke(item.Key, item.Value.DeviceId, item.Value.DeviceType, 0, 0, item.Value.Ip);
            }
        }
    }
}
