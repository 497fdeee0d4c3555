/*
 * Packs logo.png from a directory into an encrypted file named zlogo, and separately encodes and
 * sends a 17-byte record frame over the link. PackLogo writes 285 random pad bytes in clear, then
 * the image as 8-byte blocks that are XORed with the cycling pad and encrypted, then two encrypted
 * trailer blocks. EncodeRecord fills Buffer2, appends a checksum, transmits the frame and shuts
 * the port, returning LinkState.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace LinkTransfer
{
  internal partial class BlockTransfer : App.Framing.FrameEncoder
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public short PackLogo(string directory, byte mode, byte[] key)
    {
      string sourceName = "logo.png";
      string targetName = "zlogo";
      BinaryReader binaryReader;
      BinaryWriter binaryWriter;
      FileStream sourceStream;
      FileStream targetStream;
      uint fileLength;
      uint maxLength = 0U;
      uint blockCount;
      uint checksum = 0U;
      byte[] block = new byte[8];
      byte[] pad = new byte[285];
      byte[] cipherKey = new byte[16];
      byte[] trailer = new byte[16];
      byte[] keyOrder = { 106, 5, 70, 39, 67, 92, 122, 56, 121, 67, 75, 111, 83, 123, 14, 112 };
      byte lastBlockSize;
      ushort padIndex = 0;
      Crypto.Block.BlockCipherEngine cipher;

      // Any nonzero status from ScanFrameLength on the key is returned before any file is touched.
      short status = ScanFrameLength(key);
      if (status != 0)
        return status;

      cipher = new Crypto.Block.BlockCipherEngine();
      // Key bytes are placed into cipherKey at the positions given by keyOrder before the cipher
      // is keyed.
      for (int c = 0; c < 16; c++)
        cipherKey[keyOrder[c]] = key[c];
      SetCipherKey(cipher, cipherKey);

      // Only mode 1 sets a nonzero maxLength and the marker bytes, so any other mode fails the
      // length check below with 2023.
      if (mode == 1)
      {
        maxLength = 100000U;
        trailer[0] = (byte) '5';
        trailer[1] = (byte) 'L';
        trailer[2] = (byte) 'O';
        trailer[3] = (byte) 'G';
        trailer[4] = (byte) 'O';
      }

      try
      {
        sourceStream = new FileStream((string) ConcatTwoStrings(directory, sourceName), FileMode.Open, FileAccess.Read);
        binaryReader = new BinaryReader((Stream) sourceStream);
      }
      catch
      {
        return 2003;
      }

      fileLength = (uint) GetStreamLength(sourceStream);
      // Accepts files of 256 to 100000 bytes in mode 1; both streams are closed before returning.
      if (fileLength > maxLength || fileLength < 256U)
      {
        CloseStream(sourceStream);
        binaryReader.Close();
        return 2023;
      }

      try
      {
        targetStream = new FileStream((string) ConcatTwoStrings(directory, targetName), FileMode.Create);
        binaryWriter = new BinaryWriter((Stream) targetStream);
      }
      catch
      {
        CloseStream(sourceStream);
        binaryReader.Close();
        return 2003;
      }

      Random random = new Random();
      for (uint i = 0U; i < 285U; i++)
      {
        byte value = (byte) random.Next(256);
        pad[i] = value;
        WriteByteToBinary(binaryWriter, value);
      }

      // Trailer layout: bytes 0-4 marker, 5-8 file length little-endian, 9-11 left zero, 12-15
      // checksum little-endian.
      trailer[5] = (byte) (fileLength & 255U);
      trailer[6] = (byte) (fileLength >> 8 & 255U);
      trailer[7] = (byte) (fileLength >> 16 & 255U);
      trailer[8] = (byte) (fileLength >> 24 & 255U);

      // Rounds up to whole blocks: 1000 bytes gives 125 blocks with a full last block; 1003 gives
      // 126 blocks whose last reads 3 bytes and zero-fills 5.
      blockCount = fileLength / 8U;
      lastBlockSize = (byte) (fileLength % 8U);
      if (lastBlockSize == 0)
        lastBlockSize = 8;
      else
        ++blockCount;

      for (uint blockIndex = 0U; blockIndex < blockCount; blockIndex++)
      {
        byte readCount = blockIndex == blockCount - 1U ? lastBlockSize : (byte) 8;
        for (byte c = 0; c < 8; c++)
        {
          block[c] = c < readCount ? binaryReader.ReadByte() : (byte) 0;
          // The checksum sums plain bytes before XOR, including zero fill, which adds nothing.
          checksum += block[c];
          block[c] ^= pad[padIndex];
          ++padIndex;
          // The pad index wraps at 285 rather than resetting per block, so it keeps running across
          // blocks and the block boundaries drift against the pad.
          if (padIndex >= 285)
            padIndex = 0;
        }
        cipher.EncryptFull(ref block);
        for (byte c = 0; c < 8; c++)
          WriteByteToBinary(binaryWriter, block[c]);
      }

      trailer[12] = (byte) (checksum & 255U);
      trailer[13] = (byte) (checksum >> 8 & 255U);
      trailer[14] = (byte) (checksum >> 16 & 255U);
      trailer[15] = (byte) (checksum >> 24 & 255U);

      // The trailer is encrypted directly without the pad XOR, giving a total output of 285 + 8 ×
      // blockCount + 16 bytes.
      for (byte c = 0; c < 8; c++)
        block[c] = trailer[c];
      cipher.EncryptFull(ref block);
      for (byte c = 0; c < 8; c++)
        WriteByteToBinary(binaryWriter, block[c]);

      for (byte c = 0; c < 8; c++)
        block[c] = trailer[8 + c];
      cipher.EncryptFull(ref block);
      for (byte c = 0; c < 8; c++)
        WriteByteToBinary(binaryWriter, block[c]);

      CloseStream(sourceStream);
      binaryReader.Close();
      CloseStream(targetStream);
      CloseBinaryWriter(binaryWriter);
      return 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public short EncodeRecord(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParameters, byte[] data, byte tag)
    {
      short length = 0;
      short offset = 0;
      short index = 0;
      // Without feature 812 the request is validated and a header is built for a 17-byte record
      // starting at offset 0; with it, validation and the header are skipped and copying starts at
      // data[1].
      if (!global::FeatureFlags.FeatureFlags.HasFeature(812))
      {
        LinkParams = linkParameters;
        short result = ValidateRequest();
        if (result != 0)
          return result;
        offset = 0;
        length = 17;
        BuildHeader(ref offset, length, 54, 1);
      }
      else
      {
        index = 1;
      }
      for (; index < 16; ++index)
        ((byte[]) Buffer2)[offset + index] = data[index];
      ((byte[]) Buffer2)[offset + 16] = tag;
      ushort checksum = ComputeChecksum2(length);
      // The checksum is written right after the record, at offset 17 when the header path ran.
      offset += length;
      WriteUInt16(offset, checksum);
      ApplyLinkParams();
      // The frame is sent using LinkParams.maxRetry and the port is then closed, so the returned
      // LinkState reflects the result of the send.
      TransmitFrame(false, ((ixreRel.NetTypes.LINK_PARAMS_TYPE) LinkParams).maxRetry, 54, 0, 1);
      ShutdownPort();
      return LinkState;
    }
  }
}
