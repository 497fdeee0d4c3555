/*
 * Turns a settings text file into tag-and-value byte records and starts a link transfer.
 * SendTitrFile may first run ReadTitrFile, then hands basePath plus "titrs.dat" to
 * ExecuteTransfer. ParseRecordFile reads a text file line by line. Each line that begins with a
 * known seven-character tag such as "$RSTNO:" appends a tag byte and its value to the caller's
 * buffer, using the helpers below, which all read the value from character 7 on. Results are short
 * status codes where 0 means success.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.Media;
using System.Runtime.CompilerServices;
using System.Windows.Forms;using System.IO;

namespace LinkTransfer
{
    internal partial class BlockTransfer : App.Framing.FrameEncoder
    {
        /// <summary>
        /// The read step runs only when feature 792 is off, and any nonzero status from it is
        /// returned at once, so no transfer starts. The transfer's status is returned unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] public short SendTitrFile(ixreRel.NetTypes.LINK_PARAMS_TYPE parameters, string basePath) 
        { 
            short s;uint i=0;
            if(!FeatureFlags.FeatureFlags.HasFeature(792)){
                s = ReadTitrFile(basePath);
                if(s!=0)return s;
            }
            String hdir="/home/appuser/misc/";
            s = ExecuteTransfer(parameters, basePath+"titrs.dat", 33, "", hdir, "titrs", "dat", ref i, true);
            return s;
				}
    
    
    
            /// <summary>
            /// Parses i characters starting at index 7 as a decimal ushort. On a short line or bad
            /// digits it returns false and leaves b unchanged.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private bool TryReadUInt16Field(string tp, byte i, ref ushort b){
                try{
                    string s;
                    s = tp.Substring(7, i);
                    b=Convert.ToUInt16(s);
                    return true;
                }catch{
                    return false;
                }
            }

            /// <summary>
            /// Same as above but for a byte: "$PSNON:200" with i=3 yields 200, while "300"
            /// overflows and returns false.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private bool TryReadHexByte(string tp, byte i, ref byte b){
                try{
                    string s;
                    s = tp.Substring(7, i);
                    b=Convert.ToByte(s);
                    return true;
                }catch{
                    return false;}}

            /// <summary>
            /// Takes one digit when the line is exactly 8 characters and two digits when it is
            /// longer. Lines shorter than 8 give false.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private bool TryReadCheckByte(string tp, ref byte b){
                string s;
                bool ok=false;
                if(tp.Length==8)
                    s=tp.Substring(7, 1);
                else if(tp.Length<9)
                    return false;
                else
                    s=tp.Substring(7, 2);
                try{
                    b=Convert.ToByte(s);
                    ok=true;
                }catch{ok=false;}
                return ok;
            }
                

                
            /// <summary>
            /// Appends x, a length byte and the UTF-8 bytes of everything after the tag, advancing
            /// j, so "$RSTNM:Ab" writes 3, 2, 'A', 'b'. Any exception, such as writing past the end
            /// of bu, returns x as the error code.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private short WriteEncodedString(string tp, ref byte[]bu, ref short j, byte x){
                byte[] b;
                System.Text.UTF8Encoding utf8e;
                short res=0;
                byte i;
                
                utf8e=new System.Text.UTF8Encoding ();
                try{
                    string s;
                    s = tp.Substring(7, tp.Length-7);
                    b = utf8e.GetBytes(s);
                    bu[j++]=x;
                    bu[j++]=(byte)b.Length;
                    for (i=0; i<b.Length; i++){
                        bu[j++]=b[i];}
                    res=0;
                }catch{res=x;}
                return res;
            }

            /// <summary>
            /// mlen is reset to 0 and ends as the count of bytes written into b. It returns 2004 if
            /// the file cannot be opened or a read fails, and the per-tag fail code when a numeric
            /// field is rejected. It returns 2026 when nothing was written, and otherwise eIdx,
            /// which is 0 or the tag whose text field failed.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
                private short ParseRecordFile(string f, ref byte[] b, ref short mlen){
                short eIdx=0;
                short fail=0;
                StreamReader fsr=null;
                FileStream fs=null;

                string line;
                string tp;
                byte i=0;

                mlen=0;
                try{fs = new FileStream(f, FileMode.Open);fsr = new StreamReader(fs);}catch{return 2004;}
                for(;;){
                    try{
                    line = fsr.ReadLine();
                    // Empty lines are skipped before the null test, and end of file still breaks.
                    // Lines starting with '/' are treated as comments.
                    if(line == "")continue;
                    if(line == null)break;
                    if(line[0] == '/')continue;
                        // Lines under eight characters hold no value and are ignored, and so are
                        // lines with unknown tags.
                        if(line.Length>=8){
                            tp=line.Substring(0, 7);
                            // Expects four two-digit decimal fields at offsets 0, 3, 6 and 9, with
                            // one separator character between each: "$DLGHT:01:02:03:04" writes
                            // 1,1,2,3,4.
                            if(tp.Equals("$DLGHT:")){
                                try{
                                    tp = line.Substring(7, line.Length-7);
                                    b[mlen++]=1;
                                    b[mlen++]=Convert.ToByte(tp.Substring(0, 2));
                                    b[mlen++]=Convert.ToByte(tp.Substring(3, 2));
                                    b[mlen++]=Convert.ToByte(tp.Substring(6, 2));
                                    b[mlen++]=Convert.ToByte(tp.Substring(9, 2));
                                }catch{eIdx=1; break;}
                            }else
                            if(tp.Equals("$RSTNO:")){
                                if(!TryReadHexByte(line, 2, ref i)){fail=2; break;}b[mlen++]=2;b[mlen++]=i;}else 
                            if(tp.Equals("$RSTNM:")){
                                eIdx=WriteEncodedString(line, ref b, ref mlen, 3);if(eIdx !=0)break;}else 
                            if(tp.Equals("$CONAM:")){
                                eIdx=WriteEncodedString(line, ref b, ref mlen, 4);if(eIdx !=0)break;}else 
                            if(tp.Equals("$PRNOK:")){
                                if(!TryReadHexByte(line, 1, ref i)){fail=7; break;}b[mlen++]=7;b[mlen++]=i;}else 
                            if(tp.Equals("$TKRAR:")){
                                // A value of 1 is sent as 96 and other values pass unchanged, so
                                // "$TKRAR:1" writes 8, 96.
                                if(!TryReadHexByte(line, 1, ref i)){fail=8; break;}b[mlen++]=8;if(i==1)i=96;b[mlen++]=i;}else 
                            if(tp.Equals("$IRSYS:")){
                                if(!TryReadHexByte(line, 1, ref i)){fail=9; break;}b[mlen++]=9;if(i==1)i=96;b[mlen++]=i;}else 
                            if(tp.Equals("$PSDEF:")){
                                if(!TryReadHexByte(line, 1, ref i)){fail=10; break;}b[mlen++]=10;if(i==1)i=96;b[mlen++]=i;}else 
                            if(tp.Equals("$PSBAD:")){
                                if(!TryReadHexByte(line, 1, ref i)){fail=11; break;}b[mlen++]=11;if(i==1)i=96;b[mlen++]=i;}else 
                            if(tp.Equals("$PSEND:")){
                                if(!TryReadHexByte(line, 1, ref i)){fail=12; break;}b[mlen++]=12;if(i==1)i=96;b[mlen++]=i;}else 
                            if(tp.Equals("$PSNON:")){
                                if(!TryReadHexByte(line, 3, ref i)){fail=13; break;}b[mlen++]=13;b[mlen++]=i;}else 
                            if(tp.Equals("$ALLOW:")){
                                if(!TryReadHexByte(line, 1, ref i)){fail=14; break;}b[mlen++]=14;if(i==1)i=96;b[mlen++]=i;}else 
                            if(tp.Equals("$TIKTS:")){
                                // The tag byte is written before the 1..3 range check, so a
                                // rejected value still leaves it in b, while fail 16 is returned.
                                if(!TryReadHexByte(line, 1, ref i)){fail=16; break;}b[mlen++]=16;if(i<1 || i>3){fail=16; break;}b[mlen++]=i;}else 
                            if(tp.Equals("$ENCOM:")){
                                // The mapping is inverted here: 1 becomes 0 and every other value
                                // becomes 96.
                                if(!TryReadHexByte(line, 1, ref i)){fail=17; break;}b[mlen++]=17;if(i==1)i=0;else i=96;b[mlen++]=i;}else 
                            if(tp.Equals("$CKLAN:")){
                                // Only 0 through 4 are accepted, and the check runs before
                                // anything is written.
                                if(!TryReadHexByte(line, 1, ref i)){fail=18; break;}if(i>4){fail=18; break;}b[mlen++]=18;b[mlen++]=i;}else 
                            if(tp.Equals("$NODEF:")){
                                if(!TryReadHexByte(line, 1, ref i)){fail=19; break;}if(i !=0 && i !=1){fail=19; break;}b[mlen++]=19;b[mlen++]=i;}else 
                            if(tp.Equals("$FULON:")){
                                // Only 0 or 1 is accepted, and 1 is sent as 96.
                                if(!TryReadHexByte(line, 1, ref i)){fail=21; break;}if(i !=0 && i !=1){fail=21; break;}if(i==1)i=96;b[mlen++]=21;b[mlen++]=i;}else 
                            if(tp.Equals("$GALRY:")){
                                // Works like $DLGHT but with three fields, so "$GALRY:10 20 30"
                                // writes 20,10,20,30.
                                try{
                                    tp = line.Substring(7, line.Length-7);
                                    b[mlen++]=20;
                                    b[mlen++]=Convert.ToByte(tp.Substring(0, 2));
                                    b[mlen++]=Convert.ToByte(tp.Substring(3, 2));
                                    b[mlen++]=Convert.ToByte(tp.Substring(6, 2));
                                }catch{eIdx=20; break;}}
                        }
                    }catch{fail=2004; break;}
                }

                // Once the open has succeeded, every exit from the loop, including breaks on
                // failure, reaches these closes.
                fsr.Close();
                fs.Close();
                if(fail!=0)return fail;
                if(mlen==0)return 2026;
                return eIdx;}
        }
    }
