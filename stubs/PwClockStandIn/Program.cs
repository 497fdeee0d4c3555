// Stand-in for a PW time-attendance clock on the LAN (the device part 009's link library talks to), so that the
// clock's serial, time and records come from input you give.
//
//   mono PwClockStandIn.exe <port> <clock file>
//
// listens for UDP on 127.0.0.1:<port> (0: any free port; the port taken is printed as "listening on
// 127.0.0.1:<port>") and answers each request to the address it came from. It runs until it is killed.
//
// Clock file: one item a line; blank lines and lines starting with '#' are skipped.
//   serial <n>                              the clock's serial number (default 1)
//   time <yyyy-MM-dd> <HH:mm:ss>            the clock's time at start; it runs on from there (default: the PC's)
//   record <card> <yyyy-MM-dd> <HH:mm:ss> [<io type> [<flags>]]
//                                           one attendance record: card number, time stamp (Gregorian), in/out
//                                           type (0 in, 1 out, 2 leave, 3 mission...) and flags (9: finger)
//
// Frames (as the library builds and checks them): the sender's carrier bytes, the sync byte 0xDD, then
//   old frame   sysNo, command, length (big-endian, 25 + data + 4), 21 header bytes, data, the 16-bit sum of
//               header and data (big-endian), 0xFF 0xFF. Command 6 (status) is answered with 0xEE carriers, 0xDD,
//               sysNo, 6, 0, the body length, the status block and its sum (big-endian, length byte included).
//   type B      0xC9, 26, length (LE), sysNo, command, 0xFFFF, ... 26 header bytes, data, the sum of header and
//               data (LE). Answered with a type-A frame (0xC8, 14, length, 0xFFFF, command, sysNo, link bits,
//               10, the request's frame number, 0, data, sum): command 9 the new status (record buffer pointers,
//               record type 14, firmware, serial), command 3 sets the time (data: '`', hour, minute, second, year
//               % 100, month, day, weekday), command 7 reads records (sub-command 5 or 4: the block at an address)
//               or, with sub-command 3, marks them read (flag 0x80: up to the given address).
// A request whose sum does not match is not answered.
using System;
using System.Threading;

namespace PwClockStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: PwClockStandIn <port> <clock file>");
                return 2;
            }
            var server = new PwClockServer(PwClockData.Load(args[1]));
            server.Start(int.Parse(args[0]));
            Console.WriteLine("listening on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
