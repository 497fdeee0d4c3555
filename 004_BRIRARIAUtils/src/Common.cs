/*
 * Static helpers shared by a hardware-clock Windows service and its manager UI. They cover string
 * and number cleanup, Persian-calendar date text, gzip compression of byte arrays and files, image
 * conversion and resizing, and a small numeric input dialog. They also encrypt connection strings
 * through Crypto and create SQL Server procedures and tables that read per-year databases. Shared
 * state is limited to lock objects, one PersianCalendar instance, settable settings properties,
 * and message strings read from DaldeTixResource. Compress and Decompress are a pair: Decompress
 * expects the 4-byte length header that Compress puts in front. Each SQL builder runs its drop and
 * create batches on the caller's SqlCommand, so that command needs an open connection first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BRIRARIA.DataAccessLayer.Hardware;

namespace BRIRARIA.Utils
{
    using Crypto = Briraria.LockAdaptor.Common.Crypto;

    /// <summary>
    /// Holder for static helpers; MyProperty and GetExePath are its only instance members, so most
    /// callers never create a Common.
    /// </summary>
    public class Common
    {
        public const string Encryptpass = "ENCRYPTION_PASSPHRASE";

        #region api
        /// <summary>
        /// Win32 PlaySound from winmm, called with a file path or resource name and a combination
        /// of PlaySoundFlags; SetLastError lets a caller read Marshal.GetLastWin32Error after a
        /// false return.
        /// </summary>
        [DllImport("winmm.DLL", EntryPoint = "PlaySound", SetLastError = true, CharSet = CharSet.Unicode, ThrowOnUnmappableChar = true)]
        private static extern bool PlaySound(string szSound, IntPtr hMod, PlaySoundFlags flags);
        /// <summary>
        /// Flag values are passed straight to PlaySound, so combine them with bitwise OR, for
        /// example SND_FILENAME | SND_ASYNC to play a file without blocking.
        /// </summary>
        [Flags]
        private enum PlaySoundFlags
        {
            SND_SYNC = 0x0000,
            SND_ASYNC = 0x0001,
            SND_NODEFAULT = 0x0002,
            SND_LOOP = 0x0008,
            SND_NOSTOP = 0x0010,
            SND_NOWAIT = 0x00002000,
            SND_FILENAME = 0x00020000,
            SND_RESOURCE = 0x00040004
        }
        #endregion
        /// <summary>
        /// Despite its name, this removes every occurrence of each listed string anywhere in str,
        /// not only at the ends. For example, "\"C:\\svc\\a.exe\"" with { "\"" } becomes
        /// C:\svc\a.exe. Null or empty input returns string.Empty before charToTrim is touched;
        /// otherwise charToTrim must not be null.
        /// </summary>
        public static string TrimAll(string str, List<string> charToTrim, bool toUpperResult = false)
        {
            if (string.IsNullOrEmpty(str))
                return string.Empty;

            // Removals run in list order and each one works on the result of the one before, so a
            // later entry can match text that an earlier removal joined together.
            charToTrim.ForEach(chr => str = str.Replace(chr, string.Empty));

            if (!toUpperResult)
                return str;
            return str.ToUpper();
        }

        public enum DownLoadTypeFromDB
        {
            Version = 0,
            Manager = 1,
            Service = 2,
            HasPermissionUpdate = 3,
            ServiceUpdated = 4,
            ServiceVersion = 5
        }
        /// <summary>
        /// Value type: assigning or passing a ServiceItems copies every field, so changing a copy,
        /// such as an item read from a list, doesn't change the original.
        /// </summary>
        public struct ServiceItems
        {
            public int Id;
            public int Port;
            public string ServiceName;
            public string IpAddress;
            public bool IsActive;
            public string AliasName;
            public string ConnectionString;
            public string ClockPushData;
        }

        private static bool _activeLog = false;
        /// <summary>
        /// Serializes Log calls so that threads in this process don't open Log.txt for append at
        /// the same time.
        /// </summary>
        private static object _logLock = new object();
        /// <summary>
        /// Starts null and is filled lazily by NavySetDateTimeLock; read the property rather than
        /// this field so you never lock on null.
        /// </summary>
        public static object _navySetDateTimeLock = null;
        /// <summary>
        /// Public lock objects for other classes to coordinate on; nothing in this class locks on
        /// these five.
        /// </summary>
        public static object DateTimeLock = new object();
        public static object IsEmptyLock = new object();
        public static object GetRecordLock = new object();
        public static object NextRecordLock = new object();
        public static object _lastCRecordLock = new object();

        public static string ReadfromExcelFile_ImagePath { get; set; }
        public static string ReadfromExcelFile_ExcelFullName { get; set; }
        public static string ReadfromExcelFile_ExcelSheetName { get; set; }
        public static bool ReadfromExcelFile_ContinueAutomatically { get; set; }
        /// <summary>
        /// Stays null until some caller assigns the running service's version.
        /// </summary>
        public static Version ServiceVersion { get; set; } = null;

        public static string DatabaseName
        {
            get { return "EOSDB"; }
        }

        public static object FrmService { get; set; }

        /// <summary>
        /// Lazy creation without a lock. If two threads race, CompareExchange stores only the first
        /// new object and the other thread's object is discarded, so every caller gets the same
        /// instance.
        /// </summary>
        public static object NavySetDateTimeLock
        {
            get
            {
                if (_navySetDateTimeLock == null)
                    System.Threading.Interlocked.CompareExchange(ref _navySetDateTimeLock, new object(), null);
                return _navySetDateTimeLock;
            }
        }

        public static bool IsValidPersonMethodType { get; set; } = false;

        /// <summary>
        /// One calendar instance shared by every GetShamsiDate call.
        /// </summary>
        private static PersianCalendar _persianCalendar = new PersianCalendar();
        public static bool IsPersianLanguage { get; set; }
        public static bool SendToWebServiceSettingVisibile { get; set; }

        /// <summary>
        /// این سرویس لیست مجاز های کارت را پشتیبانی نمی کند
        /// </summary>
        public static string Message_DontSupportClockList { get { return DaldeTixResource.NotSupportValidList; } }

        /// <summary>
        /// این سرویس لیست سیاه کارت را پشتیبانی نمی کند
        /// </summary>
        public static string Message_DontSupportBlackList { get { return DaldeTixResource.NotSupportBlackList; } }

        /// <summary>
        /// در حال ارسال کارت
        /// </summary>
        public static string Message_SendingCard { get { return DaldeTixResource.SendingCard; } }

        /// <summary>
        /// ---- شروع بروز آوری سخت افزار ----
        /// </summary>
        public static string StartUpdateHardwareMessage { get { return DaldeTixResource.StartUpdateHardwareMessage; } }

        /// <summary>
        /// +++ موفقیت آمیز بودن آپدیت سخت افزار
        /// </summary>
        public static string EndUpdateHardwareMessageSuccess { get { return DaldeTixResource.EndUpdateHardwareMessageSuccess; } }

        /// <summary>
        /// *** خطا در بروز آوری سخت افزار ***
        /// </summary>
        public static string EndUpdateHardwareMessageFailed { get { return DaldeTixResource.EndUpdateHardwareMessageFailed; } }

        /// <summary>
        /// خطا در ارسال کارت به کلاک
        /// </summary>
        public static string Message_ErrorSendingCardToClock { get { return DaldeTixResource.ErrorSendingCardToClock; } }

        /// <summary>
        /// خطا در ارسال کارت [{0}] به کلاک شماره
        /// </summary>
        public static string Message_ErrorSendingCardToClockForCard { get { return DaldeTixResource.ErrorSendingCardToClockForCard; } }

        /// <summary>
        /// کارت ارسال گردید
        /// </summary>
        public static string Message_SendingCardSuccessfully { get { return DaldeTixResource.SendingCardSuccessfully; } }


        /// <summary>
        /// Set-only switch for the resource culture. The assignment takes effect only while
        /// DaldeTixResource.Culture is still null, so once a culture is set, later assignments are
        /// ignored and the message language stays fixed.
        /// </summary>
        public static CultureInfo Message_SetCulture
        {
            set
            {
                if (DaldeTixResource.Culture == null)
                {
                    DaldeTixResource.Culture = value;
                }
            }
        }
        public int MyProperty { get; set; }

        /// <summary>
        /// Like the getters above, each message getter reads DaldeTixResource at call time, so it
        /// returns text in whatever culture the resource holds at that moment.
        /// </summary>
        public static string Message_SaveRecordErrorOnPRIVALIN { get { return DaldeTixResource.SaveRecordError_PRIVALIN; } }
        public static string Message_SaveRecordErrorOnWinkart { get { return DaldeTixResource.SaveRecordError_Winkart; } }
        public static string Message_SaveRecordErrorOnDbExport { get { return DaldeTixResource.SaveRecordError_DbExport; } }
        public static string Message_SaveRecordErrorOnWebservice { get { return DaldeTixResource.SaveRecordError_WebService; } }
        public static string Message_IOForbidenOnWebService { get { return DaldeTixResource.IOForbiden_WebService; } }
        public static string Message_ResetSetupPasswordSuccessfully { get { return DaldeTixResource.ResetSetupPasswordSuccessfully; } }
        public static string Message_SetDaylightSavingStatusSuccessfully { get { return DaldeTixResource.SetDaylightSavingStatusSuccessfully; } }
        public static string Message_ResetSetupPasswordFailed { get { return DaldeTixResource.ResetSetupPasswordFailed; } }
        public static string Message_SetDaylightSavingStatusFailed { get { return DaldeTixResource.SetDaylightSavingStatusFailed; } }

        public static string DatabaseTableNotPermitToDump { get { return DaldeTixResource.DatabaseTableNotPermitToDump; } }
        public static string RecordDateTimeIsInvalid { get { return DaldeTixResource.RecordDateTimeIsInvalid; } }
        public static string DatabaseTableClockCountWarning { get { return DaldeTixResource.DatabaseTableClockCountWarning; } }
        public static string DatabaseTablePersonCountWarning { get { return DaldeTixResource.DatabaseTablePersonCountWarning; } }

        public static string Message_NotSupportChangeSetupPassword { get { return DaldeTixResource.NotSupportChangeSetupPassword; } }
        public static string Message_NotSupportChangeDaylightSaving { get { return DaldeTixResource.NotSupportChangeDaylightSaving; } }

        /// <summary>
        /// Both stay 0 until the hosting service assigns its own port and id.
        /// </summary>
        public static int ServicePort { get; set; } = 0;
        public static int ServiceId { get; set; } = 0;

        /// <summary>
        /// Sends one ICMP echo with a 2000 ms timeout and returns true only when the reply status
        /// is Success. A timeout, an unreachable host or any thrown exception gives false; a null
        /// ipAddress makes Trim throw, and that is also swallowed into false.
        /// </summary>
        public static bool ChekingIPPing(string ipAddress)
        {
            PingReply reply = null;
            try
            {
                using (Ping ping = new Ping())
                {
                    if (ping != null)
                    {
                        reply = ping.Send(ipAddress.Trim(), 2000);
                        // The status is compared by name: IPStatus.Success.ToString() upper-cased
                        // is "SUCCESS", so every other status value returns false.
                        return reply != null && reply.Status.ToString().ToUpper().Equals("SUCCESS");
                    }
                }
            }
            catch (Exception exc)
            {
                string msg = exc.Message;
            }
            return false;
        }

        /// <summary>
        /// Round-trips through an invariant "yyyy-MM-dd HH:mm:ss" string and parses it back, which
        /// drops fractional seconds: 10:20:30.750 comes back as 10:20:30. A value parsed from text
        /// with no zone also comes back with Kind Unspecified.
        /// </summary>
        public static DateTime FormatDateTimeByCulture(DateTime datetime)
        {
            return Convert.ToDateTime(datetime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
        }


        /// <summary>
        /// Asks WMI for Win32_Service with the given name and returns its PathName with the double
        /// quotes removed. On any failure, errMessage is filled and the result falls back to the
        /// current AppDomain's configuration file path without its extension, so "App.exe.config"
        /// gives "App.exe".
        /// </summary>
        public static string GetWindowsService(string ServiceName, out string errMessage)
        {
            string exePath = string.Empty;
            errMessage = string.Empty;
            try
            {
                // The service name is placed inside single quotes in the WMI object path, so a
                // name containing a quote changes the path and ends up in the catch branch.
                using (ManagementObject wmiService = new ManagementObject("Win32_Service.Name='" + ServiceName + "'"))
                {
                    wmiService.Get();
                    exePath = TrimAll(wmiService["PathName"].ToString(), new List<string>() { "\"" });
                }
            }
            catch (Exception error)
            {
                errMessage = ServiceName + " windows service , " + error.Message;
                // no WMI (Mono): the running service's own exe
                exePath = Path.ChangeExtension(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, null);
            }
            return exePath;
        }

        /// <summary>
        /// Removes all the non numeric characters from passed string
        /// </summary>
        /// <param name="inputString">Input string from which the characters are to be removed</param>
        public static long GetNumericChars(string inputString)
        {
            // Replace all non numeric characters with empty string
            Int64 value = 0;
            // Every non-digit is stripped before parsing, so "a1-b2c3" gives 123 and a minus sign
            // is lost. No digits, or more digits than a long can hold, makes TryParse fail and
            // returns 0. A null input throws from Regex.Replace.
            Int64.TryParse(Regex.Replace(inputString, @"[^\d]", string.Empty), out value);
            return value;
        }

        /// <summary>
        /// Writes a GZip stream of the file to "&lt;dir&gt;\&lt;name&gt;_&lt;yyyyMMdd&gt;.zip" next
        /// to it, so Log.txt becomes Log_&lt;yyyyMMdd&gt;.zip. A second run on the same day
        /// overwrites that output through File.Create. Hidden files and files whose extension is
        /// exactly ".zip" are skipped but still return true; any exception, including a missing
        /// source, returns false.
        /// </summary>
        public static bool FileCompress(string fileFullName)
        {
            try
            {
                FileInfo fileToCompress = new FileInfo(fileFullName);
                // Only the date part of the local time goes into the name, so the output name
                // changes once per day, not per run.
                string destFile = string.Format("{0}\\{1}_{2}{3}", Path.GetDirectoryName(fileToCompress.FullName), Path.GetFileNameWithoutExtension(fileToCompress.FullName), DateTime.Now.Date.ToString("yyyyMMdd"), ".zip");
                // The source is opened before the hidden and extension checks, so a missing or
                // locked file throws here and the method returns false.
                using (FileStream originalFileStream = fileToCompress.OpenRead())
                {
                    // The extension test is case-sensitive and uses the non-short-circuit &, so
                    // both sides are always evaluated; a ".ZIP" file would be compressed again.
                    if ((File.GetAttributes(fileToCompress.FullName) & FileAttributes.Hidden) != FileAttributes.Hidden & fileToCompress.Extension != ".zip")
                    {
                        using (FileStream compressedFileStream = File.Create(destFile))
                        {
                            using (GZipStream compressionStream = new GZipStream(compressedFileStream, CompressionMode.Compress))
                            {
                                originalFileStream.CopyTo(compressionStream);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Normalizes the value first and then takes every part from the Persian calendar. The text
        /// has the form "yyyy/MM/dd - HH:mm:ss", with month 7 and day 5 written as 07 and 05.
        /// Without the time part, the first 10 characters are returned; this works because {0:0000}
        /// always pads the year to four digits.
        /// </summary>
        public static string GetShamsiDate(DateTime curDateTime, bool hasTimeItem = true)
        {
            curDateTime = FormatDateTimeByCulture(curDateTime);
            string shamsiDate = string.Format("{0:0000}/{1:00}/{2:00} - {3:00}:{4:00}:{5:00}", new object[]{
          _persianCalendar.GetYear(curDateTime),
          _persianCalendar.GetMonth(curDateTime),
          _persianCalendar.GetDayOfMonth(curDateTime),
           _persianCalendar.GetHour(curDateTime),
          _persianCalendar.GetMinute(curDateTime),
          _persianCalendar.GetSecond(curDateTime)});
            if (!hasTimeItem)
                return shamsiDate.Substring(0, 10);
            return shamsiDate;
        }

        /// <summary>
        /// Builds a small modal dialog at runtime and returns OK or Cancel. The text box accepts at
        /// most 6 characters, limited to digits, '.' and backspace by textBox_KeyPress. Layout is
        /// based on w = 72, and the form is right-to-left when IsPersianLanguage is set.
        /// </summary>
        public static DialogResult InputBox(string title, string promptText, ref string value)
        {
            int w = 72;
            Form form = new Form();
            form.Font = new Font("Tahoma", 8.0f);
            form.RightToLeft = IsPersianLanguage ? RightToLeft.Yes : RightToLeft.No;
            Label label = new Label();
            TextBox textBox = new TextBox();
            Button buttonOk = new Button();
            Button buttonCancel = new Button();

            form.Text = title;
            label.Text = promptText;
            textBox.Text = value;
            textBox.MaxLength = 6;
            textBox.KeyPress += textBox_KeyPress;

            buttonOk.Text = DaldeTixResource.OK;
            buttonCancel.Text = DaldeTixResource.Cancel;
            buttonOk.DialogResult = DialogResult.OK;
            buttonCancel.DialogResult = DialogResult.Cancel;

            // The label starts at x 81 for Persian and x 9 otherwise, so right-to-left text begins
            // nearer the right edge.
            label.SetBounds(IsPersianLanguage ? w + 9 : 9, 15, w + 72, 13);
            textBox.SetBounds(12, 36, w + 72, 20);
            // Cancel sits at x 0 and OK at x 81; both are anchored bottom-right so they move if
            // the form width changes.
            buttonCancel.SetBounds(w - 72, 72, 75, 23);
            buttonOk.SetBounds(w + 9, 72, 75, 23);


            label.AutoSize = true;
            textBox.Anchor |= AnchorStyles.Right;
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            form.ClientSize = new Size(w + 96, 107);
            form.Controls.AddRange(new Control[] { label, textBox, buttonOk, buttonCancel });
            // Width is recomputed after the controls are added, because label.Right has its
            // auto-sized value only then. For example, a label at x 9 that auto-sizes to 100 wide
            // gives Right 109, so the client width is max(72, 119) = 119.
            form.ClientSize = new Size(Math.Max(w, label.Right + 10), form.ClientSize.Height);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.AcceptButton = buttonOk;
            form.CancelButton = buttonCancel;

            DialogResult dialogResult = form.ShowDialog();
            // The trimmed text is copied back whatever button was pressed, so callers must check
            // the returned DialogResult before trusting value.
            value = textBox.Text.Trim();
            // A form shown with ShowDialog isn't disposed when it closes, so it is released here
            // explicitly.
            form.Dispose();
            return dialogResult;
        }
        /// <summary>
        /// Counts how many characters of str equal ch: "a.b.c" with '.' gives 2. An empty string
        /// gives 0, and null throws.
        /// </summary>
        public static int RepeatCount(string str, char ch)
        {
            int counter = 0;
            for (int i = 0; i < str.Length; i++)
                if (ch == str[i])
                    counter++;
            return counter;
        }

        /// <summary>
        /// Setting Handled to true drops the typed character, so only digits, '.' and backspace get
        /// through. More than one '.' is still allowed.
        /// </summary>
        private static void textBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != '\b' && e.KeyChar != '.' && !Char.IsDigit(e.KeyChar))
                e.Handled = true;
        }

        /// <summary>
        /// The MemoryStream is not disposed here, because Image.FromStream needs its stream to stay
        /// open for as long as the image is in use.
        /// </summary>
        public static System.Drawing.Image ByteArrayToImage(byte[] byteArrayIn)
        {
            MemoryStream ms = new MemoryStream(byteArrayIn);
            return Image.FromStream(ms);
        }

        /// <summary>
        /// Output layout is [4-byte original length from BitConverter][gzip data], so a 1000-byte
        /// input gives compressed-length + 4 bytes whose first four bytes encode 1000 in the
        /// machine's byte order. Decompress reads this header to size its buffer.
        /// </summary>
        public static byte[] Compress(byte[] buffer)
        {
            MemoryStream ms = new MemoryStream();
            // leaveOpen is true so that ms can still be read after the GZipStream is disposed; the
            // dispose at the end of this block writes the final gzip bytes, so reading ms must
            // come after it.
            using (GZipStream zip = new GZipStream(ms, CompressionMode.Compress, true))
            {
                zip.Write(buffer, 0, buffer.Length);
            }

            ms.Position = 0;

            byte[] compressed = new byte[ms.Length];
            ms.Read(compressed, 0, compressed.Length);

            byte[] gzBuffer = new byte[compressed.Length + 4];
            Buffer.BlockCopy(compressed, 0, gzBuffer, 4, compressed.Length);
            Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, gzBuffer, 0, 4);
            return gzBuffer;
        }
        /// <summary>
        /// Reads the 4-byte length header that Compress wrote, then inflates the rest into a buffer
        /// of exactly that size. An input shorter than 4 bytes throws ArgumentException from
        /// BitConverter, and a negative header makes the array allocation throw.
        /// </summary>
        public static byte[] Decompress(byte[] gzBuffer)
        {
            MemoryStream ms = new MemoryStream();
            int msgLength = BitConverter.ToInt32(gzBuffer, 0);
            ms.Write(gzBuffer, 4, gzBuffer.Length - 4);
            byte[] buffer = new byte[msgLength];
            ms.Position = 0;
            using (GZipStream zip = new GZipStream(ms, CompressionMode.Decompress))
            {
                int offset = 0;
                int read;
                // A single Read may return fewer bytes than asked, so the loop continues until the
                // buffer is full or the stream ends. If the data ends early, the rest of the
                // buffer stays zero.
                while (offset < buffer.Length && (read = zip.Read(buffer, offset, buffer.Length - offset)) > 0)
                    offset += read;
            }
            return buffer;
        }
        /// <summary>
        /// Stretches the image to exactly width by height without keeping the aspect ratio, and
        /// copies the source DPI. The caller owns the returned Bitmap and must dispose it.
        /// </summary>
        public static Bitmap ResizeImage(System.Drawing.Image image, int width, int height)
        {
            var rect = new Rectangle(0, 0, width, height);
            var destImage = new Bitmap(width, height);

            destImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);

            using (var graphics = Graphics.FromImage(destImage))
            {
                // SourceCopy writes source pixels, alpha included, over the destination instead of
                // blending them.
                graphics.CompositingMode = CompositingMode.SourceCopy;
                graphics.CompositingQuality = CompositingQuality.Default;
                graphics.InterpolationMode = InterpolationMode.Low;
                graphics.SmoothingMode = SmoothingMode.Default;
                graphics.PixelOffsetMode = PixelOffsetMode.Default;

                using (var wrapMode = new ImageAttributes())
                {
                    // TileFlipXY mirrors the edge pixels during sampling, which keeps a faint
                    // border from appearing along the edges of the scaled image.
                    wrapMode.SetWrapMode(WrapMode.TileFlipXY);
                    graphics.DrawImage(image, rect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, wrapMode);
                }
            }

            return destImage;
        }

        /// <summary>
        /// Always re-encodes as JPEG, which is lossy and has no alpha channel; repeated calls
        /// degrade the image further.
        /// </summary>
        public static byte[] ImageToByteArray(System.Drawing.Image imageIn)
        {
            MemoryStream ms = new MemoryStream();
            imageIn.Save(ms, ImageFormat.Jpeg);
            return ms.ToArray();
        }

        /// <summary>
        /// Anything containing "Data Source=" or "Provider" (case-sensitive) is treated as plain
        /// text and returned unchanged. Anything else is decrypted with the same passphrase literal
        /// that EncryptConnectionString uses.
        /// </summary>
        public static string DecryptConnectionString(string connectionString)
        {
            if (!connectionString.Contains("Data Source=") && !connectionString.Contains("Provider"))
                return Crypto.RijndaelDecrypt(connectionString, "CONNECTION_STRING_PASSPHRASE");
            return connectionString;
        }

        public static string EncryptConnectionString(string connectionString)
        {
            return Crypto.RijndaelEncrypt(connectionString, "CONNECTION_STRING_PASSPHRASE");
        }

        /// <summary>
        /// Looks for "&lt;imageFullPath&gt;\&lt;personCode&gt;.jpg", so "C:\pics" with code "1024"
        /// reads C:\pics\1024.jpg. A missing file returns null. The image is disposed after
        /// copying, which releases the lock that Image.FromFile holds on the file.
        /// </summary>
        public static byte[] GetPersonImageFromFile(string imageFullPath, string personCode)
        {
            string imageFileName = Path.Combine(imageFullPath, personCode + ".jpg");
            if (File.Exists(imageFileName))
            {
                using (System.Drawing.Image image = System.Drawing.Image.FromFile(imageFileName))
                    return CopyImageToByteArray(image);
            }
            return null;
        }

        /// <summary>
        /// One bit per weekday starting from Saturday, plus a separate bit for official holidays;
        /// Saturday | Monday is 0x5 and Saturday | OfficialHoliday is 0x81.
        /// </summary>
        [Flags]
        public enum PcCheckActiveDays
        {
            Saturday = 0x1,
            Sunday = 0x2,
            Monday = 0x4,
            Tuesday = 0x8,
            Wednesday = 0x10,
            Thursday = 0x20,
            Friday = 0x40,
            OfficialHoliday = 0x80
        }

        /// <summary>
        /// Returns false for zero or negative masks. A match on today's weekday returns true
        /// without touching the database. Only when the weekday doesn't match and the
        /// OfficialHoliday bit is set are official holidays loaded. For example, 0x81 on a Tuesday
        /// gives true only if today is listed as a holiday, and 0x80 on a day not in the list gives
        /// false.
        /// </summary>
        public static bool CheckPcCheckActivityPermission(BRIRARIA.DataAccessLayer.Hardware.EOSDB brirariaDb, int pcCheckActivationDays)
        {
            if (pcCheckActivationDays <= 0)
                return false;
            if (TodayPcCheckActivityStatus(pcCheckActivationDays))
            {
                return true;
            }
            else
            {
                if ((pcCheckActivationDays & (int)PcCheckActiveDays.OfficialHoliday) == (int)PcCheckActiveDays.OfficialHoliday)
                {
                    var officialHolidays = brirariaDb.GetOfficialHolidays(false);
                    if (officialHolidays != null)
                    {
                        foreach (var item in officialHolidays)
                        {
                            // Both the holiday date and today's date go through the same
                            // GetGregorianDateTime conversion before the comparison, so only
                            // matching day values count.
                            if (DateTimeUtils.GetGregorianDateTime(item.Date, false) == DateTimeUtils.GetGregorianDateTime(DateTime.Now.Date, false))
                                return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Tests each weekday bit against the current DayOfWeek and ignores the OfficialHoliday
        /// bit. For example, 0x24 (Monday | Thursday) returns true only on Monday or Thursday.
        /// </summary>
        private static bool TodayPcCheckActivityStatus(int pchCheckActiveDays)
        {
            PcCheckActiveDays activeDays = (PcCheckActiveDays)pchCheckActiveDays;
            if ((activeDays & PcCheckActiveDays.Saturday) == PcCheckActiveDays.Saturday)
            {
                if (DateTime.Now.DayOfWeek == DayOfWeek.Saturday)
                    return true;
            }
            if ((activeDays & PcCheckActiveDays.Sunday) == PcCheckActiveDays.Sunday)
            {
                if (DateTime.Now.DayOfWeek == DayOfWeek.Sunday)
                    return true;
            }
            if ((activeDays & PcCheckActiveDays.Monday) == PcCheckActiveDays.Monday)
            {
                if (DateTime.Now.DayOfWeek == DayOfWeek.Monday)
                    return true;
            }
            if ((activeDays & PcCheckActiveDays.Tuesday) == PcCheckActiveDays.Tuesday)
            {
                if (DateTime.Now.DayOfWeek == DayOfWeek.Tuesday)
                    return true;
            }
            if ((activeDays & PcCheckActiveDays.Wednesday) == PcCheckActiveDays.Wednesday)
            {
                if (DateTime.Now.DayOfWeek == DayOfWeek.Wednesday)
                    return true;
            }
            if ((activeDays & PcCheckActiveDays.Thursday) == PcCheckActiveDays.Thursday)
            {
                if (DateTime.Now.DayOfWeek == DayOfWeek.Thursday)
                    return true;
            }
            if ((activeDays & PcCheckActiveDays.Friday) == PcCheckActiveDays.Friday)
            {
                if (DateTime.Now.DayOfWeek == DayOfWeek.Friday)
                    return true;
            }
            return false;
        }

        public static void CreateGetUserDataProcedure(SqlCommand command, bool hasWinkart1400)
        {
            var scriptBuilder = new StringBuilder();
            scriptBuilder.Append("IF OBJECT_ID ( '[dbo].[GetUserData]', 'P' ) IS NOT NULL ");
            scriptBuilder.Append("DROP PROCEDURE [dbo].[GetUserData];");
            // The drop and the create go in separate batches because SQL Server requires CREATE
            // PROCEDURE to be the first statement in its batch.
            command.CommandText = scriptBuilder.ToString();
            command.ExecuteNonQuery();
            // Clears the builder so the same instance can hold the CREATE script.
            scriptBuilder.Length = 0;
            scriptBuilder.Append("CREATE PROCEDURE [dbo].[GetUserData] ");
            scriptBuilder.Append("@CardNumber bigInt,");
            scriptBuilder.Append("@CardDateTime DateTime,");
            scriptBuilder.Append("@CardSolarDate Char(10) ");
            scriptBuilder.Append("AS ");
            scriptBuilder.Append("BEGIN ");
            scriptBuilder.Append("SET NOCOUNT ON;");
            scriptBuilder.Append("DECLARE @sqlStr NVarChar(1000);");
            scriptBuilder.Append("SET @sqlStr = 'Select A.PERNO UserNo, LTrim(RTrim(B.FirstName)) + '' '' + LTrim(RTrim(B.LastName)) UserName ,C.Pic UserPic, LTrim(RTrim(D.Name)) ExData1, E.EndDate JobEndDate ' +");
            if (hasWinkart1400)
            {
                scriptBuilder.Append("' from ' + DB_NAME() + '_' + SUBSTRING(@CardSolarDate, 1, 4) + '.dbo.prjrule A ' +");
            }
            else
            {
                scriptBuilder.Append("' from ' + DB_NAME() + '_' + SUBSTRING(@CardSolarDate, 3, 2) + '.dbo.prjrule A ' +");
            }
            scriptBuilder.Append("' left outer join Person B on (Ltrim(Rtrim(B.PERNO))=Ltrim(Rtrim(A.PERNO)))' +");
            scriptBuilder.Append("' left outer join PersonPics C on (Ltrim(Rtrim(C.PerNo))=Ltrim(Rtrim(a.PERNO)))' +");
            scriptBuilder.Append("' left outer join Section D on (D.CODE=A.SECTION)' +");
            scriptBuilder.Append("' left outer join JobInfo E on (Ltrim(Rtrim(E.PerNo))=Ltrim(Rtrim(a.PERNO)))' +");
            // The card number is matched against both KartNo and KartNo2, each trimmed and
            // compared as text produced by Str().
            scriptBuilder.Append("' Where (Ltrim(Rtrim(A.KartNo))=''' + LTrim(RTrim(Str(@CardNumber))) + ''' OR Ltrim(Rtrim(A.KartNo2))=''' + LTrim(RTrim(Str(@CardNumber))) + ''') AND ' +");
            scriptBuilder.Append("' A.BeginDate<=''' + SubString(@CardSolarDate,6,5) + ''' AND ' +");
            scriptBuilder.Append("' A.EndDate>='''+ SubString(@CardSolarDate,6,5) + '''';");
            scriptBuilder.Append("EXEC (@sqlStr);");
            scriptBuilder.Append("END;");
            command.CommandText = scriptBuilder.ToString();
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Replaces GetUserIOType, which returns the IO types recorded for a person at one minute.
        /// It returns ClockDmp's IO_Type for a matching date and time, 1 when an IOInfo row begins
        /// at that date and time, and 2 when one ends then. UNION removes duplicate values. The
        /// date width depends on hasWinkart1400: the full 10-character date, or the 8 characters
        /// after the century digits.
        /// </summary>
        public static void CreateGetUserIoTypeProcedure(SqlCommand command, bool hasWinkart1400)
        {
            var scriptBuilder = new StringBuilder();

            scriptBuilder.Append("IF OBJECT_ID ( '[dbo].[GetUserIOType]', 'P' ) IS NOT NULL ");
            scriptBuilder.Append("DROP PROCEDURE [dbo].[GetUserIOType];");
            command.CommandText = scriptBuilder.ToString();
            command.ExecuteNonQuery();
            scriptBuilder.Length = 0;
            scriptBuilder.Append("CREATE PROCEDURE [dbo].[GetUserIOType]");
            scriptBuilder.Append("@PerNo Char(10),");
            scriptBuilder.Append("@CardDateTime DateTime,");
            scriptBuilder.Append("@CardSolarDate Char(10) ");
            scriptBuilder.Append("AS ");
            scriptBuilder.Append("BEGIN ");
            scriptBuilder.Append("SET NOCOUNT ON;");
            scriptBuilder.Append("DECLARE @sqlStr NVarChar(1000);");
            if (hasWinkart1400)
            {
                scriptBuilder.Append("DECLARE @SDate1 Char(10);");
            }
            else
            {
                scriptBuilder.Append("DECLARE @SDate1 Char(8);");
            }
            scriptBuilder.Append("DECLARE @SDate2 Char(5);");
            scriptBuilder.Append("DECLARE @STime Char(5);");

            if (hasWinkart1400)
            {
                scriptBuilder.Append("SET @SDate1 = SubString(@CardSolarDate,1,10);");
            }
            else
            {
                scriptBuilder.Append("SET @SDate1 = SubString(@CardSolarDate,3,8);");
            }
            scriptBuilder.Append("SET @SDate2 = SubString(@CardSolarDate,6,5);");
            // Style 14 converts to hh:mi:ss:mmm, and the first five characters keep hours and
            // minutes, the format that ClockTime, BeginTime and EndTime are compared against.
            scriptBuilder.Append("SET @STime = Substring(Convert(Char,@CardDateTime,14),1,5);");
            // REPLACE doubles any single quote in @PerNo before it is embedded in the dynamic SQL
            // text.
            scriptBuilder.Append("SET @sqlStr = ' Select IO_Type From ClockDmp Where Ltrim(Rtrim(PerNo))=Ltrim(Rtrim(''' + REPLACE(@PerNo, '''', '''''') + ''')) ' + ");
            scriptBuilder.Append("' AND ClockDate=''' + @SDate1 + ''' AND ClockTime=''' + @STime + '''' + ");
            scriptBuilder.Append("' Union ' +");
            if (hasWinkart1400)
            {
                scriptBuilder.Append("' Select 1 IO_Type From ' + DB_NAME() + '_' + SUBSTRING(@CardSolarDate, 1, 4) + '.dbo.IOInfo ' + ");
            }
            else
            {
                scriptBuilder.Append("' Select 1 IO_Type From ' + DB_NAME() + '_' + SUBSTRING(@CardSolarDate, 3, 2) + '.dbo.IOInfo ' + ");
            }
            scriptBuilder.Append("' Where Ltrim(Rtrim(PerNo))=Ltrim(Rtrim(''' + REPLACE(@PerNo, '''', '''''') + ''')) AND BeginDate=''' + @SDate2 + ''' AND BeginTime=''' + @STime + '''' + ");
            scriptBuilder.Append("' Union ' +");
            if (hasWinkart1400)
            {
                scriptBuilder.Append("' Select 2 IO_Type From ' + DB_NAME() + '_' + SUBSTRING(@CardSolarDate, 1, 4) + '.dbo.IOInfo ' + ");
            }
            else
            {
                scriptBuilder.Append("' Select 2 IO_Type From ' + DB_NAME() + '_' + SUBSTRING(@CardSolarDate, 3, 2) + '.dbo.IOInfo ' + ");
            }
            scriptBuilder.Append("' Where Ltrim(Rtrim(PerNo))=Ltrim(Rtrim(''' + REPLACE(@PerNo, '''', '''''') + ''')) AND EndDate=''' + @SDate2 + ''' AND EndTime=''' + @STime + ''''; ");

            scriptBuilder.Append("exec(@sqlStr);");
            scriptBuilder.Append("END;");
            command.CommandText = scriptBuilder.ToString();
            command.ExecuteNonQuery();

        }

        /// <summary>
        /// Creates the WinKartPrsPics database with ARABIC_CI_AS collation if it is absent, then
        /// creates its PrsPic table if absent. Both steps check for existence first, so running
        /// this again leaves existing data alone. PerNo is the primary key, so each person has at
        /// most one picture row.
        /// </summary>
        public static void CreateWinKartPersonnelImagesDatabase(SqlCommand command)
        {
            var scriptBuilder = new StringBuilder();

            scriptBuilder.Append("IF DB_ID('WinKartPrsPics') IS NULL ");
            scriptBuilder.Append(" CREATE DATABASE WinKartPrsPics Collate ARABIC_CI_AS;");
            command.CommandText = scriptBuilder.ToString();
            command.ExecuteNonQuery();

            scriptBuilder.Length = 0;
            // USE switches the batch to the new database so that PrsPic is created there and not
            // in the database the connection started in.
            scriptBuilder.Append("USE WinKartPrsPics;");
            scriptBuilder.Append("IF OBJECT_ID ( '[dbo].[PrsPic]', 'U' ) IS NULL ");
            scriptBuilder.Append("CREATE TABLE PrsPic(");
            scriptBuilder.Append("PerNo Char(10) NOT NULL,");
            scriptBuilder.Append("Pic varbinary(max),");
            scriptBuilder.Append("Primary Key(PerNo));");
            command.CommandText = scriptBuilder.ToString();
            command.ExecuteNonQuery();
        }

        public static void CreateGetWinServiceFilterMonitoring(SqlCommand command, bool hasWinkart1400)
        {
            var scriptBuilder = new StringBuilder();

            scriptBuilder.Append("IF OBJECT_ID ( '[dbo].[Sp_GetWinService_FilterMonitoring]', 'P' ) IS NOT NULL ");
            scriptBuilder.Append("DROP PROCEDURE [dbo].[Sp_GetWinService_FilterMonitoring];");
            command.CommandText = scriptBuilder.ToString();
            command.ExecuteNonQuery();

            scriptBuilder.Length = 0;
            scriptBuilder.Append("Create Procedure dbo.Sp_GetWinService_FilterMonitoring");
            scriptBuilder.Append(" @WinServiceUserId int, ");
            scriptBuilder.Append(" @PerNo char(10), ");
            scriptBuilder.Append(" @CardSolarDate Char(10) ");
            scriptBuilder.Append(" AS");
            scriptBuilder.Append(" BEGIN ");
            scriptBuilder.Append(" SET NOCOUNT ON;");
            scriptBuilder.Append(" DECLARE @sqlStr NVarChar(1000);");

            scriptBuilder.Append(" SET @sqlStr = '");
            scriptBuilder.Append(" SELECT ");
            scriptBuilder.Append(" dbo.WinService_UserList.SectionCode,dbo.WinService_UserList.WinServiceUserId");
            scriptBuilder.Append(" FROM ");
            if (hasWinkart1400)
            {
                scriptBuilder.Append(" '+ DB_NAME() + '_' + SUBSTRING(@CardSolarDate, 1, 4) + '.dbo.PrjRule AS Pj");
            }
            else
            {
                scriptBuilder.Append(" '+ DB_NAME() + '_' + SUBSTRING(@CardSolarDate, 3, 2) + '.dbo.PrjRule AS Pj");
            }
            scriptBuilder.Append(" INNER JOIN");
            scriptBuilder.Append(" dbo.WinService_UserList ON Pj.SECTION = dbo.WinService_UserList.SectionCode ");
            scriptBuilder.Append(" WHERE");
            scriptBuilder.Append(" (Pj.BEGINDATE <= '''+ SubString(@CardSolarDate,6,5) + ''') 	AND ");
            scriptBuilder.Append(" (Pj.ENDDATE >= ''' + SubString(@CardSolarDate,6,5) + ''')   AND ");
            scriptBuilder.Append(" Ltrim(Rtrim(Pj.PERNO)) = Ltrim(Rtrim('''+ REPLACE(@PerNo, '''', '''''') +''')) AND ");
            scriptBuilder.Append(" (dbo.WinService_UserList.WinServiceUserId = ''' + str(@WinServiceUserId) +''')'");
            scriptBuilder.Append(" EXEC (@sqlStr);");
            scriptBuilder.Append("END;");
            command.CommandText = scriptBuilder.ToString();
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Creates WinService_UserList only if it is missing and never alters an existing table.
        /// The composite key lets one service user map to many sections but rejects a repeated
        /// (user, section) pair.
        /// </summary>
        public static void CreateWinkartWinServiceUserListTable(SqlCommand command)
        {
            var scriptBuilder = new StringBuilder();

            scriptBuilder.Append("IF OBJECT_ID ( '[dbo].[WinService_UserList]', 'U' ) IS NULL ");
            scriptBuilder.Append(" CREATE TABLE WinService_UserList (");
            scriptBuilder.Append(" WinServiceUserId int NOT NULL, ");
            scriptBuilder.Append(" SectionCode char(30) NOT NULL, ");
            scriptBuilder.Append("Primary Key(WinServiceUserId,SectionCode));");
            command.CommandText = scriptBuilder.ToString();
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Replaces SP_GetPersonInfo, which works out a month/day string from GETDATE() and lists
        /// people whose PrjRule range covers it. The year database name is computed here on the
        /// client and written into the procedure text, so the procedure stays tied to the year that
        /// was current when it was created. It must be rebuilt to follow a newer year.
        /// </summary>
        public static void CreateGetCards4Sending2Clocks(SqlCommand command, bool hasWinkart1400, string databaseName)
        {
            var scriptBuilder = new StringBuilder();

            scriptBuilder.Append("IF EXISTS (SELECT name FROM   sysobjects WHERE  name = N'SP_GetPersonInfo' AND 	  type = 'P') DROP PROCEDURE SP_GetPersonInfo");
            command.CommandText = scriptBuilder.ToString();
            command.ExecuteNonQuery();

            scriptBuilder.Length = 0;
            scriptBuilder.Append("CREATE PROCEDURE SP_GetPersonInfo AS " + Environment.NewLine);
            scriptBuilder.Append(" DECLARE @MDate as datetime");
            scriptBuilder.Append(" DECLARE @SYear AS int");
            scriptBuilder.Append(" DECLARE @SMonth AS int                         ");
            scriptBuilder.Append(" DECLARE @SDay AS int                           ");
            scriptBuilder.Append(" DECLARE @AllDays AS float                      ");
            scriptBuilder.Append(" DECLARE @ShiftDays AS float                    ");
            scriptBuilder.Append(" DECLARE @OneYear AS float                      ");
            scriptBuilder.Append(" DECLARE @LeftDays AS float                     ");
            scriptBuilder.Append(" DECLARE @YearDay AS int                        ");
            scriptBuilder.Append(" DECLARE @Farsi_Date AS varchar(5)              ");
            scriptBuilder.Append(" SET @MDate = GETDATE()                         ");
            scriptBuilder.Append(" SET @ShiftDays = 466699 + 2                    ");
            scriptBuilder.Append(" SET @OneYear = 365.24199                       ");
            scriptBuilder.Append(" SET @SYear = 0                                 ");
            scriptBuilder.Append(" SET @SMonth = 0                                ");
            scriptBuilder.Append(" SET @SDay = 0                                  ");
            scriptBuilder.Append(" SET @AllDays = CAST(@Mdate As real)            ");
            scriptBuilder.Append(" SET @AllDays = @AllDays + @ShiftDays           ");
            scriptBuilder.Append(" SET @SYear = (@AllDays / @OneYear)             ");
            scriptBuilder.Append(" SET @LeftDays = @AllDays - @SYear * @OneYear   ");
            scriptBuilder.Append(" IF (@LeftDays < 0.5)                           ");
            scriptBuilder.Append(" BEGIN                                          ");
            scriptBuilder.Append("    SET @SYear = @SYear + 1");
            scriptBuilder.Append("    SET @LeftDays = @AllDays - @SYear * @OneYear");
            scriptBuilder.Append("  END");
            scriptBuilder.Append("  SET @YearDay = @LeftDays  ");
            scriptBuilder.Append("  IF (@LeftDays - @YearDay) >= 0.5 ");
            scriptBuilder.Append("    SET @YearDay = @YearDay + 1");
            // Day-of-year to month/day uses 31-day months for the first six and 30-day months
            // after. For example, YearDay 40 gives month 2, day 9; YearDay 200 gives 200/31 = 6 in
            // integer division, so month 7, day 14; YearDay 220 gives 7 > 6, so month 8, day 4.
            scriptBuilder.Append("  IF ((@YearDay / 31) > 6)");
            scriptBuilder.Append("  BEGIN");
            scriptBuilder.Append("    SET @SMonth = 6");
            scriptBuilder.Append("    SET @YearDay = @YearDay - (6 * 31)");
            scriptBuilder.Append("    SET @SMonth = @SMonth + (@YearDay / 30)");
            scriptBuilder.Append("    IF (@YearDay % 30) <> 0 ");
            scriptBuilder.Append("      SET @SMonth = @SMonth + 1");
            scriptBuilder.Append("    SET @YearDay = @YearDay - ((@SMonth - 7) * 30)");
            scriptBuilder.Append("  END ");
            scriptBuilder.Append("  ELSE");
            scriptBuilder.Append("  BEGIN");
            scriptBuilder.Append("    SET @SMonth = @YearDay / 31");
            scriptBuilder.Append("    IF (@YearDay % 31) <> 0 ");
            scriptBuilder.Append("      SET @SMonth = @SMonth + 1 ");
            scriptBuilder.Append("    SET @YearDay = @YearDay -((@SMonth - 1) * 31)");
            scriptBuilder.Append("  END");
            scriptBuilder.Append("  SET @SDay = @YearDay  ");
            scriptBuilder.Append("  BEGIN");
            scriptBuilder.Append("  if(@SMonth<10)");
            scriptBuilder.Append("	SET @Farsi_Date = '0' + CAST (@SMonth   AS varchar(1)) + '/'");
            scriptBuilder.Append("  else");
            scriptBuilder.Append("	SET @Farsi_Date = CAST (@SMonth   AS varchar(2)) + '/'");
            scriptBuilder.Append("  END  ");
            scriptBuilder.Append("    BEGIN");
            scriptBuilder.Append("	    if(@SDay<10)");
            scriptBuilder.Append("			SET @Farsi_Date =@Farsi_Date + '0' + CAST (@SDay   AS varchar(1)) ");
            scriptBuilder.Append("	    else");
            scriptBuilder.Append("			SET @Farsi_Date =@Farsi_Date + CAST (@SDay   AS varchar(2)) ");
            scriptBuilder.Append("    END ");
            // ##MyTable is a global temporary table, visible to every session, and each call drops
            // and recreates it before filling it.
            scriptBuilder.Append(" IF EXISTS (SELECT name ");
            scriptBuilder.Append("   FROM   tempdb..sysobjects ");
            scriptBuilder.Append("   WHERE  name = N'##MyTable' ");
            scriptBuilder.Append("   AND 	  type = 'U')");
            scriptBuilder.Append(" DROP TABLE ##MyTable");
            scriptBuilder.Append(" CREATE TABLE ##MyTable (PerNo CHAR(10), FullName nvarCHAR(100), Section NVARCHAR(50), WorkGroup NVARCHAR(50), KartNo CHAR(10))");
            scriptBuilder.Append(" INSERT INTO ##MyTable (PerNo, FullName, Section, WorkGroup, KartNo)");
            scriptBuilder.Append(" SELECT P.PerNo,LTRIM(RTRIM(P.LastName)) + ' - ' + LTRIM(RTRIM(P.FirstName)), Ps.NAME, PW.NAME, Pj.KartNo");
            scriptBuilder.Append(" FROM Person P");
            DateTime pn = DateTime.Now;
            // Example: with DayOfYear 80 or more, a Gregorian year Y gives Y - 1921. A result of
            // 102 has three digits, so its first digit is dropped and it becomes 2.
            int dateYear = (pn.DayOfYear < 80) ? pn.Year - 1922 : pn.Year - 1921;
            if (dateYear.ToString().Length > 2)
                dateYear = int.Parse(dateYear.ToString().Substring(1));
            if (hasWinkart1400)
            {
                // With hasWinkart1400, a two-digit value is widened to four digits: 98 and above
                // gets the "13" prefix, so 99 becomes 1399, and lower values get "14", so 2
                // becomes 1402.
                if (dateYear >= 98)
                {
                    dateYear = int.Parse("13" + dateYear.ToString("00"));
                }
                else
                {
                    dateYear = int.Parse("14" + dateYear.ToString("00"));
                }
            }
            // The database name goes inside brackets with any ']' doubled, and a null name is
            // treated as empty, so the join targets "[<name>_<year>]..PrjRule".
            scriptBuilder.Append(string.Format(" Left Outer Join [{0}_{1}]..PrjRule Pj", (databaseName ?? string.Empty).Replace("]", "]]"), dateYear));
            scriptBuilder.Append(" On (P.PerNo = Pj.PerNo)");
            scriptBuilder.Append(" Left Outer Join Section PS");
            scriptBuilder.Append(" On (Pj.SECTION = Ps.CODE)");
            scriptBuilder.Append(" Left Outer Join WorkGrp PW");
            scriptBuilder.Append(" On (Pj.WORKGROUP = PW.CODE)");
            scriptBuilder.Append(" Where Pj.BeginDate <= @Farsi_Date And Pj.EndDate >= @Farsi_Date");

            // The procedure's final SELECT returns the temp-table rows to whoever executes it;
            // ExecuteNonQuery below only creates the procedure.
            scriptBuilder.Append(" SELECT PerNo,FullName,KartNo,Section,WorkGroup FROM ##MyTable");

            command.CommandText = scriptBuilder.ToString();
            command.ExecuteNonQuery();

        }

        /// <summary>
        /// Takes the first four characters of today's Persian date in yyyymmdd8 form as the year;
        /// if they don't parse, the result is 0.
        /// </summary>
        public static int GetCurrentYear()
        {
            int year = 0;
            int.TryParse(DateTimeUtils.ToPersianDateString(DateTime.Now, PersianDateFormat.yyyymmdd8).Substring(0, 4), out year);
            return year;
        }
        /// <summary>
        /// True when the WinKart's last synced year is lower than the current Persian year. Null
        /// input or any thrown exception returns false.
        /// </summary>
        public static bool NeedWinkartDatabaseChange(DataAccessLayer.Hardware.WinKart winKart)
        {
            try
            {
                if (winKart != null)
                    return winKart.LastWinkartDatabaseSyncYear < GetCurrentYear();
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Appends a time-stamped line to Log.txt in the application's startup folder. The lock
        /// orders writers only within this process. WriteLine plus the extra "\r\n" leaves a blank
        /// line between entries. I/O exceptions such as a denied write are not caught and reach the
        /// caller.
        /// </summary>
        public static void Log(string msg, string methodName)
        {
            lock (_logLock)
            {
                using (StreamWriter sw = new StreamWriter(Application.StartupPath + "\\Log.txt", true))
                {
                    sw.WriteLine("In " + methodName + " [" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "] -> " + msg + "\r\n");
                }
            }
        }

        /// <summary>
        /// For the manager this returns the running executable's folder. Otherwise it returns the
        /// folder of the installed service's path from GetWindowsService, which can be the fallback
        /// path when WMI fails.
        /// </summary>
        private string GetExePath(bool isManager)
        {
            if (isManager)
                return Path.GetDirectoryName(Application.ExecutablePath);
            string errMsg = string.Empty;
            return Path.GetDirectoryName(GetWindowsService("BRIRARIAHardwareWinService", out errMsg));
        }

        /// <summary>
        /// Takes two hex characters at every even index, so "0AFF" gives { 0x0A, 0xFF }, and both
        /// cases of letters are accepted. An odd-length string makes the last Substring throw, and
        /// non-hex characters throw FormatException.
        /// </summary>
        public static byte[] StringToByteArray(string hex)
        {
            return Enumerable.Range(0, hex.Length).
                Where(x => x % 2 == 0).
                Select(x => Convert.ToByte(hex.Substring(x, 2), 16)).ToArray();
        }

        /// <summary>
        /// Copies the image file into a byte array and returns the array
        /// </summary>
        /// <param name="theImage">Image object</param>
        /// <returns>Returns Image file as byte array</returns>
        private static byte[] CopyImageToByteArray(System.Drawing.Image theImage)
        {
            // ToArray copies the bytes out, so the returned array stays valid after the stream is
            // disposed.
            using (MemoryStream ms = new MemoryStream())
            {
                theImage.Save(ms, ImageFormat.Jpeg);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Completion handler for an asynchronous ping; it only writes the reply status to the
        /// console.
        /// </summary>
        private static void p_PingCompleted(object sender, PingCompletedEventArgs e)
        {
            Console.Write(e.Reply.Status);
        }

        /// <summary>
        /// Makes sure the path ends with a backslash: "C:\app" becomes "C:\app\" and "C:\app\" is
        /// returned as is. An empty string makes Substring throw ArgumentOutOfRangeException.
        /// </summary>
        public static string PreparePath(string startupPath)
        {
            if (startupPath.Substring(startupPath.Length - 1, 1) != "\\")
                return startupPath + "\\";
            return startupPath;
        }
    }
}
