/*
 * Exposes device operations on ixreRelClass, each of which builds a fresh worker object
 * (CardDataWriter, TitleWriter, LinkSession or BlockTransfer) on deviceAddress and returns that
 * worker's short status unchanged. Most methods first call LoadLinkStatus with the caller's
 * parameters, copy CurrentState into the worker with SetSnapshot, and then pass the linkParams
 * field, not their own argument, to the worker. Reads that depend on hardware return -1 and leave
 * the ref arguments untouched when the hardware check fails. set_pw1500_communication_mode and
 * convertCoolDiskRecords skip LoadLinkStatus and pass their argument straight through.
 */
using static ixreRel.NetTypes;
using System.Windows.Forms;
using LinkTransfer;
using App.Framing;
using KeyCardEncoder;
using LinkRecords;
using System.Runtime.CompilerServices;
using Protocol.Titles;

namespace ixreRel
{
	public partial class ixreRelClass
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public short sendPassword(NetTypes.LINK_PARAMS_TYPE lp, string pass)
		{
			short result = 0;
			LoadLinkStatus(lp);
			CardDataWriter ixreRelObject = new CardDataWriter(deviceAddress);
			ixreRelObject.SetSnapshot(CurrentState);
			result = ixreRelObject.SendPassword(linkParams, pass);
			return result;
		}

