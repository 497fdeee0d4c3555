/*
 * Checks a local titrs.dat file's header, length and checksum, then hands it to TransferBlock if
 * it passes or the check is switched off. Helpers parse numeric fields that start at character 7
 * of a string, and write a tagged, length-prefixed UTF-8 string into a byte buffer.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using ixreRel.NetTypes;

namespace App.FileTransfer
{
	internal partial class RecordConverter : BlockTransfer.DateCodec
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		private short ReadFileVersion(string d)
		{
			short result;
			byte[] array = new byte[200];
			try
			{
				this.fileStream = new FileStream(Path.Combine(d, "titrs.dat"), FileMode.Open);
				this.reader = new BinaryReader(this.fileStream);
				int count = (int)this.fileStream.Length;
				// Files over 200 bytes, or a declared length beyond the file size, give 2020; a
				// first byte other than 96 gives 2023.
				if (count > 200)
				{
					result = 2020;
				}
				else
				{
					array = this.reader.ReadBytes(count);
					byte length = array[1];
					if (array[0] != 96)
					{
						result = 2023;
					}
					else if (length > count)
					{
						result = 2020;
					}
					else
					{
						ushort num4 = 0;
						for (byte b = 0; b < length - 2; b += 1)
						{
							num4 += (ushort)array[(int)b];
						}
						// The checksum is stored low byte first in the last two bytes of the
						// declared length. For example, with length 5 the first three bytes are
						// summed and compared with array[4]*256+array[3]; a mismatch gives 2032.
						ushort num3 = (ushort)((int)array[(int)(length - 1)] * 256 + (int)array[(int)(length - 2)]);
						result = (short)(num3 != num4 ? 2032 : 0);
					}
				}
				this.fileStream.Close();
				this.reader.Close();
			}
			catch
			{
				if (this.fileStream != null)
				{
					this.fileStream.Close();
				}
				// Any exception, including a file shorter than two bytes, becomes 2003.
				result = 2003;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short LoadTitrsFile(LINK_PARAMS_TYPE d, string m)
		{
			short num = 0;
			// With this flag on, validation is skipped and num stays 0, so the transfer always
			// runs.
			if (!FeatureFlags.FeatureFlags.IsFeatureEnabled(792))
			{
				num = this.ReadFileVersion(m);
			}
			bool flag = num != 0;
			if (!flag)
			{
				string path;
				string str;
				str = "dat";
				path = Path.Combine(m, "titrs.dat");
				uint num2 = 0u;
				num = this.TransferBlock(d, path, 33, "", "/home/pwx/misc/", "titrs", str, ref num2, true);
			}
			return num;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool TryParseUInt16Field(string d, byte m, ref ushort o)
		{
			bool result;
			try
			{
				// The field starts at character 7 and is m characters long; out-of-range or
				// non-numeric text returns false.
				string text = d.Substring(7, (int)m);
				o = ushort.Parse(text);
				result = true;
			}
			catch
			{
				result = false;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool TryParseByteField(string d, byte m, ref byte o)
		{
			bool result;
			try
			{
				string text = d.Substring(7, (int)m);
				o = byte.Parse(text);
				result = true;
			}
			catch
			{
				result = false;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool TryReadByteValue(string d, ref byte m)
		{
			string text = null;
			// Eight characters give a one-digit value and nine or more give two; shorter strings
			// fail before parsing.
			if (d.Length == 8)
			{
				text = d.Substring(7, 1);
			}
			else if (d.Length >= 9)
			{
				text = d.Substring(7, 2);
			}
			else
			{
				return false;
			}
			try
			{
				m = byte.Parse(text);
				return true;
			}
			catch
			{
				return false;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private short WriteEncodedString(string d, ref byte[] m, ref short o, byte y)
		{
			byte[] array = new byte[80];
			UTF8Encoding utf8Encoding = new UTF8Encoding();
			short result = 0;
			try
			{
				string text = d.Substring(7, d.Length - 7);
				array = utf8Encoding.GetBytes(text);
				// Writes tag y, then the UTF-8 byte count, then the bytes, leaving o past them; on
				// failure y is returned as the status.
				m[(int)(o++)] = y;
				m[(int)(o++)] = (byte)array.Length;
				for (byte b2 = 0; b2 < array.Length; b2 += 1)
				{
					m[(int)(o++)] = array[(int)b2];
				}
			}
			catch
			{
				result = y;
			}
			return result;
		}
	}
}
