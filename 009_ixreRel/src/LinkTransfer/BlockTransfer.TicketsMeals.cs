/*
 * Prepares ticket, meal, footer and image files and sends each to a remote device over a link.
 * Ticket and meal exports first build a local .dat file unless a feature flag is present. They
 * then pick a remote directory from the hardware type and pass the local path to ExecuteTransfer
 * with a numeric file kind. ConvertMeals reads meals.txt and turns each accepted line into a
 * 9-byte record. It reserves a 16-byte header first and fills it in once all records are written.
 * Footer and image exports send an existing file unchanged to a fixed directory.
 */
using System.IO;
namespace LinkTransfer
{
  partial class BlockTransfer :
   App.Framing.FrameEncoder {
    public short ExportTicket(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams, string folder, byte mode)
    {
      short status;
      uint size = 0;
      string remoteName = null;
      string remoteDir;
      // With the feature present, LoadTickets is skipped and remoteName stays null instead of
      // empty; ExecuteTransfer receives whichever value results.
      if (!FeatureFlags.FeatureFlags.HasFeature(768)) {
        status = LoadTickets(folder, mode);
        if (status != 0) {
          return status;
        }
        remoteName = "";
      }
      // hwType 16 selects the /data-prefixed directory; every other value uses the /home path.
      if (linkParams.hwType == 16) {
        remoteDir = "/data/pwx/home/misc/";
      } else {
        remoteDir = "/home/pwx/misc/";
      }
      string localPath = (string) ConcatTwoStrings(folder, "ticket.dat");
      status = ExecuteTransfer(linkParams, localPath, 44, remoteName, remoteDir, "ticket", "dat", ref size, true);
      return status;
    }

    private short ConvertMeals(string folder, byte mode)
    {
      short status = 0;
      // Only the first 9 of these 100 bytes are filled and written per record.
      byte[] record = new byte[100];
      // Written as 16 zero bytes before the first record to reserve space, then overwritten after
      // the loop once checksum and length are known.
      byte[] header = new byte[16];
      uint checksum = 0;
      bool firstRecord = true;
      ushort dataLength = 0;
      ushort position;
      ushort dateCode;
      ushort value;
      string line;
      string field;
      try {
        sourceStream = new FileStream((string) ConcatTwoStrings(folder, "meals.txt"), FileMode.Open, FileAccess.Read);
        sourceReader = new StreamReader((Stream) sourceStream);
      } catch {
        return 2003;
      }
      try {
        outputStream = new FileStream((string) ConcatTwoStrings(folder, "meals.dat"), FileMode.Create);
        outputWriter = new BinaryWriter((Stream) outputStream);
      } catch {
        // The already-open source is closed before returning 2000; failing to open the source
        // returns 2003 with nothing to close.
        CloseReader(sourceReader);
        CloseStream(sourceStream);
        return 2000;
      }
      try {
        while ((line = (string) ReadLineFrom(sourceReader)) != null) {
          CurrentLine = line;
          // A line is used only if it is exactly 27 characters long and does not start with a
          // space or '/'.
          if (GetStringLength4(line) != 27) {
            continue;
          }
          if (GetCharAt4(line, 0) == ' ' || GetCharAt4(line, 0) == '/') {
            continue;
          }
          // Layout: columns 0-5 give a 2-byte date code, 7-8 one byte, 10-14 a 2-byte value, 16
          // one byte, 18-20 one byte, 22-26 a 2-byte value, totalling 9 bytes. Each 2-byte value
          // is written low byte first, so 1000 becomes 232 then 3.
          position = 0;
          try {
            field = (string) GetSubstring(line, 0, 6);
            dateCode = ParseDateCode(field);
            record[position++] = (byte) (dateCode % 256);
            record[position++] = (byte) (dateCode / 256);
            field = (string) GetSubstring(line, 7, 2);
            record[position++] = ParseByte(field);
            field = (string) GetSubstring(line, 10, 5);
            value = ParseUInt16(field);
            record[position++] = (byte) (value % 256);
            record[position++] = (byte) (value / 256);
            field = (string) GetSubstring(line, 16, 1);
            record[position++] = ParseByte(field);
            field = (string) GetSubstring(line, 18, 3);
            record[position++] = ParseByte(field);
            field = (string) GetSubstring(line, 22, 5);
            value = ParseUInt16(field);
            record[position++] = (byte) (value % 256);
            record[position++] = (byte) (value / 256);
          } catch {
            // A bad field stops reading with 2004, but records already written still get a header
            // below.
            status = 2004;
            break;
          }
          if (firstRecord) {
            WriteBytes(outputWriter, header, 0, 16);
            firstRecord = false;
          }
          // The checksum adds the 9 bytes of every written record; three records add 27 bytes to
          // it and to dataLength.
          for (byte index = 0; index < 9; index++) {
            checksum += record[index];
          }
          WriteBytes(outputWriter, record, 0, 9);
          dataLength += 9;
        }
      } catch {
        status = 2004;
      }
      // With no record written, it returns 2004 and writes no header.
      if (dataLength == 0) {
        ReleaseResources();
        return 2004;
      }
      // WriteHeader builds the header from mode, checksum, length and kind 41. The seek back to
      // offset 0 then replaces the zero placeholder.
      WriteHeader(ref header, mode, checksum, dataLength, 0, 41);
      SeekStream(outputStream, 0L, SeekOrigin.Begin);
      WriteBytes(outputWriter, header, 0, 16);
      ReleaseResources();
      return status;
    }

    public short ExportMeals(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams, string folder, byte mode)
    {
      short status;
      uint size = 0;
      string remoteName = null;
      string remoteDir;
      if (!FeatureFlags.FeatureFlags.HasFeature(772)) {
        status = ConvertMeals(folder, mode);
        if (status != 0) {
          return status;
        }
        remoteName = "";
      }
      if (linkParams.hwType == 16) {
        remoteDir = "/data/pwx/home/misc/";
      } else {
        remoteDir = "/home/pwx/misc/";
      }
      string localPath = (string) ConcatTwoStrings(folder, "meals.dat");
      status = ExecuteTransfer(linkParams, localPath, 41, remoteName, remoteDir, "meals", "dat", ref size, true);
      return status;
    }

    public short ExportFooter(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams, string folder, string fileName)
    {
      uint size = 0;
      // The remote name is built from the base name plus the fixed extension "ftr", while the
      // local path keeps fileName as given.
      string baseName = (string) GetFileNameWithoutExtension(fileName);
      string localPath = (string) ConcatTwoStrings(folder, fileName);
      return ExecuteTransfer(linkParams, localPath, 60, "", "/pw_tmp14/", baseName, "ftr", ref size, true);
    }

    public short ExportImage(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams, string folder, string fileName)
    {
      uint size = 0;
      string baseName = (string) GetFileNameWithoutExtension(fileName);
      string localPath = (string) ConcatTwoStrings(folder, fileName);
      return ExecuteTransfer(linkParams, localPath, 61, "", "/pw_tmp14/", baseName, "jpg", ref size, true);
    }
  }
}
