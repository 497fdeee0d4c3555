/*
 * Each public entry point sends a file or erases a record on a linked device, and returns a short
 * status code. Most methods follow the same order. First, LoadLinkStatus(cbf) runs. Next, they
 * build a BlockTransfer or LinkRecordStore for deviceAddress and copy CurrentState onto it with
 * applyState. Finally, they call a shared helper, passing the linkParams field rather than cbf.
 * The two firmware dispatchers map a numeric fwType onto the per-kind send methods.
 */
using static ixreRel.NetTypes;
using System.Runtime.CompilerServices;

namespace ixreRel
{
	public partial class ixreRelClass
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public short send_pwx_fonts(LINK_PARAMS_TYPE cbf, string pcPath)
		{
			short num = 0;
			LoadLinkStatus(cbf);
			LinkTransfer.BlockTransfer transfer = new LinkTransfer.BlockTransfer(deviceAddress);
			applyState(transfer, CurrentState);
			// The byte given to SendBlockFile is the only thing that differs among the send_pwx_*
			// methods; this one passes 56.
			byte x = 56;
			num = SendBlockFile(transfer, linkParams, pcPath, x);
			return num;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short send_pwx_images(LINK_PARAMS_TYPE cbf, string pcPath)
		{
			short num = 0;
			LoadLinkStatus(cbf);
			LinkTransfer.BlockTransfer transfer = new LinkTransfer.BlockTransfer(deviceAddress);
			applyState(transfer, CurrentState);
			// Passes 14, the same value as send_pwx_image, so both methods run identical code.
			byte x = 14;
			num = SendBlockFile(transfer, linkParams, pcPath, x);
			return num;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short send_pwx_lib(LINK_PARAMS_TYPE cbf, string pcPath)
		{
			short num = 0;
			LoadLinkStatus(cbf);
			LinkTransfer.BlockTransfer transfer = new LinkTransfer.BlockTransfer(deviceAddress);
			applyState(transfer, CurrentState);
			byte a = 12;
			num = SendBlockFile(transfer, linkParams, pcPath, a);
			return num;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short send_pwx_audio(LINK_PARAMS_TYPE cbf, string pcPath)
		{
			short num = 0;
			LoadLinkStatus(cbf);
			LinkTransfer.BlockTransfer transfer = new LinkTransfer.BlockTransfer(deviceAddress);
			applyState(transfer, CurrentState);
			byte x = 15;
			num = SendBlockFile(transfer, linkParams, pcPath, x);
			return num;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short send_pwx_logo(LINK_PARAMS_TYPE cbf, string pcPath)
		{
			short num = 0;
			LoadLinkStatus(cbf);
			LinkTransfer.BlockTransfer transfer = new LinkTransfer.BlockTransfer(deviceAddress);
			applyState(transfer, CurrentState);
			byte x = 53;
			num = SendBlockFile(transfer, linkParams, pcPath, x);
			return num;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short send_pwx_style(LINK_PARAMS_TYPE cbf, string pcPath)
		{
			short num = 0;
			LoadLinkStatus(cbf);
			LinkTransfer.BlockTransfer transfer = new LinkTransfer.BlockTransfer(deviceAddress);
			applyState(transfer, CurrentState);
			byte x = 13;
			num = SendBlockFile(transfer, linkParams, pcPath, x);
			return num;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short send_pwx_image(LINK_PARAMS_TYPE cbf, string pcPath)
		{
			short num = 0;
			LoadLinkStatus(cbf);
			LinkTransfer.BlockTransfer transfer = new LinkTransfer.BlockTransfer(deviceAddress);
			applyState(transfer, CurrentState);
			byte x = 14;
			num = SendBlockFile(transfer, linkParams, pcPath, x);
			return num;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short send_rdr_firmware(LINK_PARAMS_TYPE cbf, string pcPath)
		{
			// Returns 0 without touching the link or reading pcPath.
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short send_pw16xx_firmware(LINK_PARAMS_TYPE cbf, string pcPath, byte fwType)
		{
			short num = 0;
			// When feature 960 is reported, the method returns 0 at once and nothing is loaded or
			// sent.
			if (FeatureFlags.FeatureFlags.HasFeature(960))
			{
				return num;
			}
			LoadLinkStatus(cbf);
			// Each case forwards linkParams, so the chosen send method runs LoadLinkStatus again
			// on those parameters. For example, fwType 5 calls send_pwx_audio, which sends with
			// byte 15.
			byte a = fwType;
			switch (a)
			{
			case 1:
				num = send_pwx_firmware(linkParams, pcPath);
				break;
			case 2:
				num = send_iox_firmware(linkParams, pcPath);
				break;
			case 3:
				num = send_pwx_image(linkParams, pcPath);
				break;
			case 4:
				num = send_pwx_style(linkParams, pcPath);
				break;
			case 5:
				num = send_pwx_audio(linkParams, pcPath);
				break;
			case 6:
				num = send_pwx_logo(linkParams, pcPath);
				break;
			default:
				// Any fwType other than 1 to 6 gives 2023, and nothing is sent.
				num = 2023;
				break;
			}
			return num;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short send_pw1700_pw9200_firmware(LINK_PARAMS_TYPE cbf, string pcPath, byte fwType)
		{
			short num = 0;
			// This gate uses feature 964; when it is set the method returns 0 before any loading.
			if (FeatureFlags.FeatureFlags.HasFeature(964))
			{
				return num;
			}
			LoadLinkStatus(cbf);
			// Values 4 and 5 have no case here and end at 2023. Values 6 and 7 both go to
			// send_reader_firmware, passing 1 and 2 respectively.
			byte a = fwType;
			switch (a)
			{
			case 1:
				num = send_pwx_firmware(linkParams, pcPath);
				break;
			case 2:
				num = send_pwx_fonts(linkParams, pcPath);
				break;
			case 3:
				num = send_pwx_images(linkParams, pcPath);
				break;
			case 6:
				num = send_reader_firmware(linkParams, pcPath, 1);
				break;
			case 7:
				num = send_reader_firmware(linkParams, pcPath, 2);
				break;
			default:
				num = 2023;
				break;
			}
			return num;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short update_pers_file(LINK_PARAMS_TYPE cbf)
		{
			short num = 0;
			LoadLinkStatus(cbf);
			LinkTransfer.BlockTransfer transfer = new LinkTransfer.BlockTransfer(deviceAddress);
			applyState(transfer, CurrentState);
			num = UpdatePersonalization(transfer, linkParams);
			// Only a result of exactly 255 is remapped to 2056; every other value from
			// UpdatePersonalization is returned unchanged.
			bool flag = num != 255;
			if (!flag)
			{
				num = 2056;
			}
			return num;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short erase_template(LINK_PARAMS_TYPE cbf, string mCode, byte fingerNo, byte grp, string fName)
		{
			short num = 0;
			LoadLinkStatus(cbf);
			LinkTransfer.BlockTransfer transfer = new LinkTransfer.BlockTransfer(deviceAddress);
			applyState(transfer, CurrentState);
			// Record kind 23 is passed with the caller's finger number, group and name.
			num = EraseRecord(transfer, linkParams, 23, mCode, fingerNo, grp, fName);
			return num;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short erase_pw1410_template(LINK_PARAMS_TYPE cbf, uint id, byte fingerNo, bool lastTmplF)
		{
			short num = 0;
			LoadLinkStatus(cbf);
			// Unlike the other methods, this one works through a LinkRecordStore rather than a
			// BlockTransfer.
			FrameStorage.LinkRecordStore store = new FrameStorage.LinkRecordStore(deviceAddress);
			applyState(store, CurrentState);
			num = EraseStoredTemplate(store, linkParams, id, fingerNo, lastTmplF);
			return num;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short erase_all_pw1410_template(LINK_PARAMS_TYPE cbf)
		{
			short num = 0;
			LoadLinkStatus(cbf);
			FrameStorage.LinkRecordStore store = new FrameStorage.LinkRecordStore(deviceAddress);
			applyState(store, CurrentState);
			// Uses the same helper as erase_pw1410_template with id 0, fingerNo 255
			// (byte.MaxValue) and lastTmplF true.
			num = EraseStoredTemplate(store, linkParams, 0u, byte.MaxValue, true);
			return num;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short erase_face(LINK_PARAMS_TYPE cbf, string mCode, byte grp, string fName)
		{
			short num = 0;
			// This method does not call LoadLinkStatus, and it passes cbf itself to EraseRecord
			// instead of linkParams.
			LinkTransfer.BlockTransfer transfer = new LinkTransfer.BlockTransfer(deviceAddress);
			applyState(transfer, CurrentState);
			// Record kind 24 with finger number fixed at 0.
			num = EraseRecord(transfer, cbf, 24, mCode, 0, grp, fName);
			return num;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short erase_photo(LINK_PARAMS_TYPE cbf, string mCode, byte grp)
		{
			short num = 0;
			LoadLinkStatus(cbf);
			LinkTransfer.BlockTransfer transfer = new LinkTransfer.BlockTransfer(deviceAddress);
			applyState(transfer, CurrentState);
			// Record kind 28 with finger number 0 and an empty name, since only mCode and grp come
			// from the caller.
			num = EraseRecord(transfer, linkParams, 28, mCode, 0, grp, "");
			return num;
		}
	}
}
