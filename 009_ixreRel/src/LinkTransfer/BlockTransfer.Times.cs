/*
 * Converts line-based text files in a given folder into packed binary .dat files, and sends the
 * times file onward. PrepareTimes may first rebuild times.dat from times.txt through LoadTimes,
 * then passes the .dat path to ExecuteTransfer. LoadTimes and LoadTickets keep their open files in
 * the shared sourceStream, sourceReader, outputStream and outputWriter fields, so only one
 * conversion can run at a time. Both converters return 2003 when the text file cannot be opened,
 * 2000 when the .dat file cannot be created and 2004 for unparsable data.
 */
using System;
using App.Framing;
using System.Linq;

namespace LinkTransfer {
	internal partial class BlockTransfer : FrameEncoder { public short PrepareTimes ( ixreRel . NetTypes . LINK_PARAMS_TYPE d , string m ) {

			short ba = default ( short ) ; string bc = default ( string ) ; uint hs = ( uint ) 0 ; string b , c , e , f ;
			// With feature 764 on, conversion is skipped and whatever times.dat already exists in
			// m is sent.
			if ( ! FeatureFlags . FeatureFlags . HasFeature ( 764 ) ) { ba = LoadTimes ( m ) ; if ( ba != 0 ) return ba ; }
			f = "" ; bc = "/home/deviceuser/misc/" ; b = "times" ; @c = "dat" ;
			// The path is m followed by "times.dat", the same file LoadTimes writes.
			e = ( string ) ConcatTwoStrings ( m , "times." + @c ) ; ba = ExecuteTransfer ( d , e , 29 , f , bc , b , @c , ref hs , true ) ;

			return ba ;
		}

