/*
 * Exposes device operations as methods that each return a short status code: file and firmware
 * uploads, template, face and photo erasure, personnel file updates, key and IP changes, and meal
 * and pre-sell settings. Most follow one sequence: LoadLinkStatus(cbf), then a RecordConverter or
 * Pw1410 TemplateCommand built from deviceAddress, AttachSession with sessionHandle, and a helper
 * call that receives this.linkParams rather than cbf. The instance fields deviceAddress,
 * sessionHandle and linkParams are read by most methods, so calls on one instance share that
 * state. The two firmware dispatchers route a fwType byte to other send_ methods, and several
 * methods replace one specific returned code with another.
 */
using System.Runtime.CompilerServices;
using App.FileTransfer;

namespace ixreRel
{
	public partial class ixreRelClass
	{
		/// <summary>
		/// Sends the file at pcPath through SendFile with the type byte fixed at 14, so this method
		/// only ever uploads that one kind of file.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public short send_pwx_image(NetTypes.LINK_PARAMS_TYPE cbf, string pcPath)
		{
			short result = 0;
			LoadLinkStatus(cbf);
			// A new converter is created on each call and bound to the shared session handle
			// before anything is sent.
			RecordConverter converter = new RecordConverter(this.deviceAddress);
			AttachSession(converter, this.sessionHandle);
			byte fileType = 14;
			result = SendFile(converter, this.linkParams, pcPath, fileType);
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short send_rdr_firmware(NetTypes.LINK_PARAMS_TYPE cbf, string pcPath)
		{
			return 0;
		}

		/// <summary>
		/// Returns 0 at once when feature flag 960 is enabled, before the link status is loaded.
		/// Otherwise fwType values 1 to 6 each select one sender, which is given this.linkParams,
		/// and any other value returns 2023. For example, fwType 3 calls send_pwx_image, which
		/// calls LoadLinkStatus again with the already loaded linkParams.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public short send_pw16xx_firmware(NetTypes.LINK_PARAMS_TYPE cbf, string pcPath, byte fwType)
		{
			short result = 0;
			if (FeatureFlags.FeatureFlags.IsFeatureEnabled(960))
			{
				return result;
			}
			LoadLinkStatus(cbf);
			switch (fwType)
			{
			case 1:
				result = this.send_pwx_firmware(this.linkParams, pcPath);
				break;
			case 2:
				result = this.send_iox_firmware(this.linkParams, pcPath);
				break;
			case 3:
				result = this.send_pwx_image(this.linkParams, pcPath);
				break;
			case 4:
				result = this.send_pwx_style(this.linkParams, pcPath);
				break;
			case 5:
				result = this.send_pwx_audio(this.linkParams, pcPath);
				break;
			case 6:
				result = this.send_pwx_logo(this.linkParams, pcPath);
				break;
			default:
				result = 2023;
				break;
			}
			return result;
		}

		/// <summary>
		/// Has the same shape as send_pw16xx_firmware but is gated on flag 964 and uses a different
		/// map. Values 1, 2 and 3 select firmware, fonts and images, and 6 and 7 both go to
		/// send_reader_firmware with a third argument of 1 or 2. Values 4 and 5 have no case, so
		/// like any other unmapped value they return 2023.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public short send_pw1700_pw9200_firmware(NetTypes.LINK_PARAMS_TYPE cbf, string pcPath, byte fwType)
		{
			short result = 0;
			if (FeatureFlags.FeatureFlags.IsFeatureEnabled(964))
			{
				return result;
			}
			LoadLinkStatus(cbf);
			switch (fwType)
			{
			case 1:
				result = this.send_pwx_firmware(this.linkParams, pcPath);
				break;
			case 2:
				result = this.send_pwx_fonts(this.linkParams, pcPath);
				break;
			case 3:
				result = this.send_pwx_images(this.linkParams, pcPath);
				break;
			case 6:
				result = this.send_reader_firmware(this.linkParams, pcPath, 1);
				break;
			case 7:
				result = this.send_reader_firmware(this.linkParams, pcPath, 2);
				break;
			default:
				result = 2023;
				break;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short update_pers_file(NetTypes.LINK_PARAMS_TYPE cbf)
		{
			short result = 0;
			LoadLinkStatus(cbf);
			RecordConverter converter = new RecordConverter(this.deviceAddress);
			AttachSession(converter, this.sessionHandle);
			result = UpdatePersFile(converter, this.linkParams);
			// A result of 255 from UpdatePersFile is returned as 2056. Every other value,
			// including 0, is passed back unchanged.
			bool flag = result != 255;
			if (!flag)
			{
				result = 2056;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short erase_template(NetTypes.LINK_PARAMS_TYPE cbf, string mCode, byte fingerNo, byte grp, string fName)
		{
			short result = 0;
			LoadLinkStatus(cbf);
			RecordConverter converter = new RecordConverter(this.deviceAddress);
			AttachSession(converter, this.sessionHandle);
			// Templates, faces and photos are all erased through EraseTemplate and are told apart
			// by this kind byte: 23 here, 24 in erase_face and 28 in erase_photo.
			result = EraseTemplate(converter, this.linkParams, 23, mCode, fingerNo, grp, fName);
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short erase_pw1410_template(NetTypes.LINK_PARAMS_TYPE cbf, uint id, byte fingerNo, bool lastTmplF)
		{
			short result = 0;
			LoadLinkStatus(cbf);
			Pw1410Commands.TemplateCommand command = new Pw1410Commands.TemplateCommand(this.deviceAddress);
			AttachSession(command, this.sessionHandle);
			result = EraseTemplateById(command, this.linkParams, id, fingerNo, lastTmplF);
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short erase_all_pw1410_template(NetTypes.LINK_PARAMS_TYPE cbf)
		{
			short result = 0;
			LoadLinkStatus(cbf);
			Pw1410Commands.TemplateCommand command = new Pw1410Commands.TemplateCommand(this.deviceAddress);
			AttachSession(command, this.sessionHandle);
			// Uses the same call as a single erase, with id 0, finger 255 (byte.MaxValue) and
			// lastTmplF true as the arguments that cover the whole set.
			result = EraseTemplateById(command, this.linkParams, 0u, byte.MaxValue, true);
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short erase_face(NetTypes.LINK_PARAMS_TYPE cbf, string mCode, byte grp, string fName)
		{
			short result = 0;
			// Unlike the other methods, this one does not call LoadLinkStatus and passes cbf
			// itself to EraseTemplate, so this.linkParams is neither refreshed nor read here. The
			// finger number is fixed at 0.
			RecordConverter converter = new RecordConverter(this.deviceAddress);
			AttachSession(converter, this.sessionHandle);
			result = EraseTemplate(converter, cbf, 24, mCode, 0, grp, fName);
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short erase_photo(NetTypes.LINK_PARAMS_TYPE cbf, string mCode, byte grp)
		{
			short result = 0;
			LoadLinkStatus(cbf);
			RecordConverter converter = new RecordConverter(this.deviceAddress);
			AttachSession(converter, this.sessionHandle);
			// A photo erase passes finger 0 and an empty name, keeping only mCode and grp as
			// selectors.
			result = EraseTemplate(converter, this.linkParams, 28, mCode, 0, grp, "");
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short delete_pers_photos(NetTypes.LINK_PARAMS_TYPE cbf, byte subCmd, ref ushort recs)
		{
			short result = 0;
			LoadLinkStatus(cbf);
			RecordConverter converter = new RecordConverter(this.deviceAddress);
			AttachSession(converter, this.sessionHandle);
			// recs is passed by ref, so the caller sees whatever count ReadPacketHeader leaves in
			// it. A result of 162 is then returned as 1009.
			result = converter.ReadPacketHeader(this.linkParams, subCmd, ref recs);
			bool flag = result != 162;
			if (!flag)
			{
				result = 1009;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short send_times(NetTypes.LINK_PARAMS_TYPE cbf, string pcPath)
		{
			short result = 0;
			LoadLinkStatus(cbf);
			RecordConverter converter = new RecordConverter(this.deviceAddress);
			AttachSession(converter, this.sessionHandle);
			result = SendTimes(converter, this.linkParams, pcPath);
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short change_key(NetTypes.LINK_PARAMS_TYPE cbf, byte[] key, byte keyVer)
		{
			short result = 0;
			LoadLinkStatus(cbf);
			// Changing the key requires encryption on the loaded link. When encryptF is false the
			// method returns 2050 without building a converter or sending the key.
			bool flag = this.linkParams.encryptF;
			if (!flag)
			{
				return 2050;
			}
			RecordConverter converter = new RecordConverter(this.deviceAddress);
			AttachSession(converter, this.sessionHandle);
			result = ChangeKey(converter, this.linkParams, key, keyVer);
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short change_ip(NetTypes.LINK_PARAMS_TYPE cbf, string ip, string netMask, string gateWay)
		{
			short result = 0;
			LoadLinkStatus(cbf);
			RecordConverter converter = new RecordConverter(this.deviceAddress);
			AttachSession(converter, this.sessionHandle);
			result = ChangeIp(converter, this.linkParams, ip, netMask, gateWay);
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short send_vade_params(NetTypes.LINK_PARAMS_TYPE cbf, string pcPath, byte id)
		{
			short result = 0;
			LoadLinkStatus(cbf);
			RecordConverter converter = new RecordConverter(this.deviceAddress);
			AttachSession(converter, this.sessionHandle);
			result = SendVadeParams(converter, this.linkParams, pcPath, id);
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short send_vade_meals(NetTypes.LINK_PARAMS_TYPE cbf, string pcPath, byte id, ref string error_str)
		{
			short result = 0;
			LoadLinkStatus(cbf);
			RecordConverter converter = new RecordConverter(this.deviceAddress);
			AttachSession(converter, this.sessionHandle);
			result = SendVadeMeals(converter, this.linkParams, pcPath, id);
			// error_str is set from the converter's CurrentLine after the send, whatever the
			// result, so the caller receives it on success as well as on failure.
			error_str = (string)converter.CurrentLine;
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short send_pre_sell(NetTypes.LINK_PARAMS_TYPE cbf, string pcPath, byte id, byte vadeNo)
		{
			short result = 0;
			LoadLinkStatus(cbf);
			RecordConverter converter = new RecordConverter(this.deviceAddress);
			AttachSession(converter, this.sessionHandle);
			result = SendPreSell(converter, this.linkParams, pcPath, id, vadeNo);
			return result;
		}
	}
}
