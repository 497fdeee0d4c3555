/*
 * Exposes device-link operations as public methods of a partial class, each returning the Int16
 * status of a helper call. Ten of the twelve public methods first call LoadLinkStatus with the
 * caller's parameters and then pass this.linkParams, not the argument, to the helper. Each
 * operation builds a fresh KeyCardLinkDevice, TitleSession, LinkSession or RecordConverter from
 * this.deviceAddress and usually opens it on this.sessionHandle before the request. Two private
 * switches on hwType pick the path: IsModernDevice chooses between older and newer transfer calls,
 * and SupportsPhotoLogs gates the log and photo operations, which return -1 when the hardware type
 * is not listed.
 */
using System;
using System.Linq;
using NetTypes;
using Commands;
using Titles;
using LinkProtocol;
using App.FileTransfer;
using System.Windows.Forms;

namespace ixreRel
{
	public partial class ixreRelClass
	{
		/// <summary>
		/// Loads link status from cbf0 first, so the linkParams given to SendPassword follow the
		/// caller's parameters; the helper's result is returned as is.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Int16 sendPassword(LINK_PARAMS_TYPE cbf0, string pass)
		{
			KeyCardLinkDevice m;
			Int16 r;

			r = 0;
			LoadLinkStatus(cbf0);

			// Init the communication
			m = new KeyCardLinkDevice(this.deviceAddress);
			m.Open(this.sessionHandle);
			r = m.SendPassword(this.linkParams, pass);

			return r;
		}
		/// <summary>
		/// Unlike its neighbours this skips LoadLinkStatus and hands cbf0 straight to
		/// SetCommunicationMode, so this.linkParams is neither read nor refreshed here.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Int16 set_pw1500_communication_mode(LINK_PARAMS_TYPE cbf0, bool fensarioModeF, byte minutes, byte flags)
		{
			KeyCardLinkDevice m;
			Int16 r;

			r = 0;

			// Init the communication
			m = new KeyCardLinkDevice(this.deviceAddress);
			m.Open(this.sessionHandle);
			r = m.SetCommunicationMode(cbf0, fensarioModeF, minutes, flags);

			return r;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Int16 sendIOMode(LINK_PARAMS_TYPE cbf0, byte ioMode)
		{
			KeyCardLinkDevice m;
			Int16 r;

			r = 0;
			LoadLinkStatus(cbf0);

			// Init the communication
			m = new KeyCardLinkDevice(this.deviceAddress);
			m.Open(this.sessionHandle);
			// The I/O mode byte is forwarded without any range check in this method.
			r = m.SendIOMode(this.linkParams, ioMode);

			return r;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Int16 sendGroupCodes(LINK_PARAMS_TYPE cbf0, UInt16[] groups)
		{
			KeyCardLinkDevice m;
			Int16 r;

			r = 0;
			LoadLinkStatus(cbf0);

			// Init the communication
			m = new KeyCardLinkDevice(this.deviceAddress);
			m.Open(this.sessionHandle);
			// The groups array is passed through as given, with no length or null check here.
			r = m.SendGroupCodes(this.linkParams, groups);

			return r;
		}
		// Titles
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Int16 sendTitles(LINK_PARAMS_TYPE cbf0, byte lang, TITLE_RECORD_TYPE[] titles)
		{
			// Titles go through a TitleSession rather than a KeyCardLinkDevice, but follow the
			// same load, open, send order.
			TitleSession m;
			Int16 r;

			r = 0;
			LoadLinkStatus(cbf0);

			// Init the communication
			m = new TitleSession(this.deviceAddress);
			m.Open(this.sessionHandle);
			r = m.SendTitles(this.linkParams, lang, titles);

			return r;
		}
		// IO Records reading
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Int16 getIOs(LINK_PARAMS_TYPE cbf, string fPath, ref UInt16 records, ref string bonesFN,
										  ref IN_OUT_RECORD_TYPE[] recs, UInt32 gateNo, string textFile)
		{
			Int16 R;
			LinkSession m;
			RecordConverter c;

			R = 0;
			LoadLinkStatus(cbf);

			// Bones?
			if (cbf.hwType != 6)
			{
				// Create the object to read records
				m = new LinkSession(this.deviceAddress);

				// Text file name
				m.SessionToken = textFile;
				// Only an empty string falls back to "ios.txt"; a null textFile does not equal ""
				// and stays null.
				if (m.SessionToken == "")
					m.SessionToken = "ios.txt";

				// Init the communication
				m.Open(this.sessionHandle);

				// This check reads cbf directly rather than this.linkParams; for example hwType 4
				// takes ReadRecords and hwType 1 takes ProcessRequest.
				if (!IsModernDevice(cbf))
				{
					R = m.ProcessRequest(this.linkParams, fPath, ref records, ref bonesFN, ref recs, gateNo);
				}
				else
				{
					// Read records from the MODE
					R = m.ReadRecords(this.linkParams, fPath, ref records, ref bonesFN, ref recs, gateNo);
				}
			}
			else
			{
				// hwType 6 lands here; the RecordConverter is used without Open, and recs is left
				// as the caller passed it.
				c = new RecordConverter(this.deviceAddress);
				R = c.ReadBlock(this.linkParams, fPath, ref records, ref bonesFN);
			}

			return R;
		}
		// LOGS reading
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Int16 get_logs(LINK_PARAMS_TYPE cbf, string fPath, ref UInt16 records, ref string logsFN,
										    ref LOG_RECORD_TYPE[] recs, UInt32 gateNo)
		{
			Int16 R;
			LinkSession m;

			// R starts at -1, so an unsupported hwType returns -1 without opening a session.
			R = -1;
			LoadLinkStatus(cbf);

			// Check for supported devices
			if (SupportsPhotoLogs(this.linkParams))
			{
				// Init the communication
				m = new LinkSession(this.deviceAddress);
				m.Open(this.sessionHandle);

				// Read records from the MODE
				R = m.TransferBlocks(this.linkParams, fPath, ref records, ref logsFN, ref recs, gateNo);
			}

			return R;
		}

		// Photo Logs - Image
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Int16 get_photo_logs_list(LINK_PARAMS_TYPE cbf, string fPath, DATE_TYPE dat, Boolean makeListF)
		{
			Int16 R;
			RecordConverter m;

			// Same gate as get_logs; -1 is returned when SupportsPhotoLogs is false.
			R = -1;
			LoadLinkStatus(cbf);

			// Check for supported devices
			if (SupportsPhotoLogs(this.linkParams))
			{
				// Init the communication
				m = new RecordConverter(this.deviceAddress);
				m.Open(this.sessionHandle);

				// Read photo logs from the DL
				R = m.GetPhotoLogsList(this.linkParams, fPath, dat, makeListF);
			}

			return R;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Int16 get_photo_log(LINK_PARAMS_TYPE cbf, string fPath, string fileName)
		{
			Int16 R;
			RecordConverter m;

			// Also gated on SupportsPhotoLogs, with -1 returned for unlisted hardware types.
			R = -1;
			LoadLinkStatus(cbf);

			// Check for supported devices
			if (SupportsPhotoLogs(this.linkParams))
			{
				// Init the communication
				m = new RecordConverter(this.deviceAddress);
				m.Open(this.sessionHandle);

				// Read photo logs from the DL
				R = m.GetPhotoLog(this.linkParams, fPath, fileName);
			}

			return R;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Int16 convertCoolDiskRecords(LINK_PARAMS_TYPE cbf, string fPath, string fName, ref UInt16 records, ref IN_OUT_RECORD_TYPE[] recs, string textFile)
		{
			Int16 R;
			LinkSession m = null;

			R = 0;
			// Here the session is created but never opened and link status is not loaded; cbf goes
			// straight to ConvertRecords.
			m = new LinkSession(this.deviceAddress);

			// No default name is applied here, unlike in getIOs.
			m.SessionToken = textFile;			// Text file name

			// Convert
			R = m.ConvertRecords(cbf, fPath, fName, ref records, ref recs);

			return R;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Int16 getImage(LINK_PARAMS_TYPE cbf, string fPath, ref UInt16 records, ref string bonesFN, UInt32 gateNo)
		{
			Int16 R;
			LinkSession m;
			IN_OUT_RECORD_TYPE[] recs;

			R = 0;
			LoadLinkStatus(cbf);

			// Init the communication
			m = new LinkSession(this.deviceAddress);
			m.Open(this.sessionHandle);

			// One-element array used only to satisfy the ref argument of TransferImage; whatever
			// it holds afterwards is dropped on return.
			recs = new IN_OUT_RECORD_TYPE[1];
			if (!IsModernDevice(this.linkParams))
			{
				R = m.TransferLegacyImage(this.linkParams, fPath, ref records, ref bonesFN, gateNo);
			}
			else
			{
				// Read records from the MODE
				R = m.TransferImage(this.linkParams, fPath, ref records, ref bonesFN, ref recs, gateNo);
			}

			return R;
		}
		/// <summary>
		/// Listed hwType values return true and every other value returns false, for example 6 or
		/// 12.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private Boolean IsModernDevice(LINK_PARAMS_TYPE d)
		{
			Boolean R;

			switch (d.hwType)
			{
				case 4:
				case 5:
				case 7:
				case 8:
				case 9:
				case 10:
				case 11:
				case 13:
				case 14:
				case 15:
				case 16:
					R = true;
					break;

				default:
					R = false;
					break;
			}

			return R;
		}
		/// <summary>
		/// Every value listed here is also one that IsModernDevice accepts; 4, 5, 7, 10 and 11
		/// count as modern but return false here.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private Boolean SupportsPhotoLogs(LINK_PARAMS_TYPE d)
		{
			Boolean R;

			switch (d.hwType)
			{
				case 8:
				case 9:
				case 13:
				case 14:
				case 15:
				case 16:
					R = true;
					break;

				default:
					R = false;
					break;
			}

			return R;
		}
		// IO Recovery reading
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Int16 recoverIOs(LINK_PARAMS_TYPE cbf, string fPath, DATE_TYPE fromDate, DATE_TYPE toDate,
											  ref UInt16 records, ref string bonesFN, ref IN_OUT_RECORD_TYPE[] recs, UInt32 gateNo)
		{
			Int16 R;
			LinkSession m;

			R = 0;
			LoadLinkStatus(cbf);

			// Init the communication
			m = new LinkSession(this.deviceAddress);
			m.Open(this.sessionHandle);

			// The date range is passed to QueryRecords for older types and to TransferWithDates
			// otherwise; both paths fill records, bonesFN and recs through ref.
			if (!IsModernDevice(this.linkParams))
			{
				// Read records from the MODE
				R = m.QueryRecords(this.linkParams, fPath, fromDate, toDate, ref records, ref bonesFN, ref recs, gateNo);
			}
			else
			{
				// Read records from the MODE
				R = m.TransferWithDates(this.linkParams, fPath, fromDate, toDate, ref records, ref bonesFN, ref recs, gateNo);
			}

			return R;
		}
	}
}
