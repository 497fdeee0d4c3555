/*
 * Encrypts and decrypts single 8-byte blocks in place with a DES-style Feistel cipher applied
 * three times, encrypt-decrypt-encrypt, under two 8-byte key halves. SplitKey fills KeyLeft and
 * KeyRight from a 16-byte key. PrepareContext, or BuildContext inside the Full methods, turns
 * those halves into subkey schedules kept in one static CipherContext that every instance shares.
 * The Stage methods reuse whatever schedule is already stored, so they depend on an earlier
 * PrepareContext or Full call. Each pass goes through ProcessBlock, which reads the block as two
 * big-endian 32-bit halves, permutes bits, runs 16 rounds of table lookups and writes the result
 * back.
 */
using System;
using System.Runtime.CompilerServices;

namespace Crypto.Block
{
	internal class BlockCipherEngine
	{
		/// <summary>
		/// Static, so every instance reads and overwrites the same schedules; rebuilding keys
		/// through one instance changes what Stage calls on any other instance produce.
		/// </summary>
		private static BlockCipherEngine.CipherContext sharedContext;

		/// <summary>
		/// spBox1 to spBox8 are read by FeistelRound with 6-bit indexes, so each must be a uint[]
		/// of at least 64 entries; the even-numbered boxes serve the unrotated word and the
		/// odd-numbered ones the rotated word.
		/// </summary>
		private object spBox1;

		private object spBox2;

		private object spBox3;

		private object spBox4;

		private object spBox5;

		private object spBox6;

		private object spBox7;

		private object spBox8;

		/// <summary>
		/// Left key half, an 8-byte array that SplitKey copies into; its schedule drives the first
		/// and third passes.
		/// </summary>
		public object KeyLeft;

		/// <summary>
		/// Right key half, scheduled for the middle pass, which runs in the opposite direction.
		/// </summary>
		public object KeyRight;

		/// <summary>
		/// leftKeyTable and rightKeyTable are indexed by 4-bit nibbles in ComputeSubkeys, so each
		/// needs 16 entries.
		/// </summary>
		private object leftKeyTable;

		private object rightKeyTable;

		/// <summary>
		/// Per-round left-rotation counts for the two 28-bit key halves; ComputeSubkeys reads 16 of
		/// them.
		/// </summary>
		private object keyShifts;

		/// <summary>
		/// Runs ResourceDecryptor.EnsureInitialized before any member of the type is used.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static BlockCipherEngine()
		{
			BlockCipherEngine.InitializeStaticData();
		}

