/*
 * Stand-in for Microsoft SQL Server, which can't be had on this machine. The code reaches SQL Server through
 * System.Data.SqlClient (LINQ to SQL EOSDB, Entity Framework EOSDBEntities, plain SqlCommand); this program is a
 * TDS 7.4 server on loopback that the unchanged client connects to. It keeps each database in an SQLite file in
 * the data folder given at start (Mono.Data.Sqlite), rewrites the T-SQL it receives into SQLite's dialect and
 * answers with result sets, row counts and SQL Server style errors.
 *
 * Start: mono SqlServerStandIn.exe [--port 1433] [--host 127.0.0.1] --data <folder>
 * (--port 0 takes a free port; the port in use is printed on the first line of standard output.)
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            int port = 1433;
            string host = "127.0.0.1";
            string data = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--host": host = args[i + 1]; break;
                    case "--data": data = args[i + 1]; break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
                }
            }
            if (data == null)
            {
                Console.Error.WriteLine("usage: SqlServerStandIn.exe [--port 1433] [--host 127.0.0.1] --data <folder>");
                return 2;
            }
            var server = new Server(Path.GetFullPath(data));
            var listener = new TcpListener(IPAddress.Parse(host), port);
            listener.Start();
            Console.WriteLine("listening on " + host + ":" + ((IPEndPoint)listener.LocalEndpoint).Port);
            Console.Out.Flush();
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                var thread = new Thread(() => new TdsConnection(client, server).Run()) { IsBackground = true };
                thread.Start();
            }
        }
    }
}
