/*
 * Fetches files from a device over a serial link and sets up local file streams. Every Get method
 * picks a remote directory, base name, extension and numeric code, and passes them with the local
 * path m to TransferBlocks. GetPhotoLogsList first opens and checks the port, optionally sends a
 * date, and then shuts the port. The stream helpers keep their FileStream and reader or writer in
 * shared instance fields and return 2003 or 2000 if opening fails. When their flag is true they
 * close those objects at once; otherwise the objects stay open for later use.
 */
using System.IO;
using App.Framing;
using static ixreRel.NetTypes;

namespace LinkTransfer
{
	internal partial class BlockTransfer : FrameEncoder
	{
		/// <summary>
		/// Opens an existing file at d and returns its length through o, narrowed to uint; with m
		/// false, outputStream and binaryReader stay open.
		/// </summary>
		private short ReadFileLength(string d, bool m, ref uint o)
		{
			try
			{
				this.outputStream = new FileStream(d, FileMode.Open);
				this.binaryReader = new BinaryReader((Stream)this.outputStream);
			}
			catch
			{
				return 2003;
			}
			o = (uint)GetStreamLength(this.outputStream);
			if (!m)
			{
				return 0;
			}
			CloseReader(this.binaryReader);
			CloseStream(this.outputStream);
			return 0;
		}

		private short OpenBinaryWriter(string d, bool m)
		{
			try
			{
				this.outputStream = new FileStream(d, FileMode.Open);
				this.outputWriter = new BinaryWriter((Stream)this.outputStream);
			}
			catch
			{
				return 2003;
			}
			if (!m)
			{
				return 0;
			}
			CloseBinaryWriter(this.outputWriter);
			CloseStream(this.outputStream);
			return 0;
		}

		/// <summary>
		/// Runs the same steps as ReadFileLength on the same fields, so a stream left open by one
		/// is replaced in those fields by the other.
		/// </summary>
		private short ReadFileLengthRetry(string d, bool m, ref uint o)
		{
			try
			{
				this.outputStream = new FileStream(d, FileMode.Open);
				this.binaryReader = new BinaryReader((Stream)this.outputStream);
			}
			catch
			{
				return 2003;
			}
			o = (uint)GetStreamLength(this.outputStream);
			if (!m)
			{
				return 0;
			}
			CloseReader(this.binaryReader);
			CloseStream(this.outputStream);
			return 0;
		}

		/// <summary>
		/// FileMode.Create truncates any existing photo_logs.txt in d; an open failure yields 2000,
		/// not 2003.
		/// </summary>
		private short WritePhotoLog(string d, bool m)
		{
			short result = 0;
			this.OutputPath = ConcatTwoStrings(d, "photo_logs.txt");
			try
			{
				this.sourceStream = new FileStream((string)this.OutputPath, FileMode.Create);
				this.Writer = new StreamWriter((Stream)this.sourceStream);
				if (m)
				{
					CloseTextWriter(this.Writer);
					CloseStream(this.sourceStream);
				}
			}
			catch
			{
				result = 2000;
			}
			return result;
		}

		public short GetPhotoLog(LINK_PARAMS_TYPE d, string m, string o)
		{
			short result = 0;
			string arg = "";
			string arg2 = "";
			string arg3 = "";
			string arg4 = "";
			// Characters 18 and 19 of o choose the day folder, so "07" gives
			// /media/xmmc/log_photo/07/; the first 27 characters form the file name.
			arg3 = (string)GetSubstring(o, 18, 2);
			arg2 = (string)ConcatThreeStrings("/media/xmmc/log_photo/", arg3, "/");
			arg3 = "";
			arg = (string)GetSubstring(o, 0, 27);
			arg4 = "jpg";
			result = TransferBlocks(d, m, 38, arg3, arg2, arg, arg4);
			return result;
		}