		/// <summary>
		/// Unlike its siblings, this method never calls LoadLinkStatus and hands lp itself to
		/// SetCommunicationMode, so the linkParams field plays no part here.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public short set_pw1500_communication_mode(NetTypes.LINK_PARAMS_TYPE lp, bool fensarioModeF, byte minutes, byte flags)
		{
			short result = 0;
			CardDataWriter ixreRelObject = new CardDataWriter(deviceAddress);
			ixreRelObject.SetSnapshot(CurrentState);
			result = ixreRelObject.SetCommunicationMode(lp, fensarioModeF, minutes, flags);
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short sendIOMode(NetTypes.LINK_PARAMS_TYPE lp, byte ioMode)
		{
			short result = 0;
			LoadLinkStatus(lp);
			CardDataWriter ixreRelObject = new CardDataWriter(deviceAddress);
			ixreRelObject.SetSnapshot(CurrentState);
			result = ixreRelObject.SendIOMode(linkParams, ioMode);
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short sendGroupCodes(NetTypes.LINK_PARAMS_TYPE lp, ushort[] groups)
		{
			short result = 0;
			LoadLinkStatus(lp);
			CardDataWriter ixreRelObject = new CardDataWriter(deviceAddress);
			ixreRelObject.SetSnapshot(CurrentState);
			result = ixreRelObject.SendGroupCodes(linkParams, groups);
			return result;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		public short sendTitles(NetTypes.LINK_PARAMS_TYPE lp, byte lang, NetTypes.TITLE_RECORD_TYPE[] titles)
		{
			short result = 0;
			LoadLinkStatus(lp);
			TitleWriter ixreRelObject = new TitleWriter(deviceAddress);
			ixreRelObject.SetSnapshot(CurrentState);
			result = ixreRelObject.SendTitles(linkParams, lang, titles);
			return result;
		}

        /// <summary>
        /// When hwType is the block device, the whole read is a BlockTransfer.ReceiveBlock call
        /// with no SetSnapshot; only records and bonesFN can change, and recs, gateNo and textFile
        /// are ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public short getIOs(NetTypes.LINK_PARAMS_TYPE cbf, string fPath, ref ushort records, ref string bonesFN, ref IN_OUT_RECORD_TYPE[] recs, uint gateNo, string textFile)
		{
			short result = 0;
			LoadLinkStatus(cbf);
			if (cbf.hwType == NetTypes.LINK_HW_TYPE.ixreRel_HW_blockDevice)
			{
				BlockTransfer blockLink = new BlockTransfer(deviceAddress);
				result = blockLink.ReceiveBlock(linkParams, fPath, ref records, ref bonesFN);
				return result;
			}
			// On the other hardware types, the session's Context carries the text file name. The
			// session then reads through either the legacy or the current record path.
			LinkSession myLink = new LinkSession(deviceAddress);
			myLink.Context = textFile;
			// Only an empty name is replaced by the default; a null textFile is kept, because null
			// == "" is false.
			if (myLink.Context == "")
			{
				myLink.Context = "ios.txt";
			}
			myLink.SetSnapshot(CurrentState);
			// The legacy check takes the raw cbf argument, while the block-device test above reads
			// cbf.hwType directly.
			if (IsLegacyHardware(cbf))
			{
				result = myLink.ReadRecords(linkParams, fPath, ref records, ref bonesFN, ref recs, gateNo);
			}
			else
			{
				result = myLink.ExecuteRead(linkParams, fPath, ref records, ref bonesFN, ref recs, gateNo);
			}
			return result;
		}

        /// <summary>
        /// Log retrieval runs only when IsNewHardware(linkParams) holds; otherwise the initial -1
        /// is returned and records, logsFN and recs keep the caller's values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public short get_logs(NetTypes.LINK_PARAMS_TYPE cbf, string fPath, ref ushort records, ref string logsFN, ref LOG_RECORD_TYPE[] recs, uint gateNo)
		{
			short result = -1;
			LoadLinkStatus(cbf);
			if (IsNewHardware(linkParams))
			{
				LinkSession ixreRelObject = new LinkSession(deviceAddress);
				ixreRelObject.SetSnapshot(CurrentState);
				result = ixreRelObject.RunTransfer(linkParams, fPath, ref records, ref logsFN, ref recs, gateNo);
			}
			return result;
		}

        /// <summary>
        /// Same gate as get_logs: the photo log list is requested only for new hardware, with the
        /// date and makeListF passed on as given, else -1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public short get_photo_logs_list(NetTypes.LINK_PARAMS_TYPE cbf, string fPath, DATE_TYPE dat, bool makeListF)
		{
			short result = -1;
			LoadLinkStatus(cbf);
			if (IsNewHardware(linkParams))
			{
				BlockTransfer ixreRelObject = new BlockTransfer(deviceAddress);
				ixreRelObject.SetSnapshot(CurrentState);
				result = ixreRelObject.GetPhotoLogsList(linkParams, fPath, dat, makeListF);
			}
			return result;
		}

        /// <summary>
        /// This method and the three pw18xx methods after it run only for the pw1800 USB/RS232
        /// type, tested on cbf.hwType. On any other type they return -1 without building a
        /// BlockTransfer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public short pw18xx_get_features_list(NetTypes.LINK_PARAMS_TYPE cbf, string fPath)
		{
			short result = -1;
			LoadLinkStatus(cbf);
			if (cbf.hwType == NetTypes.LINK_HW_TYPE.ixreRel_HW_pw1800_usbOrRS232)
			{
				BlockTransfer ixreRelObject = new BlockTransfer(deviceAddress);
				ixreRelObject.SetSnapshot(CurrentState);
				result = ixreRelObject.GetFeaturesList(linkParams, fPath);
			}
			return result;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		public short pw18xx_get_photos_list(NetTypes.LINK_PARAMS_TYPE cbf, string fPath)
		{
			short result = -1;
			LoadLinkStatus(cbf);
			if (cbf.hwType == NetTypes.LINK_HW_TYPE.ixreRel_HW_pw1800_usbOrRS232)
			{
				BlockTransfer ixreRelObject = new BlockTransfer(deviceAddress);
				ixreRelObject.SetSnapshot(CurrentState);
				result = ixreRelObject.GetPhotosList(linkParams, fPath);
			}
			return result;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		public short pw18xx_get_this_feature(NetTypes.LINK_PARAMS_TYPE cbf, string fPath, string fN)
		{
			short result = -1;
			LoadLinkStatus(cbf);
			if (cbf.hwType == NetTypes.LINK_HW_TYPE.ixreRel_HW_pw1800_usbOrRS232)
			{
				BlockTransfer ixreRelObject = new BlockTransfer(deviceAddress);
				ixreRelObject.SetSnapshot(CurrentState);
				result = ixreRelObject.GetFeature(linkParams, fPath, fN);
			}
			return result;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		public short pw18xx_get_this_photo(NetTypes.LINK_PARAMS_TYPE cbf, string fPath, string fN)
		{
			short result = -1;
			LoadLinkStatus(cbf);
			if (cbf.hwType == NetTypes.LINK_HW_TYPE.ixreRel_HW_pw1800_usbOrRS232)
			{
				BlockTransfer ixreRelObject = new BlockTransfer(deviceAddress);
				ixreRelObject.SetSnapshot(CurrentState);
				result = ixreRelObject.GetPhoto(linkParams, fPath, fN);
			}
			return result;
		}

        /// <summary>
        /// Fetches a single photo log file by name, gated by IsNewHardware like
        /// get_photo_logs_list, and returns -1 otherwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public short get_photo_log(NetTypes.LINK_PARAMS_TYPE cbf, string fPath, string fileName)
		{
			short result = -1;
			LoadLinkStatus(cbf);
			if (IsNewHardware(linkParams))
			{
				BlockTransfer ixreRelObject = new BlockTransfer(deviceAddress);
				ixreRelObject.SetSnapshot(CurrentState);
				result = ixreRelObject.GetPhotoLog(linkParams, fPath, fileName);
			}
			return result;
		}

        /// <summary>
        /// Works on cbf as passed, with no LoadLinkStatus and no SetSnapshot, so CurrentState is
        /// not copied into the session. Context takes textFile with no "ios.txt" fallback, unlike
        /// getIOs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public short convertCoolDiskRecords(NetTypes.LINK_PARAMS_TYPE cbf, string fPath, string fName, ref ushort records, ref IN_OUT_RECORD_TYPE[] recs, string textFile)
		{
			short result = 0;
			LinkSession ixreRelObject = new LinkSession(deviceAddress);
			ixreRelObject.Context = textFile;
			result = ixreRelObject.ExportRecords(cbf, fPath, fName, ref records, ref recs);
			return result;
		}
	}
}
