using App.Framing;
using static ixreRel.NetTypes;

namespace LinkTransfer
{
  internal partial class BlockTransfer : FrameEncoder
  {
    private void WriteHeader(byte command, byte mode, byte level, string key)
    {
      short headerLength = 3;
      if (mode == 0)
      {
        headerLength += 10;
      }
      short pos = 0;
      BuildHeader(ref pos, headerLength, 82, 1);
      ((byte[])Buffer2)[(int)pos] = command;
      ((byte[])Buffer2)[pos + 1] = mode;
      ((byte[])Buffer2)[pos + 2] = level;
      if (mode == 0)
      {
        for (short i = 0; i < 10; i++)
        {
          ((byte[])Buffer2)[pos + 3 + i] = (byte)key[i];
        }
      }
      pos += headerLength;
      ushort checksum = ComputeChecksum2(headerLength);
      WriteUInt16(pos, checksum);
    }

    public short PrepareBlock(byte command, byte mode, byte level, string key, ref uint blkLen, ref uint ssiLen, ref uint baLen, ref byte chType)
    {
      WriteHeader(command, mode, level, key);
      ApplyLinkParams();
      TransmitFrame(true, ((LINK_PARAMS_TYPE)LinkParams).maxRetry, 82, 0, 1);
      if (LinkState != 0)
      {
        return LinkState;
      }
      ushort pos = (ushort)(FrameOffset + 1 + 14);
      blkLen = ReadUInt32At((byte)pos);
      ssiLen = ReadUInt32At((byte)(pos + 4));
      baLen = ReadUInt32At((byte)(pos + 8));
      chType = ((byte[])Buffer)[pos + 12];
      return 0;
    }

    private bool IsValidLevel(byte level)
    {
      bool result = false;
      if (level >= 1 && level <= 99)
      {
        result = true;
      }
      return result;
    }

    public short ExportFpsRecords(LINK_PARAMS_TYPE parameters, string folder, byte mode, byte level, string key, ref ushort recordsRead)
    {
      if (!IsValidLevel(level))
      {
        return 2027;
      }
      LinkParams = parameters;
      byte command = 31;
      recordsRead = 0;

      short result = ValidateRequest();
      if (result != 0)
      {
        return result;
      }

      result = PrepareBlock(command, mode, level, key, ref totalLength, ref Offset, ref EndOffset, ref blockAlign);
      if (result != 0)
      {
        ShutdownPort();
        return result;
      }
      if (totalLength == 0)
      {
        ShutdownPort();
        return 1009;
      }

      string levelText = level.ToString();
      if (levelText.Length < 2)
      {
        levelText = "0" + levelText;
      }

      string sysNo = ((LINK_PARAMS_TYPE)LinkParams).sysNo.ToString();
      bool isNew = false;
      if (mode == 2)
      {
        OutputPath = string.Concat(new string[] { folder, "new_fps_", sysNo, "_", levelText, ".txt" });
        isNew = true;
      }
      else if (mode == 1)
      {
        OutputPath = string.Concat(new string[] { folder, "fps_", sysNo, "_", levelText, ".txt" });
      }
      else if (mode == 3)
      {
        OutputPath = string.Concat(new string[] { folder, "pc_fps_", sysNo, "_", levelText, ".txt" });
      }
      else
      {
        OutputPath = string.Concat(folder, "pers_fps_", sysNo, ".txt");
      }
      byte align = blockAlign;

      result = CreateOutputFile();
      if (result != 0)
      {
        ShutdownPort();
        return result;
      }

      if (((LINK_PARAMS_TYPE)LinkParams).chType == 10 && ((LINK_PARAMS_TYPE)LinkParams).blkLen > 960)
      {
        ((LINK_PARAMS_TYPE)LinkParams).blkLen = 960;
      }
      if (ValidateLinkType())
      {
        if (((LINK_PARAMS_TYPE)LinkParams).blkLen > 1400)
        {
          ((LINK_PARAMS_TYPE)LinkParams).blkLen = 1400;
        }
      }
      else if (((LINK_PARAMS_TYPE)LinkParams).blkLen > 1800)
      {
        ((LINK_PARAMS_TYPE)LinkParams).blkLen = 1800;
      }
      ((LINK_PARAMS_TYPE)LinkParams).blkLen = (ushort)(((LINK_PARAMS_TYPE)LinkParams).blkLen / align * align);

      if (Offset > EndOffset)
      {
        ShutdownPort();
        return 2002;
      }

      uint address = Offset;
      ushort blockNo = 1;
      uint received = 0u;
      while (recordsRead < totalLength)
      {
        uint remaining = (totalLength - recordsRead) * align;
        ushort length;
        if (remaining <= ((LINK_PARAMS_TYPE)LinkParams).blkLen)
        {
          length = (ushort)remaining;
        }
        else
        {
          length = ((LINK_PARAMS_TYPE)LinkParams).blkLen;
        }

        result = ParseResponse(command, blockNo, address, ref length, true, isNew, ref received);
        if (result == 0 && Channel2.Mode != 0)
        {
          result = Channel2.Mode;
        }
        if (result != 0)
        {
          ShutdownPort();
          return result;
        }

        ushort dataPos = (ushort)(FrameOffset + 1 + 14 + 10);
        ushort recordCount = (ushort)(length / align);
        result = WriteRecordLines(align, dataPos, recordCount);
        if (result != 0)
        {
          ShutdownPort();
          return result;
        }

        recordsRead = (ushort)(recordsRead + recordCount);
        address += recordCount;
        blockNo++;
        if (address >= EndOffset)
        {
          break;
        }
      }

      WriteHeader(address, 7, command, true, 0);
      ShutdownPort();
      return result;
    }
  }
}
