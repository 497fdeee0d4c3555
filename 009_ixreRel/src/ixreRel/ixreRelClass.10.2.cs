/*
 * Holds plain field-only structures nested in ixreRelClass: a frame header made of byte and ushort
 * fields, PW1600 test records with an array container, and a device test result carrying three
 * version bytes.
 */
namespace ixreRel
{
    public partial class ixreRelClass
    {
        #region STRUCTURES
        /// <summary>
        /// As a C# struct without a layout attribute, its fields keep their declared order when
        /// marshaled.
        /// </summary>
        public struct FRAME_A_HEADER_TYPE
		{
			public byte 	frmType;	// 프레임타입	MP - TO - SEND
			public byte 	hdrLen;		// 헤더길이
			public ushort	frmLen;		// 전체프레임크기(헤더 + 데이터)
			public ushort 	dest;		// 목표보드설정
			public ushort 	cmd;		// CMD / ACK
			public ushort 	src;		// 장치번호(MP)
			public byte		linkBits;	// 수신결과정보(E=처리완료, B=Busy, H=Ready) / 송신신호(*=FRAME_A_CMD_RETRY,)
			public byte		sysId;		// 시스템ID
			public byte		frmNo;		// 프레임넘버
			public byte		errNo;		// 에러번호
		}

        public struct PW1600_TEST_TYPE
        {
            public byte valid;
            public ushort sysNo;
            public byte encDisable;
        }

        public struct PW1600_TEST_ARRAY
        {
            public short nos;
            /// <summary>
            /// Arrays are references, so a copied PW1600_TEST_ARRAY shares this record array, and a
            /// default instance holds null here.
            /// </summary>
            public PW1600_TEST_TYPE[] recs;
        }

        public struct DEVICE_TEST_RESULT
        {
            public byte valid;
            public byte hwType;
            public ushort sysNo;
            public byte verYY;
            public byte verWk;
            public byte verDD;
        }
        #endregion
    }
}
