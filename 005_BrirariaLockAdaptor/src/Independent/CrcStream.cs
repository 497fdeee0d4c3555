using System;
using System.IO;
using Force.Crc32;

namespace Briraria.LockAdaptor.Independent
{
    /// <summary>
    /// Reads a stream and gives the CRC-32 of what was read (TinyLock checks the dongle driver file with it).
    /// </summary>
    public class CrcStream : IDisposable
    {
        private readonly Stream _stream;

        public CrcStream(Stream stream)
        {
            _stream = stream;
        }

        public long Length
        {
            get { return _stream.Length; }
        }

        /// <summary>
        /// Reads up to <paramref name="count"/> bytes into <paramref name="buffer"/> at <paramref name="offset"/> and
        /// returns the CRC-32 of the bytes read.
        /// </summary>
        public uint GetCRC32(byte[] buffer, int offset, int count)
        {
            var read = 0;
            int n;
            while (read < count && (n = _stream.Read(buffer, offset + read, count - read)) > 0)
            {
                read += n;
            }
            return Crc32Algorithm.Compute(buffer, offset, read);
        }

        public void Dispose()
        {
            _stream.Dispose();
        }
    }
}
