using System;
using System.IO;
using System.Security.Cryptography;

namespace LinkTransfer
{
    internal partial class BlockTransfer : App.Framing.FrameEncoder
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short WriteLinkFile(string directory, string fileName)
        {
            byte[] data = new byte[500];
            ushort counter = 0;
            uint length = 0;

            string sourcePath = directory + fileName;
            if (fileName.Length != 27)
            {
                return 2020;
            }

            short status = ReadFile(sourcePath, ref data, true, ref length, ref counter);
            if (status != 0)
            {
                return status;
            }

            if (data[0] == 97)
            {
                return 2021;
            }

            counter++;
            data[0] = 97;
            data[30] = (byte)(counter % 256);
            data[31] = (byte)(counter / 256);

            string hexCounter = Convert.ToString(counter, 16);
            while (hexCounter.Length < 4)
            {
                hexCounter = "0" + hexCounter;
            }

            string newName = fileName.Substring(0, 19) + hexCounter + ".";
            string extension = fileName.Substring(25, 2);
            newName = newName + "d" + extension;
            string targetPath = directory + newName;

            try
            {
                outputStream = new FileStream(targetPath, FileMode.Create);
                outputWriter = new BinaryWriter((Stream)outputStream);
            }
            catch
            {
                return 2000;
            }

            try
            {
                ((BinaryWriter)outputWriter).Write(data, 0, (int)length);
            }
            finally
            {
                CloseBinaryWriter(outputWriter);
                CloseStream(outputStream);
            }
            File.Delete(sourcePath);
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short Authenticate(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams, byte[] key, ref byte authResult, ref byte responseCode, byte sequence)
        {
            short offset = 0;
            short length = 0;
            byte[] challenge = new byte[8];
            byte[] nonce = new byte[8];
            byte[] response = new byte[16];

            LinkParams = linkParams;
            Snapshot.Command = 0;
            Snapshot.Length = 0;

            short status = ValidateRequest();
            if (status != 0)
            {
                return status;
            }

            BuildHeader(ref offset, length, 52, sequence);
            ushort checksum = ComputeChecksum2(length);
            offset += length;
            WriteUInt16(offset, checksum);
            ApplyLinkParams();
            TransmitFrame(false, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 52, 0, sequence);
            if (LinkState != 0)
            {
                return LinkState;
            }

            short dataStart = (short)(FrameOffset + 1 + 14);
            for (int i = 0; i < 8; i++)
            {
                challenge[i] = ((byte[])Buffer)[dataStart + i];
            }
            ProcessHeader(ref challenge, 1, key);

            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                byte[] randomByte = new byte[1];
                for (int i = 0; i < 8; i++)
                {
                    do
                    {
                        rng.GetBytes(randomByte);
                    }
                    while (randomByte[0] == 0 || randomByte[0] == 255);
                    nonce[i] = randomByte[0];
                }
            }

            for (int i = 0; i < 8; i++)
            {
                Snapshot.Payload[i] = challenge[i];
            }
            for (int i = 0; i < 8; i++)
            {
                Snapshot.Payload[8 + i] = nonce[i];
            }
            for (int i = 0; i < 16; i++)
            {
                response[i] = Snapshot.Payload[i];
            }
            ProcessHeader(ref response, 2, key);

            byte attempt = 1;
            for (byte retry = 0; retry < ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry; retry++)
            {
                offset = 0;
                length = 16;
                BuildHeader(ref offset, length, 53, attempt);
                for (int i = 0; i < length; i++)
                {
                    ((byte[])Buffer2)[offset + i] = response[i];
                }
                checksum = ComputeChecksum2(length);
                offset += length;
                WriteUInt16(offset, checksum);
                ApplyLinkParams();
                TransmitFrame(false, 1, 53, 0, attempt);
                if (LinkState == 0 || LinkState == 2044)
                {
                    break;
                }
                attempt++;
            }

            ShutdownPort();

            if (LinkState == 0)
            {
                Snapshot.Command = 96;
                Snapshot.Length = ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo;
            }
            else if (LinkState != 2044)
            {
                return LinkState;
            }

            dataStart = (short)(FrameOffset + 1 + 14);
            switch (((byte[])Buffer)[dataStart])
            {
                case 97:
                    authResult = 1;
                    break;
                case 96:
                    authResult = 2;
                    break;
                default:
                    authResult = 255;
                    break;
            }
            responseCode = ((byte[])Buffer)[dataStart + 2];
            return LinkState;
        }
    }
}
