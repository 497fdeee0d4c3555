/*
 * Builds source and destination paths for three kinds of file (a numbered JPEG photo, a face pool
 * photo and a fixed temp data file) and hands each to the shared ExecuteTransfer, with directory,
 * subfolder, base name and extension passed separately. Feature flags and d.hwType pick the folder
 * layout, or return a numeric status before any transfer. Each method returns ExecuteTransfer's
 * status unchanged.
 */
using System.Runtime.CompilerServices;
using ixreRel;

namespace LinkTransfer
{
    internal partial class BlockTransfer : App.Framing.FrameEncoder
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short ResolvePhotoFile(NetTypes.LINK_PARAMS_TYPE d, string m, byte o, string y)
        {
            string ba, bb, bc, bd, be, bf;

            uint bh = 0;

            byte bi;

            string[] bl;

            bd = null;

            // With feature 720 set, bd stays null, and C# concatenation treats null as empty, so
            // bc is just the photo root.
            if (FeatureFlags.FeatureFlags.HasFeature(720))
            {
                bc = "/media/disk/ph/" + bd;
            }
            else
            {
                bool legacy = d.hwType == 8 || d.hwType == 13 || d.hwType == 9 || d.hwType == 15;
                // These hardware types use a flat photo folder with an empty subfolder.
                if (legacy)
                {
                    bd = "";
                    bc = "/home/miritec/photo/" + bd;
                }
                else
                {
                    // Other types need a per-level subfolder, and o must pass IsValidLevel or the
                    // call returns 2027.
                    if (!IsValidLevel(o))
                    {
                        return 2027;
                    }
                    bd = "ph_" + PadNumber(o, 2) + "/";
                    bc = "/media/disk/ph/" + bd;
                }
            }

            bf = y;
            // Left-pads y with zeros to ten characters; for example, "123" gives base name
            // "ph_0000000123". Longer values pass unchanged.
            if (y.Length < 10)
            {
                bi = (byte)y.Length;
                while (bi < 10)
                {
                    bf = "0" + bf;
                    bi++;
                }
            }

            bb = "ph_" + bf;
            ba = "jpg";

            bl = new string[5];
            bl[0] = m;
            bl[1] = bd;
            bl[2] = bb;
            bl[3] = ".";
            bl[4] = ba;
            // Source name is m, then the subfolder, base name and ".jpg".
            be = string.Concat(bl);

            return ExecuteTransfer(d, be, 28, bd, bc, bb, ba, ref bh, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short ResolveFacePoolFile(NetTypes.LINK_PARAMS_TYPE d, string m, string o)
        {
            string as_1, bb, bc;

            uint bg = 0;

            if (d.hwType == 16)
            {
                return 2009;
            }

            bb = "";
            as_1 = "";
            // No subfolder or extension, so o serves as both source suffix and file name.
            bc = m + o;

            return ExecuteTransfer(d, bc, 28, bb, "/data/miritec/face_pool/photos/", o, as_1, ref bg, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short ResolveTempFile(NetTypes.LINK_PARAMS_TYPE d, string m)
        {
            string as_1, ba, bb, bc, y;

            uint bi = 0;

            string[] bl;

            bb = null;

            // Without feature 724, only the listed types proceed and others get 55. With it, bb
            // stays null and the temp root is used as is.
            if (!FeatureFlags.FeatureFlags.HasFeature(724))
            {
                bool supported = d.hwType == 8 || d.hwType == 9 || d.hwType == 13 || d.hwType == 14 || d.hwType == 15 || d.hwType == 16;
                if (!supported)
                {
                    return 55;
                }
                bb = "";
            }

            ba = "/tmp/x/" + bb;
            as_1 = "fp";
            y = "dat";

            bl = new string[5];
            bl[0] = m;
            bl[1] = bb;
            bl[2] = as_1;
            bl[3] = ".";
            bl[4] = y;
            bc = string.Concat(bl);

            return ExecuteTransfer(d, bc, 23, bb, ba, as_1, y, ref bi, true);
        }
    }
}
