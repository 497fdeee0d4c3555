/*
 * Picks the source file name, target directory and target file name for a requested file kind and
 * passes them to ExecuteTransfer. ResolveFirmwareCode stores the parameters in LinkParams and runs
 * ValidateRequest, then ParseFrame unless hwType is 12, before it reads ByteAt107, ByteAt108 and
 * WordAt87, so these reads depend on that order. Any nonzero status ends the method early.
 * ParseDateCode turns six text characters into a packed date.
 */
namespace LinkTransfer
{
    internal partial class BlockTransfer : App.Framing.FrameEncoder
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short ResolveFirmwareCode(ixreRel.NetTypes.LINK_PARAMS_TYPE parameters, string baseName, byte fileKind)
        {
            short result;
            // Passed by reference to ExecuteTransfer; its value afterwards is not used here.
            uint transferred = 0;

            // With feature 728 on, none of the steps below run: no validation, no frame parsing
            // and no file-kind lookup, and ExecuteTransfer receives null for most of the target
            // arguments.
            if (FeatureFlags.FeatureFlags.HasFeature(728))
            {
                return ExecuteTransfer(parameters, (string)ConcatTwoStrings(baseName, null), fileKind, null, "", null, null, ref transferred, false);
            }

            // These stay empty when fileKind matches no case, or matches a case but none of its
            // branches. ExecuteTransfer then gets baseName joined with an empty suffix.
            string suffix = "";
            string targetFile = "";
            string targetPath = "";

            LinkParams = parameters;
            // On failure here the method returns without calling ShutdownPort, unlike the later
            // failures.
            result = ValidateRequest();
            if (result != 0)
            {
                return result;
            }

            // hwType 12 skips ParseFrame, so the byte and word values read later are not refreshed
            // by this call.
            if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType != 12)
            {
                result = ParseFrame();
                if (result != 0)
                {
                    ShutdownPort();
                    return result;
                }
            }

            var hwType = ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType;
            // For hwType other than 11 and 12, ByteAt107 and ByteAt108 must each be 1 or 2.
            // Otherwise the port is shut and 2046 or 2047 is returned.
            if (hwType != 11 && hwType != 12)
            {
                if (ByteAt107 != 1 && ByteAt107 != 2)
                {
                    ShutdownPort();
                    return 2046;
                }
                if (ByteAt108 != 1 && ByteAt108 != 2)
                {
                    ShutdownPort();
                    return 2047;
                }
            }

            switch (fileKind)
            {
                case 10:
                    // hwType 11 wins first and gets no target path. With hwType 12 none of the
                    // ByteAt108 values were checked above. Example: ByteAt108 = 2 and ByteAt107 =
                    // 1 give suffix j123_1600 and target j1230 in /root/pwx/.
                    if (hwType == 11)
                    {
                        suffix = "pw1700f.x15";
                        targetFile = "pw1700f.x15";
                    }
                    else if (ByteAt108 == 1 && WordAt87 == 1600)
                    {
                        suffix = "x123";
                        targetFile = "x1230";
                        targetPath = "/root/pwx/";
                    }
                    else if (ByteAt108 == 1 && WordAt87 == 1610)
                    {
                        suffix = "z123";
                        targetFile = "z1230";
                        targetPath = "/root/pwx/";
                    }
                    else if (ByteAt108 == 2)
                    {
                        suffix = ByteAt107 == 1 ? "j123_1600" : "j123_1650";
                        targetFile = "j1230";
                        targetPath = "/root/pwx/";
                    }
                    break;
                case 12:
                    suffix = "x127";
                    targetFile = "x1270";
                    targetPath = "/root/pwx/";
                    break;
                case 13:
                    suffix = "x125";
                    targetFile = "x1250";
                    targetPath = "/opt/pwx/";
                    break;
                case 14:
                    if (hwType == 11 || hwType == 12)
                    {
                        suffix = "im1700.x15";
                        targetFile = "im1700.x15";
                    }
                    else
                    {
                        suffix = "x124";
                        targetFile = "x1240";
                        targetPath = "/opt/pwx/";
                    }
                    break;
                case 15:
                    suffix = "x126";
                    targetFile = "x1260";
                    targetPath = "/home/pwx/";
                    break;
                case 20:
                    // ByteAt107 = 2 matches whatever WordAt87 holds. ByteAt107 = 1 needs WordAt87
                    // to be 1600 or 1610.
                    if (ByteAt107 == 1 && WordAt87 == 1600)
                    {
                        suffix = "x200";
                        targetFile = "iox_x80.d80";
                        targetPath = "/tmp/x/";
                    }
                    else if (ByteAt107 == 2)
                    {
                        suffix = "j200";
                        targetFile = "ioj_x80.d80";
                        targetPath = "/tmp/x/";
                    }
                    else if (ByteAt107 == 1 && WordAt87 == 1610)
                    {
                        suffix = "z200";
                        targetFile = "io1610_x80.d80";
                        targetPath = "/tmp/x/";
                    }
                    break;
                case 53:
                    suffix = "zlogo";
                    targetFile = "zlogo";
                    targetPath = "/tmp/x/";
                    break;
                // Kinds 54 and 55 map to the same file.
                case 54:
                case 55:
                    suffix = "pw213.x15";
                    targetFile = "pw213.x15";
                    break;
                case 56:
                    // Other hwType values leave all three names empty.
                    if (hwType == 11 || hwType == 12)
                    {
                        suffix = "fn1700.x15";
                        targetFile = "fn1700.x15";
                    }
                    break;
            }

            string sourceFile = (string)ConcatTwoStrings(baseName, suffix);
            return ExecuteTransfer(parameters, sourceFile, fileKind, "", targetPath, targetFile, "", ref transferred, false);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private ushort ParseDateCode(string text)
        {
            ixreRel.NetTypes.DATE_TYPE date = default(ixreRel.NetTypes.DATE_TYPE);
            // Characters 0–1 give the year, 2–3 the month and 4–5 the day. Adding 2000 maps
            // two-digit years 00–99 onto 2000–2099.
            date.y = ParseByte(GetSubstring(text, 0, 2));
            date.m = ParseByte(GetSubstring(text, 2, 2));
            date.d = ParseByte(GetSubstring(text, 4, 2));
            date.y = (short)(date.y + 2000);
            return PackDate(date);
        }
    }
}