		/// <summary>
		/// Writes one 23-byte record for each accepted line of times.txt. Two-byte values are
		/// stored low byte first.
		/// </summary>
		short LoadTimes ( string d ) { {

			byte m ; ushort o , u = default ( ushort ) ; string @as , cb ; byte [ ] e = default ( byte [ ] ) , cc ;

			cc = new byte [ 100 ] ;
			e = new byte [ 8 ] ;

			// The reader and writer stay in class fields and are closed by hand on every exit
			// path, including each parse failure.
			try { sourceStream = new System . IO . FileStream ( ( string ) ConcatTwoStrings ( d , @"times.txt" ) , System.IO.FileMode.Open ) ;
				sourceReader = new System . IO . StreamReader ( ( System . IO . Stream ) sourceStream ) ; } catch { return 2003 ; }

			try { outputStream = new System . IO . FileStream ( ( string ) ConcatTwoStrings ( d , @"times.dat" ) , System.IO.FileMode.Create ) ;
				outputWriter = new System . IO . BinaryWriter ( ( System . IO . Stream ) outputStream ) ; } catch { CloseReader ( sourceReader ) ; CloseStream ( sourceStream ) ; return 2000 ; }

			while ( true ) {

				try { @as = ( string ) ReadLineFrom ( sourceReader ) ; if ( @as == null ) break ;
					// Lines that are not exactly 60 characters long are skipped without an error.
					if ( GetStringLength4 ( @as ) != 60 ) continue ;

					o = 0 ;

					// Lines that start with a space or '/' produce no record.
					if ( GetCharAt4 ( @as , 0 ) != ' ' && GetCharAt4 ( @as , 0 ) != '/' ) {
				
						try { cb = ( string ) GetSubstring ( @as , 0 , 10 ) ;
							// Only the first five bytes of the converted ten-digit number are
							// kept, at offsets 0 to 4.
							e = ( byte [ ] ) GetInt64Bytes ( ParseInt64 ( cb ) ) ;
							for ( m = 0 ; m < 5 ; m ++ ) cc [ o + m ] = e [m] ;

						} catch { CloseReader ( sourceReader ) ; CloseStream ( sourceStream ) ; CloseBinaryWriter ( outputWriter ) ; CloseStream ( outputStream ) ; return 2004 ; }
						o += 5 ;

						try { cb = ( string ) GetSubstring ( @as , 11 , 6 ) ;
							u = ParseDateCode ( cb ) ;
							
							cc [ o ++ ] = ( byte ) ( u % 256 ) ;
							cc [ o ++ ] = ( byte ) ( u / 256 ) ; } catch { CloseReader ( sourceReader ) ; CloseStream ( sourceStream ) ; CloseBinaryWriter ( outputWriter ) ; CloseStream ( outputStream ) ; return 2004 ; }

						try { cb = ( string ) GetSubstring ( @as , 18 , 2 ) ;
							u = ( ushort ) ParseInt32 ( cb ) ;
							// Converts an hour and minute pair into a minute count. For example,
							// "12" and "30" give 750, which is stored as 238 and then 2.
							u *= 60 ;
							cb = ( string ) GetSubstring ( @as , 20 , 2 ) ;
							u += ParseByte ( cb ) ;
							cc [ o ++ ] = ( byte ) ( u % 256 ) ;
							cc [ o ++ ] = ( byte ) ( u / 256 ) ; } catch { CloseReader ( sourceReader ) ; CloseStream ( sourceStream ) ; CloseBinaryWriter ( outputWriter ) ; CloseStream ( outputStream ) ; return 2004 ; }

						try { cb = ( string ) GetSubstring ( @as , 23 , 2 ) ;
							cc [ o ++ ] = ParseByte ( cb ) ; } catch { CloseReader ( sourceReader ) ; CloseStream ( sourceStream ) ; CloseBinaryWriter ( outputWriter ) ; CloseStream ( outputStream ) ; return 2004 ; }

						try { cb = ( string ) GetSubstring ( @as , 26 , 2 ) ;
							cc [ o ++ ] = ParseByte ( cb ) ; } catch { CloseReader ( sourceReader ) ; CloseStream ( sourceStream ) ; CloseBinaryWriter ( outputWriter ) ; CloseStream ( outputStream ) ; return 2004 ; }

						// The second date and time pair follows the same layout, at offsets 11 to
						// 14. It is followed by two 16-bit values and four single bytes, which end
						// at offset 23.
						try { cb = ( string ) GetSubstring ( @as , 29 , 6 ) ;
							u = ParseDateCode ( cb ) ;
							cc [ o ++ ] = ( byte ) ( u % 256 ) ;
							cc [ o ++ ] = ( byte ) ( u / 256 ) ;
							cb = ( string ) GetSubstring ( @as , 36 , 2 ) ;
							u = ( ushort ) ParseInt32 ( cb ) ;
							u *= 60 ;
							cb = ( string ) GetSubstring ( @as , 38 , 2 ) ;
							u += ParseByte ( cb ) ;
							cc [ o ++ ] = ( byte ) ( u % 256 ) ;
							cc [ o ++ ] = ( byte ) ( u / 256 ) ;
							cb = ( string ) GetSubstring ( @as , 41 , 3 ) ;
							u = ParseUInt16 ( cb ) ;
							cc [ o ++ ] = ( byte ) ( u % 256 ) ;
							cc [ o ++ ] = ( byte ) ( u / 256 ) ;
							cb = ( string ) GetSubstring ( @as , 45 , 3 ) ;
							u = ParseUInt16 ( cb ) ;
							cc [ o ++ ] = ( byte ) ( u % 256 ) ;
							cc [ o ++ ] = ( byte ) ( u / 256 ) ;
							cb = ( string ) GetSubstring ( @as , 49 , 3 ) ;
							cc [ o ++ ] = ParseByte ( cb ) ;
							cb = ( string ) GetSubstring ( @as , 53 , 3 ) ;
							cc [ o ++ ] = ParseByte ( cb ) ;
							cb = ( string ) GetSubstring ( @as , 57 , 1 ) ;
							cc [ o ++ ] = ParseByte ( cb ) ;
							cb = ( string ) GetSubstring ( @as , 59 , 1 ) ;
							cc [ o ++ ] = ParseByte ( cb ) ;

							} catch { CloseReader ( sourceReader ) ; CloseStream ( sourceStream ) ; CloseBinaryWriter ( outputWriter ) ; CloseStream ( outputStream ) ; return 2004 ; }

						// Failures outside the field parsers, such as a read or write error, end
						// the loop but still return 0.
						WriteBytes ( outputWriter , cc , 0 , 23 ) ; o = 0 ; } } catch { break ; } }

			CloseReader ( sourceReader ) ;
			CloseStream ( sourceStream ) ;
			CloseBinaryWriter ( outputWriter ) ;
			CloseStream ( outputStream ) ;

			return 0 ;

		} }