		/// <summary>
		/// Fills buffer.Subkeys with 32 encryption words, then copies them into OutputWords with
		/// the two-word pairs in reverse order, which ProcessBlock uses to decrypt. For example, b
		/// = 0 copies Subkeys[30] and Subkeys[31] into OutputWords[0] and [1], so the last round's
		/// pair is applied first. Both arrays need at least 32 entries.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BuildKeySchedule(ref BlockCipherEngine.SubkeyBuffer buffer, byte[] key)
		{
			this.ComputeSubkeys(key, buffer.Subkeys);
			for (byte b = 0; b < 32; b += 2)
			{
				buffer.OutputWords[(int)b] = buffer.Subkeys[(int)(30 - b)];
				buffer.OutputWords[b + 1] = buffer.Subkeys[(int)(31 - b)];
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void EncryptBlock(ref BlockCipherEngine.SubkeyBuffer buffer, byte[] block)
		{
			this.ProcessBlock(ref buffer, block, true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DecryptBlock(ref BlockCipherEngine.SubkeyBuffer buffer, byte[] block)
		{
			this.ProcessBlock(ref buffer, block, false);
		}

		/// <summary>
		/// Only when HasFeature(404) is true, schedules both key halves and copies the left
		/// schedule into Output, so the first and third passes use the same key. When the flag is
		/// false the context keeps the schedules it already held.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BuildContext(ref BlockCipherEngine.CipherContext context)
		{
			if (!global::FeatureFlags.FeatureFlags.HasFeature(404))
			{
				return;
			}
			this.BuildKeySchedule(ref context.LeftHalf, (byte[])this.KeyLeft);
			this.BuildKeySchedule(ref context.RightHalf, (byte[])this.KeyRight);
			for (byte b = 0; b < 32; b += 1)
			{
				context.Output.Subkeys[(int)b] = context.LeftHalf.Subkeys[(int)b];
				context.Output.OutputWords[(int)b] = context.LeftHalf.OutputWords[(int)b];
			}
		}

		/// <summary>
		/// Encrypts with the left key, decrypts with the right key, then encrypts with Output (the
		/// left key again), changing block in place.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void EncryptTriple(ref BlockCipherEngine.CipherContext context, ref byte[] block)
		{
			this.ProcessBlock(ref context.LeftHalf, block, true);
			this.ProcessBlock(ref context.RightHalf, block, false);
			this.ProcessBlock(ref context.Output, block, true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BuildAndEncrypt(ref BlockCipherEngine.CipherContext context, ref byte[] block)
		{
			this.BuildContext(ref context);
			this.EncryptTriple(ref context, ref block);
		}

		/// <summary>
		/// Undoes EncryptTriple by running the three passes in reverse order with each direction
		/// flipped.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DecryptTriple(ref BlockCipherEngine.CipherContext context, ref byte[] block)
		{
			this.ProcessBlock(ref context.Output, block, false);
			this.ProcessBlock(ref context.RightHalf, block, true);
			this.ProcessBlock(ref context.LeftHalf, block, false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BuildAndDecrypt(ref BlockCipherEngine.CipherContext context, ref byte[] block)
		{
			this.BuildContext(ref context);
			this.DecryptTriple(ref context, ref block);
		}

		/// <summary>
		/// Packs bytes 0-3 into left and 4-7 into right, most significant byte first: bytes 01 02
		/// 03 04 give left = 0x01020304. When HasFeature(408) is true it returns at once and
		/// callers keep their zero-initialized halves. block must be a byte[] of at least 8 bytes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void ReadBlock(object block, ref uint left, ref uint right)
		{
			if (global::FeatureFlags.FeatureFlags.HasFeature(408))
			{
				return;
			}
			left = 0u;
			for (byte b = 0; b < 4; b += 1)
			{
				left = (left << 8) + (uint)((byte[])block)[(int)b];
			}
			right = 0u;
			for (byte b = 4; b < 8; b += 1)
			{
				right = (right << 8) + (uint)((byte[])block)[(int)b];
			}
		}

		/// <summary>
		/// Inverse of ReadBlock: writes each half big-endian, placing the low byte at the highest
		/// index first, so left = 0x01020304 fills bytes 0-3 with 01 02 03 04.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void WriteBlock(ref byte[] block, uint left, uint right)
		{
			for (byte b = 0; b < 4; b += 1)
			{
				block[(int)(3 - b)] = (byte)left;
				left >>= 8;
				block[(int)(7 - b)] = (byte)right;
				right >>= 8;
			}
		}

		/// <summary>
		/// Exchanges the bits of second selected by mask with the bits of first selected by mask
		/// shifted left by shift; work receives the differing bits and is overwritten. Applying it
		/// again with the same arguments restores both values.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SwapBits(ref uint first, ref uint work, ref uint second, byte shift, uint mask)
		{
			work = (first >> (int)shift ^ second) & mask;
			second ^= work;
			first ^= work << (int)shift;
		}

		/// <summary>
		/// Mixes source into target using two consecutive subkey words and advances index by 2. The
		/// first word is source XOR subkey, whose four bytes' low 6 bits pick entries from spBox8,
		/// 6, 4 and 2; the second uses source rotated right by 4 with boxes 7, 5, 3 and 1. Unless
		/// HasFeature(412) is true it does nothing, not even advancing index.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void FeistelRound(uint source, ref uint target, ref uint work, uint[] subkeys, ref short index)
		{
			if (!global::FeatureFlags.FeatureFlags.HasFeature(412))
			{
				return;
			}
			work = source ^ subkeys[(int)index];
			index += 1;
			target ^= ((uint[])this.spBox8)[work & 63u];
			target ^= ((uint[])this.spBox6)[work >> 8 & 63u];
			target ^= ((uint[])this.spBox4)[work >> 16 & 63u];
			target ^= ((uint[])this.spBox2)[work >> 24 & 63u];
			work = (source << 28 | source >> 4) ^ subkeys[(int)index];
			index += 1;
			target ^= ((uint[])this.spBox7)[work & 63u];
			target ^= ((uint[])this.spBox5)[work >> 8 & 63u];
			target ^= ((uint[])this.spBox3)[work >> 16 & 63u];
			target ^= ((uint[])this.spBox1)[work >> 24 & 63u];
		}

		/// <summary>
		/// Picks Subkeys to encrypt or the reversed OutputWords to decrypt, so the same round code
		/// serves both directions. Skipped entirely unless HasFeature(416) is true, leaving block
		/// unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ProcessBlock(ref BlockCipherEngine.SubkeyBuffer buffer, byte[] block, bool encrypt)
		{
			if (!global::FeatureFlags.FeatureFlags.HasFeature(416))
			{
				return;
			}
			uint left = 0u;
			uint right = 0u;
			uint work = 0u;
			BlockCipherEngine.ReadBlock(block, ref left, ref right);
			uint[] subkeys = encrypt ? buffer.Subkeys : buffer.OutputWords;
			this.SwapBits(ref left, ref work, ref right, 4, 252645135u);
			this.SwapBits(ref left, ref work, ref right, 16, 65535u);
			this.SwapBits(ref right, ref work, ref left, 2, 858993459u);
			this.SwapBits(ref right, ref work, ref left, 8, 16711935u);
			// Rotating both halves by 1 and swapping the bits under the alternating mask prepares
			// the halves for the rounds; the steps after the loop undo these in reverse order.
			right = (right << 1 | right >> 31);
			work = (left ^ right) & 2863311530u;
			right ^= work;
			left ^= work;
			left = (left << 1 | left >> 31);
			short round = 0;
			// Eight iterations of two rounds give 16 rounds that alternate which half is updated,
			// consuming all 32 subkey words.
			for (byte b = 0; b < 16; b += 2)
			{
				this.FeistelRound(right, ref left, ref work, subkeys, ref round);
				this.FeistelRound(left, ref right, ref work, subkeys, ref round);
			}
			right = (right << 31 | right >> 1);
			work = (right ^ left) & 2863311530u;
			right ^= work;
			left ^= work;
			left = (left << 31 | left >> 1);
			this.SwapBits(ref left, ref work, ref right, 8, 16711935u);
			this.SwapBits(ref left, ref work, ref right, 2, 858993459u);
			this.SwapBits(ref right, ref work, ref left, 16, 65535u);
			this.SwapBits(ref right, ref work, ref left, 4, 252645135u);
			// Halves are passed swapped, so the right half lands in bytes 0-3.
			BlockCipherEngine.WriteBlock(ref block, right, left);
		}

		/// <summary>
		/// Returns at once when HasFeature(420) is true, leaving subkeys as they were. Otherwise it
		/// reads the 8-byte key, reduces it through the two nibble tables to two 28-bit halves, and
		/// for each of 16 rounds rotates both halves and packs selected bits into two words,
		/// filling subkeys[0] to subkeys[31].
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ComputeSubkeys(byte[] key, uint[] subkeys)
		{
			if (global::FeatureFlags.FeatureFlags.HasFeature(420))
			{
				return;
			}
			uint left = 0u;
			uint right = 0u;
			uint work = 0u;
			BlockCipherEngine.ReadBlock(key, ref left, ref right);
			this.SwapBits(ref right, ref work, ref left, 4, 252645135u);
			this.SwapBits(ref right, ref work, ref left, 0, 269488144u);
			left = (((uint[])this.leftKeyTable)[left & 15u] << 3 | ((uint[])this.leftKeyTable)[left >> 8 & 15u] << 2 | ((uint[])this.leftKeyTable)[left >> 16 & 15u] << 1 | ((uint[])this.leftKeyTable)[left >> 24 & 15u] | ((uint[])this.leftKeyTable)[left >> 5 & 15u] << 7 | ((uint[])this.leftKeyTable)[left >> 13 & 15u] << 6 | ((uint[])this.leftKeyTable)[left >> 21 & 15u] << 5 | ((uint[])this.leftKeyTable)[left >> 29 & 15u] << 4);
			left &= 268435455u;
			right = (((uint[])this.rightKeyTable)[right >> 1 & 15u] << 3 | ((uint[])this.rightKeyTable)[right >> 9 & 15u] << 2 | ((uint[])this.rightKeyTable)[right >> 17 & 15u] << 1 | ((uint[])this.rightKeyTable)[right >> 25 & 15u] | ((uint[])this.rightKeyTable)[right >> 4 & 15u] << 7 | ((uint[])this.rightKeyTable)[right >> 12 & 15u] << 6 | ((uint[])this.rightKeyTable)[right >> 20 & 15u] << 5 | ((uint[])this.rightKeyTable)[right >> 28 & 15u] << 4);
			right &= 268435455u;
			byte index = 0;
			for (byte b = 0; b < 16; b += 1)
			{
				// A left shift ORed with a right shift by 28 minus the count, masked to 28 bits,
				// rotates within 28 bits: with a count of 1, bit 27 moves to bit 0.
				left = ((left << (int)((byte[])this.keyShifts)[(int)b] | left >> 28 - (int)((byte[])this.keyShifts)[(int)b]) & 268435455u);
				right = ((right << (int)((byte[])this.keyShifts)[(int)b] | right >> 28 - (int)((byte[])this.keyShifts)[(int)b]) & 268435455u);
				subkeys[(int)(index++)] = (left << 4 & 603979776u | left << 28 & 268435456u | left << 14 & 134217728u | left << 18 & 34078720u | left << 6 & 16777216u | left << 9 & 2097152u | left >> 1 & 1048576u | left << 10 & 262144u | left << 2 & 131072u | left >> 10 & 65536u | right >> 13 & 8192u | right >> 4 & 4096u | right << 6 & 2048u | right >> 1 & 1024u | right >> 14 & 512u | (right & 256u) | right >> 5 & 32u | right >> 10 & 16u | right >> 3 & 8u | right >> 18 & 4u | right >> 26 & 2u | right >> 24 & 1u);
				subkeys[(int)(index++)] = (left << 15 & 536870912u | left << 17 & 268435456u | left << 10 & 134217728u | left << 22 & 67108864u | left >> 2 & 33554432u | left << 1 & 16777216u | left << 16 & 2097152u | left << 11 & 1048576u | left << 3 & 524288u | left >> 6 & 262144u | left << 15 & 131072u | left >> 4 & 65536u | right >> 2 & 8192u | right << 8 & 4096u | right >> 14 & 2056u | right >> 9 & 1024u | (right & 512u) | right << 7 & 256u | right >> 7 & 32u | right >> 3 & 17u | right << 2 & 4u | right >> 21 & 2u);
			}
		}

		/// <summary>
		/// Copies key bytes 0-7 into KeyLeft and 8-15 into KeyRight, so key needs at least 16
		/// bytes. It only stores the halves; PrepareContext or a Full method must run afterwards to
		/// schedule them.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SplitKey(byte[] key)
		{
			for (byte b = 0; b < 8; b += 1)
			{
				((byte[])this.KeyLeft)[(int)b] = key[(int)b];
			}
			for (byte b = 0; b < 8; b += 1)
			{
				((byte[])this.KeyRight)[(int)b] = key[(int)(8 + b)];
			}
		}

		/// <summary>
		/// Uses the shared schedule as it stands, without rebuilding it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void EncryptStage(ref byte[] block)
		{
			this.EncryptTriple(ref BlockCipherEngine.sharedContext, ref block);
		}

		/// <summary>
		/// Rebuilds the shared schedule from the current key halves on every call before
		/// encrypting.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void EncryptFull(ref byte[] block)
		{
			this.BuildAndEncrypt(ref BlockCipherEngine.sharedContext, ref block);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void DecryptFull(ref byte[] block)
		{
			this.BuildAndDecrypt(ref BlockCipherEngine.sharedContext, ref block);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void DecryptStage(ref byte[] block)
		{
			this.DecryptTriple(ref BlockCipherEngine.sharedContext, ref block);
		}

		/// <summary>
		/// Same work as BuildContext on the shared context, but runs only when HasFeature(424) is
		/// false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void PrepareContext()
		{
			if (global::FeatureFlags.FeatureFlags.HasFeature(424))
			{
				return;
			}
			this.BuildKeySchedule(ref BlockCipherEngine.sharedContext.LeftHalf, (byte[])this.KeyLeft);
			this.BuildKeySchedule(ref BlockCipherEngine.sharedContext.RightHalf, (byte[])this.KeyRight);
			for (byte b = 0; b < 32; b += 1)
			{
				BlockCipherEngine.sharedContext.Output.Subkeys[(int)b] = BlockCipherEngine.sharedContext.LeftHalf.Subkeys[(int)b];
				BlockCipherEngine.sharedContext.Output.OutputWords[(int)b] = BlockCipherEngine.sharedContext.LeftHalf.OutputWords[(int)b];
			}
		}

		/// <summary>
		/// Only forwards to Diagnostics.Bootstrapper.Flush.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeCipherTables()
		{
			global::Diagnostics.Bootstrapper.Flush();
		}

		/// <summary>
		/// Fills array from the static data behind fieldHandle through
		/// RuntimeHelpers.InitializeArray.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeFieldArray(object array, RuntimeFieldHandle fieldHandle)
		{
			RuntimeHelpers.InitializeArray((Array)array, fieldHandle);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool AlwaysTrue()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool AlwaysFalse()
		{
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeStaticData()
		{
			global::ResourceProtection.ResourceDecryptor.EnsureInitialized();
		}

		/// <summary>
		/// Holds one key's 32 encryption words and their reversed-pair decryption copy; both arrays
		/// must already exist with 32 entries before BuildKeySchedule fills them.
		/// </summary>
		private struct SubkeyBuffer
		{
			public uint[] Subkeys;

			public uint[] OutputWords;

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void RunTypeInitializer()
			{
				global::ResourceProtection.ResourceDecryptor.EnsureInitialized();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			static SubkeyBuffer()
			{
				BlockCipherEngine.SubkeyBuffer.RunTypeInitializer();
			}
		}

		/// <summary>
		/// Three schedules: the left key, the right key, and Output, a copy of the left key used
		/// for the third pass.
		/// </summary>
		private struct CipherContext
		{
			public BlockCipherEngine.SubkeyBuffer LeftHalf;

			public BlockCipherEngine.SubkeyBuffer RightHalf;

			public BlockCipherEngine.SubkeyBuffer Output;

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void RunTypeInitializer()
			{
				global::ResourceProtection.ResourceDecryptor.EnsureInitialized();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			static CipherContext()
			{
				BlockCipherEngine.CipherContext.RunTypeInitializer();
			}
		}
	}
}
