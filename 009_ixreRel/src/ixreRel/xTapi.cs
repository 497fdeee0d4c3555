/*
 * Dials a unit over a TAPI 3 line and waits for the call to connect or drop. callNumber creates
 * and connects the call on tapiLine, then polls callResult on the shared callnotification object.
 * The TAPI event callback sets callResult when a call-state event reports connected or
 * disconnected.
 */
using System;
using TAPI3Lib;
using System.Windows.Forms;

namespace ixreRel
{


	internal partial class xTapi : LinkBase
	{
		TAPIClass tobj=null;
		ITBasicCallControl bcc=null;
		callnotification cn;
		TAPI3Lib.ITAddress[] ia=new ITAddress[10];
		bool h323=false;
		bool reject=false;
		uint lines=0;
		int line=0;
		private const short TAPI_CREATE_ERR=1;
		private const short TAPI_NULL_NUMBER_ERR=2;
		private const short TAPI_CONNECTED=3;
		private const short TAPI_DISCONNECTED=4;
		private const short TAPI_NO_RESP = 255;
		ITAddress tapiLine=null;

		/// <summary>
		/// Returns 2 for an empty number and 1 if the call cannot be created or connected.
		/// Otherwise it returns 3 on connect, 4 on disconnect, or 255 when neither state arrives
		/// within tmOut milliseconds.
		/// </summary>
		public short callNumber(string telNum, ushort tmOut) {
			initializetapi3();
			int stTm;
			
			TAPI3Lib.ITAddress tapipa=null;
			
			tapipa=tapiLine;
			
			if(telNum.Length==0)
			{
				System.Windows.Forms.MessageBox.Show("Please enter number to dial.. ");
				return TAPI_NULL_NUMBER_ERR;
			}
			try
			{
				bcc=tapipa.CreateCall( telNum, 1, 16);
				bcc.SetQOS(16,QOS_SERVICE_LEVEL.QSL_BEST_EFFORT);
				bcc.Connect(false);
			}
			catch(Exception){
				System.Windows.Forms.MessageBox.Show("Failed to create call!","TAPI3");
				return TAPI_CREATE_ERR;
			}

			// 255 marks that no answer has come yet; the loop below exits as soon as Event changes
			// it.
			cn.callResult = TAPI_NO_RESP;

			stTm=System.Environment.TickCount;
			// Polls without sleeping; the TickCount difference is the elapsed time in
			// milliseconds.
			while(System.Environment.TickCount-stTm<tmOut) {
				if(cn.callResult != TAPI_NO_RESP) break;
			}
			
			return cn.callResult;
 
		}

		private class callnotification:ITTAPIEventNotification
		{
			public delegate void listshow(string str);//delegation

			public listshow addtolist;
			public short callResult;
			
			/// <summary>
			/// Only the connected and disconnected call states change callResult. Other events go
			/// as text to the addtolist delegate, and a digit-generation event also shows a message
			/// box.
			/// </summary>
			public void Event(TAPI_EVENT te, object eobj){//checks event state and performs the respective task..
				switch(te)
				{
					case TAPI_EVENT.TE_CALLNOTIFICATION:
						addtolist("call notification event has occured");
						break;
					case TAPI_EVENT.TE_DIGITEVENT:
						ITDigitDetectionEvent idd=(ITDigitDetectionEvent)eobj;
						addtolist("Dialed digit"+idd);//to get the dialed digit
						break;
					case TAPI_EVENT.TE_GENERATEEVENT:
						ITDigitGenerationEvent idg=(ITDigitGenerationEvent)eobj;
						System.Windows.Forms.MessageBox.Show("digit dialed!");
						addtolist("Dialed digit"+idg);//to get the dialed digit
						break;
					case TAPI_EVENT.TE_PHONEEVENT:
						addtolist("A phone event!");
						break;
					case TAPI_EVENT.TE_GATHERDIGITS:
						addtolist("Gather digit event!");
						break;
					case TAPI_EVENT.TE_CALLSTATE:
						ITCallStateEvent icse=(ITCallStateEvent)eobj;
						ITCallInfo cinfo=icse.Call;
						switch(cinfo.CallState)
						{
							case CALL_STATE.CS_INPROGRESS:
								addtolist("dialing");
								break;
							case CALL_STATE.CS_CONNECTED:
								callResult = TAPI_CONNECTED;
								break;
							case CALL_STATE.CS_DISCONNECTED:
								callResult = TAPI_DISCONNECTED;
								break;
							case CALL_STATE.CS_OFFERING:
								addtolist("A party wants to communicate with you!");
								break;
							case CALL_STATE.CS_IDLE:
								addtolist("Call is created!");
								break;
						}
						break;
					default:
						break;
				}

			}
		}



	}
}