		/// <summary>
		/// Lines look like "#96#5#7#". The fields between the first and last '#' become bytes, here
		/// 96, 5 and 7. They are written after a 16-byte header that is filled in at the end.
		/// </summary>
		short LoadTickets ( string d , byte m ) { var o = default ( short ) ; {

			byte [ ] bb , bd = default ( byte [ ] ) ; uint be = default ( uint ) ; bool bf = default ( bool ) ; ushort bh = default ( ushort ) ; byte bj = default ( byte ) ; string @as ;

			bb = new byte [ 100 ] ;
			bd = new byte [ 16 ] ;
			bf = true ; bj = 0 ;

			try { sourceStream = new System . IO . FileStream ( ( string ) ConcatTwoStrings ( d , @"ticket.txt" ) , System . IO . FileMode . Open ) ;
				sourceReader = new System . IO . StreamReader ( ( System . IO . Stream ) sourceStream ); } catch { return 2003 ; }

			try { outputStream = new System . IO . FileStream ( ( string ) ConcatTwoStrings ( d , @"ticket.dat" ) , System . IO . FileMode . Create ) ;
				outputWriter = new System . IO . BinaryWriter ( ( System . IO . Stream ) outputStream ); } catch { CloseReader ( sourceReader ) ; CloseStream ( sourceStream ) ; return 2000 ; }

			be = 0 ; o = 0 ; bh = 0 ; while ( true ) { try { @as = ( string ) ReadLineFrom ( sourceReader ) ; if ( @as == null ) break ;
					if ( GetStringLength4 ( @as ) == 0 || GetCharAt4 ( @as , 0 ) != '#' ) continue ;

					// Requires at least four parts, which means two or more byte fields when there
					// is a leading '#'.
					var a = @as . Split ( '#' ) ; if ( a . Count ( ) < 4 ) continue ;
					byte b = ParseByte ( a [ 1 ] ) ;

					// bj is taken from the second field only when the first accepted line starts
					// with 96.
					if ( b == 96 && bf ) bj = ParseByte ( a [ 2 ] ) ;

					var n = ( ushort ) 0 ; byte c ;

					// The last part of the split, the text after the final '#', is not parsed. If
					// a field fails to parse, the result becomes 2004, but the bytes read before
					// it are still written.
					for ( c = 1 ; c < a . Count ( ) - 1 ; c ++ ) {

						try { bb [ n ++ ] = ParseByte ( a [ c ] ); } catch { o = 2004 ; break ; } }

					if ( bf ) {

						// Writes a 16-byte zero placeholder once, before the first data bytes.
						WriteBytes ( outputWriter , bd , 0 , 16 ) ; bf = false ; }

					// be is a running byte sum and bh counts the data bytes, and both are passed
					// to WriteHeader.
					for ( c = 0 ; c < n ; c ++ ) be += bb [ c ] ;

					WriteBytes ( outputWriter , bb , 0 , n ) ; bh += n ; n = 0 ; } catch
				{ o = 2004 ; break ; } }

			// Once the header is built, the writer seeks back to the start of the file and
			// overwrites the placeholder.
			if ( bh != 0 ) { WriteHeader ( ref bd , m , be , bh , bj , 44 ) ; SeekStream ( outputStream , 0 , System . IO . SeekOrigin . Begin ) ; WriteBytes ( outputWriter , bd , 0 , 16 ) ; ReleaseResources ( ) ; return o ; }

			ReleaseResources ( ) ;
			// A file that yields no data bytes is reported as 2004.
			return 2004 ;

		} }

	}
}
