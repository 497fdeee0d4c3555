namespace App.FileTransfer {
  using System;
  using System.Linq;
  using System.Runtime.CompilerServices;
  using System.Windows.Forms;
  using ixreRel.NetTypes;


  internal partial class RecordConverter : BlockTransfer.DateCodec {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public short ResolveFirmwareFile(LINK_PARAMS_TYPE link, string basePath) {
      short result;
      string extension;
      string prefix;
      string directory;
      string variant;
      string fileName;
      uint size;
      bool supported;
      string[] parts;
      result = 0;
      size = 0u;

      supported = link.hwType == 8 || link.hwType == 9 || link.hwType == 13
        || link.hwType == 14 || link.hwType == 15 || link.hwType == 16;
      if (!supported) {
        return 55;
      }

      variant = "";
      directory = string.Concat("/tmp/x/", variant);
      prefix = "fp";
      extension = "dat";

      parts = new string[5];
      parts[0] = basePath;
      parts[1] = variant;
      parts[2] = prefix;
      parts[3] = ".";
      parts[4] = extension;
      fileName = string.Concat(parts);
      result = TransferBlock(link, fileName, 23, variant, directory, prefix, extension, ref size, true);
      return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public short ResolveFirmwareImage(LINK_PARAMS_TYPE link, string basePath, byte blockType) {
      short status;
      string extension = "";
      string remoteName = "";
      string directory = "";
      string variant = "";
      string sourceName = "";
      string fileName;
      uint size = 0u;
      int hardware;
      bool isController;

      LinkParams = link;
      status = GetResultCode();
      if (status != 0) {
        return status;
      }

      if (((LINK_PARAMS_TYPE)LinkParams).hwType != 12) {
        status = DecodeHeader();
        if (status != 0) {
          Shutdown();
          return status;
        }
      }

      hardware = ((LINK_PARAMS_TYPE)LinkParams).hwType;
      isController = hardware == 11 || hardware == 12;
      if (!isController) {
        if (InterframeGap != 1 && InterframeGap != 2) {
          Shutdown();
          return 2046;
        }
        if (ParityMode != 1 && ParityMode != 2) {
          Shutdown();
          return 2047;
        }
      }

      switch (blockType) {
        case 10: {
          if (hardware == 11) {
            sourceName = "pw1700f.x15";
            remoteName = "pw1700f.x15";
            directory = "";
          } else if (ParityMode == 1 && LengthField == 1600) {
            sourceName = "x123";
            remoteName = "x1230";
            directory = "/root/pwx/";
          } else if (ParityMode == 1 && LengthField == 1610) {
            sourceName = "z123";
            remoteName = "z1230";
            directory = "/root/pwx/";
          } else if (ParityMode == 2) {
            sourceName = (InterframeGap == 1) ? "j123_1600" : "j123_1650";
            remoteName = "j1230";
            directory = "/root/pwx/";
          }
          break;
        }
        case 11:
        case 16:
        case 17:
        case 18:
        case 19: {
          break;
        }
        case 12: {
          remoteName = "x1270";
          sourceName = "x127";
          directory = "/root/pwx/";
          break;
        }
        case 13: {
          remoteName = "x1250";
          sourceName = "x125";
          directory = "/opt/pwx/";
          break;
        }
        case 14: {
          if (isController) {
            sourceName = "im1700.x15";
            remoteName = "im1700.x15";
            directory = "";
          } else {
            remoteName = "x1240";
            sourceName = "x124";
            directory = "/opt/pwx/";
          }
          break;
        }
        case 15: {
          remoteName = "x1260";
          sourceName = "x126";
          directory = "/home/pwx/";
          break;
        }
        case 20: {
          if (InterframeGap == 1 && LengthField == 1600) {
            sourceName = "x200";
            remoteName = "iox_x80.d80";
            directory = "/tmp/x/";
          } else if (InterframeGap == 2) {
            sourceName = "j200";
            remoteName = "ioj_x80.d80";
            directory = "/tmp/x/";
          } else if (InterframeGap == 1 && LengthField == 1610) {
            sourceName = "z200";
            remoteName = "io1610_x80.d80";
            directory = "/tmp/x/";
          }
          break;
        }
        case 53: {
          remoteName = "zlogo";
          sourceName = "zlogo";
          directory = "/tmp/x/";
          break;
        }
        case 54:
        case 55: {
          sourceName = "pw213.x15";
          remoteName = "pw213.x15";
          directory = "";
          break;
        }
        case 56: {
          if (isController) {
            sourceName = "fn1700.x15";
            remoteName = "fn1700.x15";
            directory = "";
          }
          break;
        }
        default: {
          break;
        }
      }

      fileName = string.Concat(basePath, sourceName);
      status = TransferBlock(link, fileName, blockType, variant, directory, remoteName, extension, ref size, false);
      return status;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private ushort ParseDateCode(string code) {
      DATE_TYPE date = default(DATE_TYPE);
      date.y = Convert.ToInt16(code.Substring(0, 2));
      date.m = Convert.ToInt16(code.Substring(2, 2));
      date.d = Convert.ToInt16(code.Substring(4, 2));
      date.y = (short)(date.y + 2000);
      return PackDate(date);
    }
  }
}
