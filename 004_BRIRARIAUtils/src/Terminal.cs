/*
 * Serves one TCP connection from a terminal that sends XML messages, each ended by a zero byte,
 * and answers each one. EstablishConnect starts an asynchronous read loop: OnReceive appends
 * incoming bytes from m_TmpBuffer to m_RxBuffer, ParseBuffer cuts out each complete message, and
 * ParseMessage reads the header elements and dispatches on Event. Each log handler parses its
 * fields with fallback values, sends an "UploadedLog" reply, and invokes its callback only if the
 * reply was written. A one-shot 30-second timer, restarted on connect and after each received
 * chunk, disposes the terminal when it fires. Any read error, a closed socket, malformed XML or a
 * full buffer also disposes it, which ends the loop.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using System.Text;
namespace BRIRARIA.Utils
{
    public class Terminal: IDisposable
    {
        /// <summary>
        /// 130 × 1024 = 133120 bytes; this sizes both buffers and each read, so a single message
        /// plus its terminator must fit.
        /// </summary>
        const int MaxMessageSize = 130*1024;
        /// <summary>
        /// Idle limit in milliseconds: 30 seconds without any received data disposes the terminal.
        /// </summary>
        const int PingTimeout = 30 * 1000;
        /// <summary>
        /// Set once by CleanUp so a second Dispose, a timer expiry or the finalizer does nothing
        /// more.
        /// </summary>
        public bool m_Disposed;
        public TcpClient m_Client;
        public NetworkStream m_Stream;
        public Timer m_TimerAlive;
        /// <summary>
        /// Target of each asynchronous read; its bytes are copied into m_RxBuffer before parsing.
        /// </summary>
        public byte[] m_TmpBuffer;
        /// <summary>
        /// Accumulates bytes until a zero terminator arrives; only the first m_RxCount bytes are
        /// valid.
        /// </summary>
        public byte[] m_RxBuffer;
        /// <summary>
        /// Number of valid bytes in m_RxBuffer, decreased as messages are consumed.
        /// </summary>
        public int m_RxCount;
        public TimeLogCallback m_TimeLogCallBack;
        public AdminLogCallback m_AdminLogCallBack;
        public AlarmLogCallback m_AlarmLogCallBack;
        public PingCallback m_PingCallBack;
        public VerifyRequestCallback m_VerifyCallback;
        void CleanUp(bool disposing)
        {
            // The flag is set before any cleanup work, so a second call returns immediately.
            if (m_Disposed)
            {
                return;
            }
            m_Disposed = true;
            // Only explicit disposal touches the timer, stream and client; from the finalizer the
            // method only sets the flag. Errors while closing are swallowed, including a null
            // stream when no connection was ever established.
            if (disposing)
            {
                m_TimerAlive.Change(Timeout.Infinite, Timeout.Infinite);
                try
                {
                    m_Stream.Close();
                    m_Client.Close();
                }
                catch
                {
                }
            }
        }
        public void Dispose()
        {
            CleanUp(true);
        }
        public Terminal(TimeLogCallback timeLogCallback,
            AdminLogCallback adminLogCallback,
            AlarmLogCallback alarmLogCallback,
            PingCallback pingCallback,
            VerifyRequestCallback verifyCallback)
        {
            m_Disposed = false;
            m_TimeLogCallBack = timeLogCallback;
            m_AdminLogCallBack = adminLogCallback;
            m_AlarmLogCallBack = alarmLogCallback;
            m_PingCallBack = pingCallback;
            m_VerifyCallback = verifyCallback;
            m_TmpBuffer = new byte[MaxMessageSize];
            m_RxBuffer = new byte[MaxMessageSize];
            m_RxCount = 0;
            // The timer starts with no due time; RestartAliveTimer arms it, so even a terminal
            // that never receives a connection disposes itself after 30 seconds.
            m_TimerAlive = new Timer(OnAliveTimerExpired);
            RestartAliveTimer();
        }
        ~Terminal()
        {
            CleanUp(false);
        }
        /// <summary>
        /// Runs on a thread-pool thread when the idle limit passes.
        /// </summary>
        public void OnAliveTimerExpired(Object stateInfo)
        {
            this.Dispose();
        }
        public void RestartAliveTimer()
        {
            // A period of Infinite makes the timer fire once; every restart pushes the deadline 30
            // seconds ahead.
            m_TimerAlive.Change(PingTimeout, Timeout.Infinite);
        }
        public void EstablishConnect(TcpClient client)
        {
            m_Client = client;
            m_Stream = m_Client.GetStream();
            RestartAliveTimer();
            // Passing this as the state lets the static OnReceive find the terminal; OnReceive
            // issues each later read.
            m_Stream.BeginRead(m_TmpBuffer, 0, MaxMessageSize, new AsyncCallback(OnReceive), this);
        }
        /// <summary>
        /// Completion handler for an asynchronous write, with write errors ignored; SendReply
        /// writes synchronously and does not use it.
        /// </summary>
        static public void OnSend(IAsyncResult iar)
        {
            Terminal reader = (Terminal)iar.AsyncState;
            try
            {
                reader.m_Stream.EndWrite(iar);
            }
            catch
            {
            }
        }
        static private bool CheckMessageEnd(byte c)
        {
            if (c == 0)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Looks only at direct children of the root and returns the first one with that exact,
        /// case-sensitive name. A missing element throws, which every caller uses to fall back to a
        /// default; a non-element child such as text throws a cast exception and leads to the same
        /// fallback.
        /// </summary>
        string GetElementValue(XmlDocument doc, string elementName)
        {
            foreach(XmlElement xmle in doc.DocumentElement.ChildNodes)
            {
                if (xmle.Name == elementName)
                    return xmle.InnerText;
            }
            throw new Exception();
        }
        bool SendReply(string replyType, int transId, string replyMessage)
        {
            try
            {
                // The reply repeats the transaction id so the terminal can match it to its
                // request; replyType and replyMessage are inserted as-is.
                string sendingMessage = "<?xml version=\"1.0\"?><Message><Request>" + replyType + "</Request><TransID>" + transId.ToString() + "</TransID>";
                sendingMessage += replyMessage;
                sendingMessage += "</Message>";
                // One extra byte holds the zero terminator the terminal expects; ASCII encoding
                // writes one byte per character (others become '?'), so Length gives the right
                // position.
                byte[] sendingBuffer = new byte[sendingMessage.Length + 1];
                ASCIIEncoding.ASCII.GetBytes(sendingMessage).CopyTo(sendingBuffer, 0);
                sendingBuffer[sendingMessage.Length] = 0;
                // A synchronous write; any failure turns into false, which stops the handlers from
                // invoking their callbacks.
                m_Stream.Write(sendingBuffer, 0, sendingBuffer.Length);
            }
            catch
            {
                return false;
            }
            return true;
        }
        void OnTimeLog(XmlDocument doc,
               string termType,
               int termId,
               string serialNumber,
               int transId)
        {
            string ipAddr = string.Empty;
            int ipPort = 0;

            // RemoteEndPoint text of the form host:port gives the host in piece 0 and the port in
            // piece 1. Any failure leaves the empty string or port 0; an IPv6 endpoint contains
            // more colons, so its pieces come out differently.
            try { ipAddr = m_Client.Client.RemoteEndPoint?.ToString().Split(new char[] { ':' })[0].Trim() ?? string.Empty; } catch (Exception ex) { }
            try { Int32.TryParse(m_Client.Client.RemoteEndPoint?.ToString().Split(new char[] { ':' })[1].Trim(), out ipPort); } catch (Exception ex) { }

            int year;
            int month;
            int day;
            int hour;
            int minute;
            int second;
            // One missing or non-numeric date element resets all six parts to 0.
            try
            {
                year = Int32.Parse(GetElementValue(doc, "Year"));
                month = Int32.Parse(GetElementValue(doc, "Month"));
                day = Int32.Parse(GetElementValue(doc, "Day"));
                hour = Int32.Parse(GetElementValue(doc, "Hour"));
                minute = Int32.Parse(GetElementValue(doc, "Minute"));
                second = Int32.Parse(GetElementValue(doc, "Second"));
            }
            catch (Exception)
            {
                year = 0;
                month = 0;
                day = 0;
                hour = 0;
                minute = 0;
                second = 0;
            }
            long userId;
            try
            {
                userId = Int64.Parse(GetElementValue(doc, "UserID"));
            }
            catch (Exception)
            {
                userId = -1;
            }
            int doorId;
            try
            {
                doorId = Int32.Parse(GetElementValue(doc, "DoorID"));
            }
            catch (Exception)
            {
                doorId = -1;
            }
            string attendStatus;
            try
            {
                attendStatus = GetElementValue(doc, "AttendStat");
            }
            catch (Exception)
            {
                attendStatus = "";
            }
            string verifyMode;
            try
            {
                verifyMode = GetElementValue(doc, "VerifMode");
            }
            catch (Exception)
            {
                verifyMode = "";
            }
            int jobCode;
            try
            {
                jobCode = Int32.Parse(GetElementValue(doc, "JobCode"));
            }
            catch (Exception)
            {
                jobCode = -1;
            }
            string apStat;
            try
            {
                apStat = GetElementValue(doc, "APStat");
            }
            catch (Exception)
            {
                apStat = "";
            }
            byte[] logImage;
            try
            {
                string returnVal;
                returnVal = GetElementValue(doc, "Photo");
                // The image is read only when Photo is exactly "Yes"; text that is not valid
                // Base64 throws and leaves logImage null.
                if (returnVal == "Yes")
                {
                    returnVal = GetElementValue(doc, "LogImage");
                    if (returnVal != null)
                    {
                        logImage = System.Convert.FromBase64String(returnVal);
                    }
                    else
                    {
                        logImage = null;
                    }
                }
                else
                {
                    logImage = null;
                }
            }
            catch (Exception)
            {
                logImage = null;
            }
            int bodyTemperature;
            try
            {
                // A missing or non-numeric value gives -1.
                bodyTemperature = Int32.Parse(GetElementValue(doc, "BodyTemperature100"));
            }
            catch (Exception)
            {
                bodyTemperature = -1;
            }

            try
            {
                // The reply goes out before the callback; if the date fell back to zeros, building
                // the DateTime throws after the reply was sent, and the empty catch skips the
                // callback.
                if (SendReply("UploadedLog", transId, ""))
                {
                    if (m_TimeLogCallBack != null)
                        m_TimeLogCallBack(termType,
                                   termId,
                                   serialNumber,
                                   transId,
                                   new DateTime(year, month, day, hour, minute, second),
                                   userId,
                                   doorId,
                                   attendStatus,
                                   verifyMode,
                                   jobCode,
                                   apStat,
                                   logImage,
                                   bodyTemperature, ipAddr, ipPort);
                }
            }
            catch (Exception)
            {
            }
        }
        void OnVerifyRequest(XmlDocument doc,
                        string termType,
                        int termId,
                        string serialNumber,
                        int transId)
        {
            // Defaults to refusal: with no callback, a missing or bad "UserId" (spelled
            // differently from the "UserID" read by the log handlers), or a callback exception,
            // the reply carries Result 0.
            bool verifyResult = false;
            long userId;
            if (m_VerifyCallback != null)
            {
                try
                {
                    userId = Int64.Parse(GetElementValue(doc, "UserId"));
                    verifyResult = m_VerifyCallback(termType, termId, serialNumber, transId, userId);
                }
                catch (Exception)
                {
                    userId = -1;
                    verifyResult = false;
                }
            }
            string replyParam;
            if (verifyResult)
            {
                replyParam = "<Result>1</Result>";
            }
            else
            {
                replyParam = "<Result>0</Result>";
            }
            // The reply is sent whatever the outcome, and its own success is not checked.
            SendReply("VerifyUserResp", transId, replyParam);
        }
        void OnAdminLog(XmlDocument doc,
               string termType,
               int termId,
               string serialNumber,
               int transId)
        {
            int year;
            int month;
            int day;
            int hour;
            int minute;
            int second;
            // Same fallback rules as the time log: any bad date part zeroes all six, and missing
            // ids or status become -1.
            try
            {
                year = Int32.Parse(GetElementValue(doc, "Year"));
                month = Int32.Parse(GetElementValue(doc, "Month"));
                day = Int32.Parse(GetElementValue(doc, "Day"));
                hour = Int32.Parse(GetElementValue(doc, "Hour"));
                minute = Int32.Parse(GetElementValue(doc, "Minute"));
                second = Int32.Parse(GetElementValue(doc, "Second"));
            }
            catch (Exception)
            {
                year = 0;
                month = 0;
                day = 0;
                hour = 0;
                minute = 0;
                second = 0;
            }
            long adminId;
            try
            {
                adminId = Int64.Parse(GetElementValue(doc, "AdminID"));
            }
            catch (Exception)
            {
                adminId = -1;
            }
            long userId;
            try
            {
                userId = Int64.Parse(GetElementValue(doc, "UserID"));
            }
            catch (Exception)
            {
                userId = -1;
            }
            string action;
            try
            {
                action = GetElementValue(doc, "Action");
            }
            catch (Exception)
            {
                action = "";
            }
            int stat;
            try
            {
                stat = Int32.Parse(GetElementValue(doc, "Stat"));
            }
            catch (Exception)
            {
                stat = -1;
            }

            // The callback runs only after a successful reply; a zeroed date throws inside this
            // try and skips the callback.
            try
            {
                if (SendReply("UploadedLog", transId, ""))
                {
                    if (m_AdminLogCallBack != null)
                        m_AdminLogCallBack(termType,
                            termId,
                            serialNumber,
                            transId,
                            new DateTime(year, month, day, hour, minute, second),
                            adminId,
                            userId,
                            action,
                            stat);
                }
            }
            catch (Exception)
            {
            }
        }
        void OnAlarmLog(XmlDocument doc,
               string termType,
               int termId,
               string serialNumber,
               int transId)
        {
            int year;
            int month;
            int day;
            int hour;
            int minute;
            int second;
            try
            {
                year = Int32.Parse(GetElementValue(doc, "Year"));
                month = Int32.Parse(GetElementValue(doc, "Month"));
                day = Int32.Parse(GetElementValue(doc, "Day"));
                hour = Int32.Parse(GetElementValue(doc, "Hour"));
                minute = Int32.Parse(GetElementValue(doc, "Minute"));
                second = Int32.Parse(GetElementValue(doc, "Second"));
            }
            catch (Exception)
            {
                year = 0;
                month = 0;
                day = 0;
                hour = 0;
                minute = 0;
                second = 0;
            }
            long userId;
            try
            {
                userId = Int64.Parse(GetElementValue(doc, "UserID"));
            }
            catch (Exception)
            {
                userId = -1;
            }
            int doorId;
            try
            {
                doorId = Int32.Parse(GetElementValue(doc, "DoorID"));
            }
            catch (Exception)
            {
                doorId = -1;
            }
            string type;
            try
            {
                type = GetElementValue(doc, "Type");
            }
            catch (Exception)
            {
                type = "";
            }

            try
            {
                // As with the other logs, the reply is sent first, and a failure building the
                // DateTime skips only the callback.
                if (SendReply("UploadedLog", transId, ""))
                {
                    if (m_AlarmLogCallBack != null)
                        m_AlarmLogCallBack(termType,
                                    termId,
                                    serialNumber,
                                    transId,
                                    new DateTime(year, month, day, hour, minute, second),
                                    userId,
                                    doorId,
                                    type);
                }
            }
            catch (Exception)
            {
            }
        }
        void OnPing(XmlDocument doc,
               string termType,
               int termId,
               string serialNumber,
               int transId)
        {
            string ipAddr = string.Empty;
            int ipPort = 0;

            try { ipAddr = m_Client.Client.RemoteEndPoint?.ToString().Split(new char[] { ':' })[0].Trim() ?? string.Empty; } catch (Exception ex) { }
            try { Int32.TryParse(m_Client.Client.RemoteEndPoint?.ToString().Split(new char[] { ':' })[1].Trim(), out ipPort); } catch (Exception ex) { }

            // A ping answers "KeptAlive"; the idle timer itself is restarted by OnReceive for any
            // incoming data, not only for pings.
            if (SendReply("KeptAlive", transId, ""))
            {
                if (m_PingCallBack != null)
                    m_PingCallBack(termType,
                               termId,
                               serialNumber,
                               transId, ipAddr, ipPort);
            }
        }
        void ParseMessage(string message)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external resources referenced by the message are not fetched.
            doc.XmlResolver = null;
            // Malformed text throws here; nothing in this call chain catches it, so OnReceive
            // disposes the terminal.
            doc.Load(new System.IO.StringReader(message));
            string termType;
            try
            {
                termType = GetElementValue(doc, "TerminalType");
            }
            catch (Exception)
            {
                termType = "";
            }
            int termId;
            try
            {
                termId = Int32.Parse(GetElementValue(doc, "TerminalID"));
            }
            catch (Exception)
            {
                termId = -1;
            }
            string serialNumber;
            try
            {
                serialNumber = GetElementValue(doc, "DeviceSerialNo");
            }
            catch (Exception)
            {
                serialNumber = "";
            }
            int transId;
            try
            {
                transId = Int32.Parse(GetElementValue(doc, "TransID"));
            }
            catch (Exception)
            {
                transId = -1;
            }
            string eventType;
            try
            {
                eventType = GetElementValue(doc, "Event");
            }
            catch (Exception)
            {
                eventType = "";
            }
            // An unrecognized or missing Event matches no case, so the message gets no reply and
            // no callback.
            switch (eventType)
            {
                case "TimeLog":
                    OnTimeLog(doc,
                          termType,
                          termId,
                          serialNumber,
                          transId);
                    break;
                case "AdminLog":
                    OnAdminLog(doc,
                            termType,
                            termId,
                            serialNumber,
                            transId);
                    break;
                case "Alarm":
                    OnAlarmLog(doc,
                            termType,
                            termId,
                            serialNumber,
                            transId);
                    break;
                case "VerifyUserReq":
                    OnVerifyRequest(doc,
                               termType,
                               termId,
                               serialNumber,
                               transId);
                    break;
                case "KeepAlive":
                    OnPing(doc,
                        termType,
                        termId,
                        serialNumber,
                        transId);
                    break;
            }
        }
        public bool ParseBuffer(out int consumed)
        {
            byte[] rxBuffer = m_RxBuffer;
            int rxCount = m_RxCount;
            int remania;
            consumed = 0;
            // A completely full buffer means the terminal has sent more than fits without a
            // terminator; this check runs before the search, so it fails even if a terminator is
            // present.
            if (m_RxCount == MaxMessageSize)
            {
                return false;
            }
            int index = Array.FindIndex(rxBuffer, 0, m_RxCount, CheckMessageEnd);
            // No terminator yet: nothing is consumed and OnReceive waits for more data.
            if (index == -1)
            {
                consumed = 0;
                return true;
            }
            // Bytes of 0x80 and above decode as '?'; a zero at position 0 gives an empty message,
            // which XmlDocument.Load rejects.
            string message = ASCIIEncoding.ASCII.GetString(rxBuffer, 0, index);
            ParseMessage(message);
            // Skips the terminator and any zeros after it. For "<a/>" followed by two zeros and
            // "<b" (8 bytes), the terminator is found at 4, the scan stops at 6, and 6 bytes are
            // consumed, leaving "<b" for later.
            for (remania = index; remania < m_RxCount; remania++)
            {
                if (rxBuffer[remania] != 0)
                    break;
            }
                consumed = remania;
                return true;
            }
        static public void OnReceive(IAsyncResult iar)
        {
            Terminal reader = (Terminal)iar.AsyncState;
            try
            {
                // A read of 0 bytes means the peer closed the connection; the exception routes to
                // Dispose.
                int remania = reader.m_Stream.EndRead(iar);
                if (remania <= 0)
                {
                    throw new Exception("connection closed");
                }
                int offset = 0;
                while (remania > 0)
                {
                    // Copies no more than the free space; if a read is larger, the rest is copied
                    // on the next pass, after parsing has freed room.
                    int chunk = remania;
                    if (chunk > (MaxMessageSize - reader.m_RxCount))
                    {
                        chunk = (MaxMessageSize - reader.m_RxCount);
                    }
                    Array.Copy(reader.m_TmpBuffer, offset, reader.m_RxBuffer, reader.m_RxCount, chunk);
                    reader.m_RxCount += chunk;
                    offset += chunk;
                    remania -= chunk;
                    int consumed;
                    // Several messages can arrive in one read, so parsing repeats until no
                    // complete message remains.
                    while (reader.m_RxCount > 0)
                    {
                        if (!reader.ParseBuffer(out consumed))
                        {
                            throw new Exception("handle failed");
                        }
                        if (consumed <= 0)
                            break;
                        reader.m_RxCount -= consumed;
                        // Moves the unconsumed bytes to the front so the next message always
                        // starts at index 0.
                        Array.Copy(reader.m_RxBuffer, consumed, reader.m_RxBuffer, 0, reader.m_RxCount);
                    }
                }
                // Each successful chunk pushes the idle deadline back 30 seconds before the next
                // read is issued.
                reader.RestartAliveTimer();
                reader.m_Stream.BeginRead(reader.m_TmpBuffer, 0, MaxMessageSize, new AsyncCallback(OnReceive), reader);
            }
            catch (Exception)
            {
                // Any error ends the loop, because no further read is started.
                reader.Dispose();
            }
        }
    }
}
