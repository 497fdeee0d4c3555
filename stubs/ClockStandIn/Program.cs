// Stand-in for a time-attendance clock on the network (the devices that the BrirariaClocks library and the ZKTeco SDK
// talk to), so that a clock's serial, model, time and records come from input you give.
//
//   mono ClockStandIn.exe <port> <clock file> [--push <host>:<port>]
//
// listens on 127.0.0.1:<port> (0: any free port; the port taken is printed as "listening on 127.0.0.1:<port>").
// With --push it also connects out to <host>:<port>, as a clock in client (push) mode does, and answers commands on
// that connection too (reconnecting every 5 s). It runs until it is killed.
//
// Clock file: one item a line; blank lines and lines starting with '#' are skipped.
//   serial <text>                     the clock's serial number
//   model <text>                      the model name (e.g. StShine, StFace160)
//   firmware <text>                   the firmware version
//   deviceid <n>                      the device (machine) number
//   password <text>                   optional: LOGIN must give it (without it LOGIN takes any password)
//   time <yyyy-MM-dd> <HH:mm:ss>      optional: the clock's time at start; it runs on from there (default: the PC's)
//   record <id> <yyyy-MM-dd> <HH:mm:ss> [in|out|none|virtual] [finger|card|face] [normal|mission|leave]
//          [absence=<n>] [photo=<file, relative to the clock file>]
//                                     one attendance record (card or person ID, time stamp, in/out, how verified,
//                                     kind, absence type, photo); defaults: none, none, normal, 0, no photo
//
// Protocol: text lines in UTF-8, ended by "\n". The client sends one command line; the clock answers one line,
// "OK", "OK <value>" or "ERR <message>".
//   PING                              OK
//   SERIAL | MODEL | FIRMWARE | DEVICEID    OK <value>
//   TIME                              OK <yyyy-MM-dd HH:mm:ss>
//   SETTIME <yyyy-MM-dd HH:mm:ss>     OK
//   LOGIN <password> | LOGOUT         OK, or ERR wrong password
//   COUNT                             OK <records not read yet>
//   TOTAL                             OK <all records held>
//   READ [<from> <to>]                OK <record>, or OK alone when no unread record is left [stamped from..to,
//                                     yyyyMMddHHmmss]; the same record again until NEXT. A record is
//                                     "id=<id> time=<yyyyMMddHHmmss> io=<in|out|none|virtual>
//                                      verify=<finger|card|face|none> kind=<normal|mission|leave> absence=<n>"
//   NEXT                              OK (the record READ gave is marked read)
//   RECORD <n>                        OK <the n-th record held, from 0, read or not>, or OK alone past the last
//   IMAGE                             OK <base64 of that record's photo>, or OK alone
//   DELETE all|read|images            OK <how many records or photos were deleted>
//   SET <name> <value> | GET <name>   OK | OK <value> (device settings: enabled, pccheck, pccheck-type, pc-control...)
//   UPGRADE <kind> <length>           followed by <length> raw bytes: OK <length> (the bytes are taken and counted)
//   QUIT                              OK, and the connection is closed
using System;
using System.Threading;

namespace ClockStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 2 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: ClockStandIn.exe <port> <clock file> [--push <host>:<port>]");
                return 2;
            }
            var server = new ClockServer(ClockData.Load(args[1]));
            server.Start(port);
            Console.WriteLine("listening on 127.0.0.1:" + server.Port);
            if (args.Length >= 4 && args[2] == "--push")
            {
                int colon = args[3].LastIndexOf(':');
                server.StartPush(args[3].Substring(0, colon), int.Parse(args[3].Substring(colon + 1)));
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
