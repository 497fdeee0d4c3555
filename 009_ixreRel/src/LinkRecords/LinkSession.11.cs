/*
 * Builds one space-separated record line from the session's fields and appends it to a text log,
 * with the remaining static helpers each casting their object arguments to a stream, reader,
 * writer or string and forwarding to a single .NET call. WriteLog either opens filePath itself and
 * closes it afterwards, or writes to a logWriter the caller already holds open. The static
 * constructor runs InitializeCore once, before the type is first used.
 */
namespace LinkRecords
{
    internal partial class LinkSession : App.Framing.FrameEncoder
    {
        /// <summary>
        /// With openAndClose true, the method opens, writes and closes the file. With false,
        /// logWriter must already be open, and it is left open.
        /// </summary>
        private void WriteLog(bool openAndClose)
        {
            string line;
            bool keepOpen;
            // When feature 596 is set, the method returns before touching the file or waitSeconds.
            if (global::FeatureFlags.FeatureFlags.HasFeature(596))
            {
                return;
            }
            keepOpen = !openAndClose;
            if (!keepOpen)
            {
                // waitSeconds stays 60 while the file is opened and written, and drops to 0 only
                // after the line is written.
                waitSeconds = 60;
                try {
                    outputStream = new System.IO.FileStream((string)filePath, System.IO.FileMode.Append);
                    logWriter = new System.IO.StreamWriter((System.IO.Stream)outputStream);
                }
                catch
                {
                    // If the file cannot be opened, the method returns without writing anything,
                    // and waitSeconds is left at 60.
                    return;
                }
            }
            // The fields are card number (width 8), date, time, IoType (width 3), sysNo (width 2)
            // and SpecialCode (width 1), joined by single spaces with no trailing space.
            line = (string)ConcatPair(PadNumber(CardNumber, 8), " ");
            line = (string)ConcatThree2(line, FormatDate(recordDate), " ");
            line = (string)ConcatThree2(line, FormatTime(TimeOfDay), " ");
            line = (string)ConcatThree2(line, PadNumber(IoType, 3), " ");
            line = (string)ConcatThree2(line, PadNumber(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, 2), " ");
            line = (string)ConcatPair(line, PadNumber(SpecialCode, 1));
            WriteTextLine(logWriter, line);
            waitSeconds = 0;
            // The caller owns a writer it passed in open, so it is not closed here.
            if (keepOpen)
            {
                return;
            }
            // The writer is closed before the stream beneath it.
            CloseTextWriter(logWriter);
            CloseStream(outputStream);
        }

        static LinkSession() => InitializeCore();

        internal static void Initialize2()
        {
            global::Diagnostics.Bootstrapper.Flush();
        }

        internal static bool IsEnabled4()
        {
            return true;
        }

        internal static bool IsSuppressed()
        {
            return false;
        }

        /// <summary>
        /// Passing an object of the wrong type throws InvalidCastException, as in every cast helper
        /// here.
        /// </summary>
        internal static long GetStreamLength(object d)
        {
            return ((System.IO.Stream)d).Length;
        }

        internal static long SeekStream(object d, long m, System.IO.SeekOrigin o)
        {
            return ((System.IO.Stream)d).Seek(m, o);
        }

        internal static void CloseBinaryWriter(object d)
        {
            ((System.IO.BinaryWriter)d).Close();
        }

        internal static void CloseStream(object d)
        {
            ((System.IO.Stream)d).Close();
        }

        internal static void WriteByte(object d, byte m)
        {
            ((System.IO.BinaryWriter)d).Write(m);
        }

        internal static System.DateTime GetCurrentTime()
        {
            // Returns local time, not UTC.
            return System.DateTime.Now;
        }

        internal static object ConcatFour(object d, object m, object o, object y)
        {
            // string.Concat treats a null argument as empty.
            return string.Concat((string)d, (string)m, (string)o, (string)y);
        }

        internal static object ConcatAll(object d)
        {
            return string.Concat((string[])d);
        }

        internal static object ConcatPair(object d, object m)
        {
            return string.Concat((string)d, (string)m);
        }

        internal static void Pause(int d)
        {
            // The argument is in milliseconds.
            System.Threading.Thread.Sleep(d);
        }

        internal static void DeleteFile(object d)
        {
            // File.Delete does not throw when the file is absent.
            System.IO.File.Delete((string)d);
        }

        internal static void CloseBinaryReader(object d)
        {
            ((System.IO.BinaryReader)d).Close();
        }

        internal static byte ReadNextByte(object d)
        {
            return ((System.IO.BinaryReader)d).ReadByte();
        }

        internal static void CloseTextWriter(object d)
        {
            ((System.IO.TextWriter)d).Close();
        }

        internal static bool AreEqual(object d, object m)
        {
            // Compares strings by value, and two nulls are equal.
            return (string)d == (string)m;
        }

        internal static object ConcatThree2(object d, object m, object o)
        {
            return string.Concat((string)d, (string)m, (string)o);
        }

        internal static void WriteTextLine(object d, object m)
        {
            ((System.IO.TextWriter)d).WriteLine((string)m);
        }

        internal static void InitializeCore()
        {
            global::ResourceProtection.ResourceDecryptor.Initialize();
        }
    }
}
