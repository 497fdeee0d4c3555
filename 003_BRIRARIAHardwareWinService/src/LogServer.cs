using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using BRIRARIA.Utils;

namespace BRIRARIA.Hardware.WinService
{
    /// <summary>
    /// Listens for push terminals (Face122) on a port; each terminal that connects gets a Terminal
    /// session that calls back for its time logs and pings, and its socket is kept in SocketList
    /// until the service has made a client-mode clock of it.
    /// </summary>
    public class LogServer : IDisposable
    {
        private readonly TcpListener _listener;
        private readonly TimeLogCallback _timeLogCallback;
        private readonly AdminLogCallback _adminLogCallback;
        private readonly AlarmLogCallback _alarmLogCallback;
        private readonly PingCallback _pingCallback;
        private readonly VerifyRequestCallback _verifyCallback;
        private readonly List<Terminal> _terminals = new List<Terminal>();
        private bool _disposed;

        public List<TcpClient> SocketList { get; } = new List<TcpClient>();

        public LogServer(int port, TimeLogCallback timeLogCallback, AdminLogCallback adminLogCallback,
            AlarmLogCallback alarmLogCallback, PingCallback pingCallback, VerifyRequestCallback verifyCallback)
        {
            _timeLogCallback = timeLogCallback;
            _adminLogCallback = adminLogCallback;
            _alarmLogCallback = alarmLogCallback;
            _pingCallback = pingCallback;
            _verifyCallback = verifyCallback;
            _listener = new TcpListener(IPAddress.Any, port);
            _listener.Start();
            _listener.BeginAcceptTcpClient(OnAccept, null);
        }

        private void OnAccept(IAsyncResult ar)
        {
            TcpClient client;
            try
            {
                client = _listener.EndAcceptTcpClient(ar);
            }
            catch (Exception)
            {
                return; // the listener was stopped
            }

            var terminal = new Terminal(_timeLogCallback, _adminLogCallback, _alarmLogCallback, _pingCallback, _verifyCallback);
            lock (_terminals)
            {
                _terminals.RemoveAll(t => t.m_Disposed);
                _terminals.Add(terminal);
            }
            SocketList.Add(client);
            terminal.EstablishConnect(client);

            if (!_disposed)
                _listener.BeginAcceptTcpClient(OnAccept, null);
        }

        public void Dispose()
        {
            _disposed = true;
            _listener.Stop();
            lock (_terminals)
            {
                _terminals.ForEach(t => t.Dispose());
                _terminals.Clear();
            }
        }
    }
}
