/*
 * Holds two plain data structs and a set of static one-line wrappers over SerialPort, UdpClient,
 * Socket, String, Convert, Thread and Environment members. The wrappers take untyped Object
 * arguments and cast them back before the call. Derived protocol classes inherit this partial
 * class and call the wrappers and structs directly. Each struct's one-time type setup, like
 * TriggerInit for the class, goes through ResourceProtection.ResourceDecryptor.EnsureInitialized,
 * so that call happens before the type's static state is used.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.IO.Ports;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
namespace App.Framing {
	internal partial class FrameEncoder {
		#region 宣告巢狀結構
		/// <summary>
		/// Plain value type with no behaviour of its own; copying it copies every field, but
		/// Payload is an array reference, so copies share the same bytes.
		/// </summary>
		public struct ConfigSnapshot {
			#region 宣告變數
			public byte Command;
			public UInt16 Length;
			public byte[] Payload;
			public bool IsValid;
			public bool IsAck;
			public byte Checksum;
			#endregion

			#region 宣告內部結構
			/// <summary>
			/// The runtime calls a static constructor at most once per type, before the type's
			/// first static member is used, so EnsureInitialized always runs ahead of that use.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			static ConfigSnapshot() {
				RunStaticInit();
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void RunStaticInit() {
				ResourceProtection.ResourceDecryptor.EnsureInitialized();
			}
			#endregion
		}
		/// <summary>
		/// Another plain value type whose byte fields range from 0 to 255 and UInt16 fields from 0
		/// to 65535; its static setup works the same way as ConfigSnapshot's.
		/// </summary>
		public struct DateType {
			#region 宣告變數
			public byte Address;
			public byte Mode;
			public UInt16 TimeoutMs;
			public UInt16 Interval;
			public UInt16 Retries;
			public UInt16 Delay;
			public byte Channel;
			public byte Priority;
			public byte Period;
			public byte Step;
			public UInt16 Limit;
			public byte Tag;
			public UInt16 PayloadSize;
			#endregion

			#region 宣告內部結構
			[MethodImpl(MethodImplOptions.NoInlining)]
			static DateType() {
				RunStaticInit();
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void RunStaticInit() {
				ResourceProtection.ResourceDecryptor.EnsureInitialized();
			}
			#endregion
		}
		#endregion
		#region 注入的方法代理
		/// <summary>
		/// Each wrapper casts its Object argument to the expected type, so a wrong object throws
		/// InvalidCastException; NoInlining keeps every wrapper a real call. ReadByte throws
		/// TimeoutException once ReadTimeout elapses without a byte.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int SerialReadByte(Object d) { return ((SerialPort)d).ReadByte(); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetSerialReadTimeout(Object d, int m) { ((SerialPort)d).ReadTimeout = m; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Object ConcatStrings(Object d, Object m) { return String.Concat((String)d, (String)m); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetSerialPortName(Object d, Object m) { ((SerialPort)d).PortName = (String)m; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void OpenSerialPort(Object d) { ((SerialPort)d).Open(); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetSerialParity(Object d, System.IO.Ports.Parity m) { ((SerialPort)d).Parity = m; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetSerialDataBits(Object d, int m) { ((SerialPort)d).DataBits = m; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetSerialStopBits(Object d, System.IO.Ports.StopBits m) { ((SerialPort)d).StopBits = m; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Char GetCharAt(Object d, int m) { return ((String)d)[m]; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Object ConcatObjects(Object d, Object m) { return String.Concat(d, m); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetStringLength(Object d) { return ((String)d).Length; }
		/// <summary>
		/// Convert.ToInt16 returns 0 for a null string but throws FormatException on non-numeric
		/// text and OverflowException outside -32768 to 32767, for example on 40000.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Int16 ParseInt16(Object d) { return Convert.ToInt16((String)d); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Object Int16ToString(Int16 d) { return Convert.ToString(d); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ConnectUdp(Object d, Object m, int o) { ((UdpClient)d).Connect((String)m, o); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CloseSerialPort(Object d) { ((SerialPort)d).Close(); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DisposeComponent(Object d) { ((Component)d).Dispose(); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CloseUdp(Object d) { ((UdpClient)d).Close(); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetSerialBreakState(Object d, bool m) { ((SerialPort)d).BreakState = m; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SleepThread(int d) { Thread.Sleep(d); }
		/// <summary>
		/// Environment.TickCount is a signed millisecond counter that turns negative after about
		/// 24.9 days, so elapsed time should be taken as the difference of two readings.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetTickCount() { return Environment.TickCount; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetUdpAvailable(Object d) { return ((UdpClient)d).Available; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Object IntToString(int d) { return Convert.ToString(d); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Object UIntToString(uint d) { return Convert.ToString(d); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Object ConcatThree(Object d, Object m, Object o) { return String.Concat((String)d, (String)m, (String)o); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetSocketAvailable(Object d) { return ((Socket)d).Available; }
		/// <summary>
		/// Returns the number of bytes copied into the array, which can be fewer than requested;
		/// Available reports the bytes waiting without blocking.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int ReceiveSocket(Object d, Object m, int o, System.Net.Sockets.SocketFlags y) { return ((Socket)d).Receive((byte[])m, o, y); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void TriggerInit() {
			ResourceProtection.ResourceDecryptor.EnsureInitialized();
		}
		#endregion
	}
}