		public short GetPhotoLogsList(LINK_PARAMS_TYPE d, string m, DATE_TYPE o, bool y)
		{
			short num = 0;
			ushort timeout = 0;
			ushort num2 = 0;
			string arg = "";
			string arg2 = "";
			string arg3 = "";
			string arg4 = "";
			// The expanded date feeds both SendDate and the day folder chosen below.
			DATE_TYPE dateTime = ExpandDate(o);
			LinkParams = d;
			if (!OpenPort())
			{
				return 2017;
			}
			if (!ConfigureSerial(((LINK_PARAMS_TYPE)LinkParams).sysNo, false))
			{
				ShutdownPort();
				return 1003;
			}
			if (!IsChannelActive(((LINK_PARAMS_TYPE)LinkParams).sysNo, true))
			{
				return 1003;
			}
			if (y)
			{
				timeout = ((LINK_PARAMS_TYPE)LinkParams).timeout;
				((LINK_PARAMS_TYPE)LinkParams).timeout = 15000;
				num = SendDate(dateTime, ref num2);
				((LINK_PARAMS_TYPE)LinkParams).timeout = timeout;
				if (num != 0)
				{
					ShutdownPort();
					return num;
				}
			}
			ShutdownPort();
			string day = (string)ByteToString(dateTime.d);
			// A one-digit day is zero-padded, so 5 becomes "05".
			if (dateTime.d < 10)
			{
				day = (string)ConcatTwoStrings("0", day);
			}
			arg4 = (string)ConcatThreeStrings("/media/xmmc/log_photo/", day, "/");
			arg3 = "log_photo";
			arg2 = "txt";
			num = TransferBlocks((LINK_PARAMS_TYPE)LinkParams, m, 38, arg, arg4, arg3, arg2);
			return num;
		}

		public short GetFeaturesList(LINK_PARAMS_TYPE d, string m)
		{
			short num = 0;
			string arg = "";
			string arg2 = "";
			string arg3 = "";
			string arg4 = "";
			LinkParams = d;
			// The fixed list file ftrs.txt is read from /pw_tmp14/ with code 58; GetPhotosList
			// does the same for photos.txt with code 59.
			arg2 = "/pw_tmp14/";
			arg4 = "ftrs";
			arg = "txt";
			num = TransferBlocks((LINK_PARAMS_TYPE)LinkParams, m, 58, arg3, arg2, arg4, arg);
			return num;
		}

		public short GetPhotosList(LINK_PARAMS_TYPE d, string m)
		{
			short num = 0;
			string arg = "";
			string arg2 = "";
			string arg3 = "";
			string arg4 = "";
			LinkParams = d;
			arg2 = "/pw_tmp14/";
			arg4 = "photos";
			arg = "txt";
			num = TransferBlocks((LINK_PARAMS_TYPE)LinkParams, m, 59, arg3, arg2, arg4, arg);
			return num;
		}

		public short GetFeature(LINK_PARAMS_TYPE d, string m, string o)
		{
			short num = 0;
			string arg = "";
			string arg2 = "";
			string arg3 = "";
			string arg4 = "";
			LinkParams = d;
			arg2 = "/data/pwx/face_pool/features/";
			arg = "ftr";
			// The caller's name is passed through NormalizeText before it is used as the base
			// name; the directory and extension are fixed.
			arg4 = (string)NormalizeText(o);
			num = TransferBlocks((LINK_PARAMS_TYPE)LinkParams, m, 60, arg3, arg2, arg4, arg);
			return num;
		}

		public short GetPhoto(LINK_PARAMS_TYPE d, string m, string o)
		{
			short num = 0;
			string arg = "";
			string arg2 = "";
			string arg3 = "";
			string arg4 = "";
			LinkParams = d;
			arg2 = "/data/pwx/face_pool/photos/";
			arg = "jpg";
			arg4 = (string)NormalizeText(o);
			num = TransferBlocks((LINK_PARAMS_TYPE)LinkParams, m, 61, arg3, arg2, arg4, arg);
			return num;
		}
	}
}
