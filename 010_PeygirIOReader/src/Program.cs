using System;

namespace PeygirIOReader
{
    // PeygirIOReader.exe <clock address> <port>: sets the clock to the PC's time and prints its in/out logs.
    static class Program
    {
        static void Main(string[] args)
        {
            var ios = new ZKTeco(args[0], int.Parse(args[1])).ReadIOs();
            if (ios != null)
                foreach (string io in ios)
                    Console.WriteLine(io);
        }
    }
}
