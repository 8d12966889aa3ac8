/*
 * A Windows Forms tool that connects to a laser over TCP, UDP or a serial port, reads its serial
 * number, lock date and clock, and sends it an activation key. GetSendComm builds each request as
 * a framed, CRC-checked byte sequence, written out as ASCII hex text that ends in a carriage
 * return. Three background loops, one per transport, poll for replies and hand them to ReadData,
 * which decodes the values into fields and sets a matching flag. The button handlers on the UI
 * thread clear a flag, send a request and then poll that flag for one or two seconds. The key can
 * be typed in or fetched from a WebSocket server, and all texts switch between Chinese and English
 * through msgList and ChangeLanguage.
 */
using System;
using System.IO.Ports;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Net;
using System.Net.NetworkInformation;
using WebSocketClient;
using NLog;
using System.Drawing;
using System.Drawing.Imaging;


namespace CalteNo
{
    /// <summary>
    /// The UI thread and the reader threads share connection state through plain fields.
    /// bConnectState and commType decide which worker reads, and the b-prefixed flags carry the
    /// arrival of a reply from ReadData to the handler that is waiting for it.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// The server address for the online key request comes from CALTENO_SERVER_URL when that
        /// variable is set, and from the built-in value otherwise. It is read once, when the class
        /// is first used.
        /// </summary>
        private static string url = Environment.GetEnvironmentVariable("CALTENO_SERVER_URL") ?? "ws://203.0.113.10:8001";
        public Thread tcpWorkThread;
        public Thread udpWorkThread;
        public Thread commWorkThread;
        /// <summary>
        /// Selects which worker loop reads replies and which transport btnRegister_Click sends on.
        /// commType starts as serial, but no worker reads until bConnectState is true.
        /// </summary>
        public enum COMM_TYPE
        {
            COMM_TCP = 0,
            COMM_UDP = 1,
            COMM_COM = 2
        }
        public COMM_TYPE commType = COMM_TYPE.COMM_COM;
        /// <summary>
        /// btnConnect_Click sets this true after opening a transport. The TCP worker clears it when
        /// its socket ends or fails, and the serial disconnect path clears it too. Every worker
        /// loop and btnRegister_Click check it before doing anything.
        /// </summary>
        public bool bConnectState = false;
        public TcpClient tcpClient;
        public UdpClient udpClient;
        public SerialPort sp;
        public String sIpAddress = "";
        public int iTcpPort = 8099;
        public int iUdpPort = 8098;
        public String sPortName = "";
        /// <summary>
        /// UdpClient.Receive fills this with the sender of each datagram; the code never compares
        /// it against the laser address.
        /// </summary>
        private IPEndPoint remoteEndPoint;
        /// <summary>
        /// Machine clock decoded by ReadData from a machine-date reply; it is only meaningful once
        /// bReadMachineDate has turned true.
        /// </summary>
        public int iYear;
        public int iMonth;
        public int iDay;
        public int iHour;
        public int iMinute;
        public int iSecond;
        /// <summary>
        /// Lock date from a lock-date reply, valid once bReadLaserLockDate is true.
        /// </summary>
        public int iLaserLockYear;
        public int iLaserLockMonth;
        public int iLaserLockDay;
        /// <summary>
        /// Decimal text of the 32-bit serial from the last serial reply. Byts_ReadLaserSN sets it
        /// to null before each query, and both lblReCapture_Click and the QR code read it.
        /// </summary>
        public string sLaserSN;
        /// <summary>
        /// Device address written into every request and required in bytes 4 and 5 of every
        /// accepted reply; 0xFFFF puts 0xFF in both bytes.
        /// </summary>
        public int iAddressPara = 0xFFFF;
        /// <summary>
        /// Each request code is paired with a reply code that is the request with its top bit set,
        /// for example 0x38 | 0x80 = 0xB8. The bool after each pair is cleared by the request
        /// builder and set by ReadData when a matching reply passes its CRC check.
        /// </summary>
        public int ReadMachineDate = 0x38;
        public int RecReadMachineDate = 0xB8;
        public bool bReadMachineDate = false;
        public int ReadLaserLockDate = 0x43;
        public int RecReadLaserLockDate = 0xC3;
        public bool bReadLaserLockDate = false;
        public int SetLaserEncryption = 0x44;
        public int RecSetLaserEncryption = 0xC4;
        public bool bSetLaserEncryption = false;
        public int ReadLaserSN = 0x45;
        public int RecReadLaserSN = 0xC5;
        public bool bReadLaserSN = false;
        /// <summary>
        /// One translatable message: name is the key GetMsg looks up, and the other two fields hold
        /// the Chinese and English texts.
        /// </summary>
        public struct struct_Msg
        {
            public string name;
            public string msg_ZH;
            public string msg_EN;
        }
        public List<struct_Msg> msgList = new List<struct_Msg>();
        private WebSocketClient.WSocketClient client;
        /// <summary>
        /// Current UI language. GetMsg recognises 简体中文 or Chinese and 英文 or English, and returns an
        /// empty string for any other value.
        /// </summary>
        public string sLanguage = "简体中文";
        /// <summary>
        /// Holds the start of a frame line whose end had not arrived when ReadData last ran;
        /// ReadData puts it in front of the next received text.
        /// </summary>
        public string TempRecData = "";
        /// <summary>
        /// Last text received on the WebSocket, written by the handler that MessageReceived
        /// attaches and read by lblReCapture_Click.
        /// </summary>
        private string sRecData = "";
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblStep1;
        private System.Windows.Forms.Label lblTitleSelectConnectType;
        private System.Windows.Forms.ComboBox cbxConnectType;
        private System.Windows.Forms.Label lblTitleConnectPara;
        private System.Windows.Forms.TextBox tbConnectPara;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.PictureBox pbStep1;
        private System.Windows.Forms.Button btnRegister;
        private System.Windows.Forms.Label lblTitleKey;
        private System.Windows.Forms.Label lblStep2;
        private System.Windows.Forms.TextBox tbKey1;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.PictureBox pbStep2;
        private System.Windows.Forms.Label lblTitleLockDate;
        private System.Windows.Forms.TextBox tbKey2;
        private System.Windows.Forms.TextBox tbKey3;
        private System.Windows.Forms.TextBox tbKey4;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.RadioButton rbtManual;
        private System.Windows.Forms.Label lblTitleLaserSN;
        private System.Windows.Forms.Label lblLaserSN;
        private System.Windows.Forms.Label lblLockDate;
        private System.Windows.Forms.RadioButton rbtOnline;
        private System.Windows.Forms.Label lblReCapture;
        private System.Windows.Forms.ComboBox cbxConnectPara;
        private System.Windows.Forms.Label lblConnectPort;
        private System.Windows.Forms.Label lblConnectType;
        private System.Windows.Forms.Label lblTitleConnectPort;
        private System.Windows.Forms.Label lblTitleConnectType;
        private System.Windows.Forms.Label lblStep3;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.PictureBox pbStep3;
        private System.Windows.Forms.Label lblTitleLaserInfo;
        private System.Windows.Forms.Label lblConnectState;
        private System.Windows.Forms.Label lblTitleConnectState;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label lblRegisterResult;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblTitleLaserDate;
        private System.Windows.Forms.Label lblLaserDate;
        private System.Windows.Forms.PictureBox pbCode;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton rbtChinese;
        private System.Windows.Forms.RadioButton rbtEnglish;
        private System.Windows.Forms.Label lblTitleLanguage;

        /// <summary>
        /// Only builds the controls; the message table, the default selection and the reader
        /// threads are set up later in MainForm_Load.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Computes the reflected CRC-16 used by Modbus, with initial value 0xFFFF and polynomial
        /// 0xA001, over iDataLength bytes starting at iStartIndex. It returns 0 instead of throwing
        /// when the range is empty or runs past the array. For a 10-byte array, start 4 with length
        /// 7 fails because only 6 bytes remain, and any start at or beyond the length fails as
        /// well.
        /// </summary>
        public static ushort GetCRC (byte[] Array,int iStartIndex, int iDataLength)
        {

            ushort CRC = 0xFFFF;
            if (iStartIndex >= Array.Count() || iDataLength <= 0 || iDataLength > (Array.Count() - iStartIndex))
            {
                CRC = 0;
            }
            else
            {
                for (int i = iStartIndex; i < iDataLength + iStartIndex; i++)
                {
                    CRC ^= Array.ElementAt(i);
                    // Each byte is folded into the low end of the register and then shifted out
                    // bit by bit; whenever a 1 bit leaves on the right, the polynomial is XORed
                    // in.
                    for (int j = 0; j <= 7; j++)
                    {
                        if ((CRC & 0x01) != 0)
                        {
                            CRC = (ushort)((CRC >> 1) ^ 0xA001);
                        }
                        else
                        {
                            CRC >>= 1;
                        }
                    }
                }
            }

            return CRC;
        }
        /// <summary>
        /// Turns each pair of hex digits into one byte after removing spaces and carriage returns,
        /// so "FE FE" and "FEFE\r" both give 0xFE 0xFE. An odd digit count returns null, and a
        /// non-hex pair makes Convert.ToByte throw.
        /// </summary>
        public static byte[] HexStrToBytes(string hexString)
        {
            hexString = hexString.Replace(" ", "").Replace("\r", "");
            if ((hexString.Length % 2) != 0)
                return null;
            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < hexString.Length; i += 2)
                returnBytes[i / 2] = Convert.ToByte(hexString.Substring(i, 2), 16);
            return returnBytes;
        }
        /// <summary>
        /// Writes the first len bytes as uppercase two-digit hex. When len is above 1, a carriage
        /// return is appended, which is the line end ReadData splits on. A single byte comes back
        /// without one.
        /// </summary>
        public static string byteToHexStr(byte[] bytes, int len)
        {
            string returnStr = "";
            if (len == 1)
            {
                returnStr = bytes[0].ToString("X2");
                return returnStr;
            }

            int i = 0;
            for (i = 0; i < len - 1; i++)
            {
                returnStr += bytes[i].ToString("X2");
            }
            // The loop stops one byte short, so the last byte is added here, followed by the line
            // end.
            returnStr += bytes[i].ToString("X2");
            returnStr += "\r";

            return returnStr;
        }

        /// <summary>
        /// Parses up to 16 hex digits into an 8-byte array, padding on the left with 'F', so "1A2B"
        /// becomes FF FF FF FF FF FF 1A 2B. More than 16 digits returns false and leaves Byts
        /// untouched. A non-hex digit makes Convert.ToByte throw, and the catch turns that into
        /// false. btnRegister_Click passes exactly 16 digits, so no padding happens there.
        /// </summary>
        public static bool strToHexByte2(string HexString, ref byte[] Byts)
        {
            bool IsSuccessful = false;
            if (HexString.Length > 16)
            {
                return IsSuccessful;
            }
            HexString = HexString.PadLeft(16, 'F');
            try
            {
                // Byts is replaced rather than filled in place, so the caller's reference ends up
                // pointing to a new 8-byte array.
                Byts = new byte[HexString.Length / 2];
                for (int i = 0; i < Byts.Length; i++)
                {                    
                    Byts[i] = Convert.ToByte(HexString.Substring(i * 2, 2), 16);
                }
                IsSuccessful = true;
            }
            catch
            {
                return false;
            }
            return IsSuccessful;
        }

        /// <summary>
        /// Builds one request frame and returns it as hex text ending in a carriage return. The
        /// frame is three 0xFE bytes, 0x68, the address high then low byte, the command, a zero,
        /// the payload length high then low, the payload, the CRC high then low, and 0x55. With no
        /// payload the frame is 13 bytes, giving 26 hex digits plus the line end; the 8-byte key
        /// gives 21 bytes and 42 digits.
        /// </summary>
        public static string GetSendComm(ushort id, byte Cmd, byte[] sendbuf, int SendLen)
        {
            // Fixed 2000-byte scratch buffer; only the first i bytes are turned into text.
            byte[] data = new byte[2000];
            int i = 0;
            data[i++] = 0xFE;
            data[i++] = 0xFE;
            data[i++] = 0xFE;
            data[i++] = 0x68;
            data[i++] = (byte)(id >> 8);
            data[i++] = (byte)(id);
            data[i++] = Cmd;
            data[i++] = 0x00;    //包序号 
            data[i++] = (byte)(SendLen >> 8);
            data[i++] = (byte)(SendLen);
            // With a null payload nothing is copied, but SendLen is still written into the length
            // bytes, so callers pass 0 together with null.
            if (sendbuf != null)
            {
                Array.Copy(sendbuf, 0, data, i, SendLen);
                i = i + SendLen;
            }
            // The CRC covers everything from the address byte to the end of the payload, which is
            // i - 4 bytes, and leaves out the 0xFE 0xFE 0xFE 0x68 lead-in. ReadData checks replies
            // over the same span.
            ushort Check16 = GetCRC(data, 4, i - 4);
            data[i++] = (byte)(Check16 >> 8);
            data[i++] = (byte)(Check16);
            data[i++] = 0x55;
            string returnStr = byteToHexStr(data, i);
            return returnStr;
        }

        /// <summary>
        /// Fills msgList with the texts that GetMsg looks up. It must run before the first GetMsg
        /// call. A second call would add duplicate names, and GetMsg would still return the first
        /// match.
        /// </summary>
        public void InitMsg()
        {
            struct_Msg sM;
            sM.name = "String1";
            sM.msg_ZH = "激光器IP：";
            sM.msg_EN = "Laser IP：";
            msgList.Add(sM);

            sM.name = "String2";
            sM.msg_ZH = "串口号：";
            sM.msg_EN = "Serial port：";
            msgList.Add(sM);

            sM.name = "String3";
            sM.msg_ZH = "连接";
            sM.msg_EN = "Connect";
            msgList.Add(sM);

            sM.name = "String4";
            sM.msg_ZH = "请输入合法IP地址";
            sM.msg_EN = "Please enter a legal IP address";
            msgList.Add(sM);

            sM.name = "String5";
            sM.msg_ZH = "已连接";
            sM.msg_EN = "Connected";
            msgList.Add(sM);

            sM.name = "String6";
            sM.msg_ZH = "串口";
            sM.msg_EN = "Serial port";
            msgList.Add(sM);

            sM.name = "String7";
            sM.msg_ZH = "断开";
            sM.msg_EN = "Disconnect";
            msgList.Add(sM);

            sM.name = "String8";
            sM.msg_ZH = "需要先连接激光器";
            sM.msg_EN = "You need to connect the laser first";
            msgList.Add(sM);

            sM.name = "String9";
            sM.msg_ZH = "激活码长度不正确，请重新输入";
            sM.msg_EN = "The length of key is incorrect, please re-enter";
            msgList.Add(sM);

            sM.name = "String10";
            sM.msg_ZH = "激活码不正确";
            sM.msg_EN = "Incorrect key";
            msgList.Add(sM);

            sM.name = "String11";
            sM.msg_ZH = "激活成功";
            sM.msg_EN = "Activation success";
            msgList.Add(sM);

            sM.name = "String12";
            sM.msg_ZH = "激活失败";
            sM.msg_EN = "Activation failed";
            msgList.Add(sM);

            sM.name = "String13";
            sM.msg_ZH = "无此机器的激活码，请联系售后人员";
            sM.msg_EN = "No activation code for this machine, please contact customer service personnel";
            msgList.Add(sM);

            sM.name = "String14";
            sM.msg_ZH = "激活码获取成功";
            sM.msg_EN = "Activation code obtained success";
            msgList.Add(sM);

            sM.name = "String15";
            sM.msg_ZH = "联机获取激活码失败，请重新获取或手动输入激活码";
            sM.msg_EN = "Failed to get activation code online, please get it again or input activation code manually";
            msgList.Add(sM);

        }
        /// <summary>
        /// Searches msgList by name, and the first match wins. It returns an empty string when the
        /// name is missing or when sLanguage is neither of the recognised Chinese or English
        /// values.
        /// </summary>
        public string GetMsg(string name)
        {
            string Ret = "";
            for (int i = 0; i < msgList.Count(); i++)
            {
                if (msgList[i].name == name)
                {
                    if (sLanguage == "简体中文" || sLanguage == "Chinese")
                    {
                        Ret = msgList[i].msg_ZH;
                    }
                    else if (sLanguage == "英文" || sLanguage == "English")
                    {
                        Ret = msgList[i].msg_EN;
                    }
                    break;
                }
            }
            return Ret;
        }
        /// <summary>
        /// Same lookup with the language passed in. ChangeLanguage uses it to compare a control's
        /// text against both translations, whatever the current sLanguage is.
        /// </summary>
        public string GetMsg(string name, string lang)
        {
            string Ret = "";
            for (int i = 0; i < msgList.Count(); i++)
            {
                if (msgList[i].name == name)
                {
                    if (lang == "简体中文" || lang == "Chinese")
                    {
                        Ret = msgList[i].msg_ZH;
                    }
                    else if (lang == "英文" || lang == "English")
                    {
                        Ret = msgList[i].msg_EN;
                    }
                    break;
                }
            }
            return Ret;
        }
        /// <summary>
        /// Prepares the messages and the view, then starts the three reader threads. They are
        /// background threads, so they end with the process, and each one idles until a connection
        /// of its own type is marked open.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Turns off the WinForms check that throws when a control is used from a thread other
            // than the one that created it.
            Control.CheckForIllegalCrossThreadCalls = false;
            InitMsg();
            
            // Setting the index raises cbxConnectType_SelectedIndexChanged, which reads a caption
            // through GetMsg, so InitMsg has to run before this line.
            cbxConnectType.SelectedIndex = 0;
            pbStep2.Visible = false;
            pbStep3.Visible = false;
            tcpWorkThread = new Thread(TcpWorkThreadStart);
            tcpWorkThread.IsBackground = true;
            tcpWorkThread.Start();

            udpWorkThread = new Thread(UdpWorkThreadStart);
            udpWorkThread.IsBackground = true;
            udpWorkThread.Start();

            commWorkThread = new Thread(CommWorkThreadStart);
            commWorkThread.IsBackground = true;
            commWorkThread.Start();
        }

        /// <summary>
        /// Treats the received bytes as ASCII text made of hex lines ended by carriage returns, one
        /// frame per line. A line that starts with FEFEFE68 and ends with 55 is decoded and
        /// dispatched by its byte count, address and reply code. A line that starts with the header
        /// but has no end is kept in TempRecData for the next call to complete. Lines without the
        /// header are dropped.
        /// </summary>
        public void ReadData(byte[] recByts)
        {
            string recStr = Encoding.ASCII.GetString(recByts);
            // A frame split across two reads is joined here: if one read ends partway through a
            // frame and the next read carries the rest, the combined text parses as one line.
            if (TempRecData != "")
            {
                recStr = TempRecData + recStr;
                TempRecData = "";
            }
            // Text that ends in a carriage return yields an empty last element, which matches
            // neither branch below and is skipped.
            string[] sR = recStr.Split('\r');
            for (int i = 0; i < sR.Count(); i++)
            {
                if (sR[i].StartsWith("FEFEFE68") && sR[i].EndsWith("55"))
                {
                    //头尾判断
                    byte[] recByts1 = HexStrToBytes(sR[i]);
                    // Machine-date reply, 19 bytes: 10 header bytes, then 6 data bytes (year
                    // offset, month, day, hour, minute, second), then the CRC pair and 0x55.
                    if (recByts1.Count() == 19 && recByts1[4] == (byte)(iAddressPara >> 8) && recByts1[5] == (byte)iAddressPara && recByts1[6] == (byte)RecReadMachineDate) //校验机器时间
                    {
                        // Count - 7 leaves out the 4 lead-in bytes and the last 3, so for 19 bytes
                        // the CRC covers indexes 4 to 15, the same span GetSendComm protects.
                        ushort Check16 = GetCRC(recByts1, 4, recByts1.Count() - 7);
                        if (recByts1[recByts1.Count() - 3] == (byte)(Check16 >> 8) && recByts1[recByts1.Count() - 2] == (byte)Check16)
                        {
                            // The year byte is an offset from 2000; every other field is used
                            // exactly as received.
                            iYear = 2000 + recByts1[10];
                            iMonth = recByts1[11];
                            iDay = recByts1[12];
                            iHour = recByts1[13];
                            iMinute = recByts1[14];
                            iSecond = recByts1[15];
                            // The flag is set only after every field is stored, because the
                            // waiting handlers read the fields as soon as they see it.
                            bReadMachineDate = true;
                        }
                    }
                    else if (recByts1.Count() == 17 && recByts1[4] == (byte)(iAddressPara >> 8) && recByts1[5] == (byte)iAddressPara && recByts1[6] == (byte)RecReadLaserLockDate)  //激光器加密时间
                    {
                        ushort Check16 = GetCRC(recByts1, 4, recByts1.Count() - 7);
                        if (recByts1[recByts1.Count() - 3] == (byte)(Check16 >> 8) && recByts1[recByts1.Count() - 2] == (byte)Check16)
                        {
                            iLaserLockYear = 2000 + recByts1[10];
                            iLaserLockMonth = recByts1[11];
                            iLaserLockDay = recByts1[12];
                            bReadLaserLockDate = true;
                        }
                    }
                    else if (recByts1.Count() == 15 && recByts1[4] == (byte)(iAddressPara >> 8) && recByts1[5] == (byte)iAddressPara && recByts1[6] == (byte)RecSetLaserEncryption) //设置激光器加密时间应答
                    {
                        ushort Check16 = GetCRC(recByts1, 4, recByts1.Count() - 7);
                        if (recByts1[recByts1.Count() - 3] == (byte)(Check16 >> 8) && recByts1[recByts1.Count() - 2] == (byte)Check16)
                        {
                            if (recByts1[10] == 0xAA)
                            {
                                bSetLaserEncryption = true;
                            }
                        }
                    }
                    else if (recByts1.Count() == 17 && recByts1[4] == (byte)(iAddressPara >> 8) && recByts1[5] == (byte)iAddressPara && recByts1[6] == (byte)RecReadLaserSN)
                    {
                        ushort Check16 = GetCRC(recByts1, 4, recByts1.Count() - 7);
                        if (recByts1[recByts1.Count() - 3] == (byte)(Check16 >> 8) && recByts1[recByts1.Count() - 2] == (byte)Check16)
                        {
                            // Bytes 10 to 13 are reversed before BitConverter reads them, so on a
                            // little-endian machine they become a big-endian number: 00 00 01 02
                            // gives 258. lblReCapture_Click reverses this to rebuild the machine
                            // code.
                            byte[] tempBytes = new byte[4];
                            tempBytes[0] = recByts1[13];
                            tempBytes[1] = recByts1[12];
                            tempBytes[2] = recByts1[11];
                            tempBytes[3] = recByts1[10];

                            sLaserSN = BitConverter.ToInt32(tempBytes, 0).ToString();
                            bReadLaserSN = true;
                        }
                    }
                }
                else if (sR[i].StartsWith("FEFEFE68") && sR[i].EndsWith("55") == false)
                {
                    TempRecData = sR[i];
                }
            }
        }

        /// <summary>
        /// Reader loop for TCP, which polls every 10 ms. While a TCP connection is marked open, it
        /// blocks in Receive for up to 3000 bytes and passes exactly the bytes received to
        /// ReadData. A zero-length read, a socket that is no longer connected, or any exception
        /// clears bConnectState, and btnConnect_Click waits for that before it replaces the client.
        /// </summary>
        public void TcpWorkThreadStart()
        {
            while (true)
            {
                if (bConnectState == true && commType == COMM_TYPE.COMM_TCP)
                {
                    try
                    {
                        if (tcpClient != null && tcpClient.Client != null && tcpClient.Connected == true && tcpClient.Client.Connected)
                        {
                            byte[] recBytes = new byte[3000];
                            // Receive holds this thread until data arrives, the peer closes, or
                            // btnConnect_Click closes the client.
                            int recLen = tcpClient.Client.Receive(recBytes);
                            if (recLen != 0)
                            {
                                byte[] tempBytes = new byte[recLen];
                                for (int i = 0; i < recLen; i++)
                                {
                                    tempBytes[i] = recBytes[i];
                                }
                                ReadData(tempBytes);
                            }
                            else
                            {
                                bConnectState = false;
                            }
                        }
                        else
                        {
                            bConnectState = false;
                        }
                    }
                    catch
                    {
                        bConnectState = false;
                    }
                }
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Reader loop for UDP. Receive is called only when Available reports waiting data, so the
        /// loop does not block and keeps rechecking bConnectState. Exceptions are ignored and leave
        /// the connection state unchanged.
        /// </summary>
        public void UdpWorkThreadStart()
        {
            while (true)
            {
                if (bConnectState == true && commType == COMM_TYPE.COMM_UDP)
                {
                    try
                    {
                        if(udpClient.Available>0)//有数据可用
                        { 
                            byte[] receiveBytes = udpClient.Receive(ref remoteEndPoint);
                            if (receiveBytes.Count() != 0)
                            {
                                ReadData(receiveBytes);
                                
                            }
                        }                       
                    }
                    catch
                    {

                    }
                }
                Thread.Sleep(10);
            }
        }
        
        /// <summary>
        /// Collects serial bytes across the repeated reads of one burst, and is cleared after each
        /// hand-off to ReadData.
        /// </summary>
        List<byte> bufferList = new List<byte>();
        /// <summary>
        /// Reader loop for the serial port. It reads whatever is buffered, waits, and repeats until
        /// the port has nothing more, then passes the whole burst to ReadData at once, so a reply
        /// the driver delivers in pieces still arrives whole.
        /// </summary>
        public void CommWorkThreadStart()
        {
            while (true)
            {
                try
                {
                    if (bConnectState == true && commType == COMM_TYPE.COMM_COM)
                    {
                        if (sp != null && sp.IsOpen == true)
                        {
                            do
                            {
                                int i;
                                // BytesToRead can be 0 here, which gives an empty read that adds
                                // nothing to bufferList.
                                byte[] recBytes = new byte[sp.BytesToRead];
                                sp.Read(recBytes, 0, recBytes.Count());
                                if (recBytes.Count() != 0)
                                {
                                    for (i = 0; i < recBytes.Count(); i++)
                                    {
                                        bufferList.Add(recBytes[i]);
                                    }
                                }
                                Thread.Sleep(30);       //沉默30毫秒 串口大概需要20毫秒 确保大的包能全部收到
                            } while (sp.BytesToRead != 0);

                            if (bufferList.Count() != 0)
                            {
                                byte[] tempBytes = new byte[bufferList.Count()];
                                for (int i = 0; i < bufferList.Count(); i++)
                                {
                                    tempBytes[i] = bufferList[i];
                                }
                                ReadData(tempBytes);
                                bufferList.Clear();
                            }
                        }
                    }
                }
                catch
                {

                }
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Index 0 is the network entry and shows the IP text box. Index 1 is the serial entry: it
        /// shows the port list and refills it from SerialPort.GetPortNames each time it is chosen,
        /// so a port added later appears once the entry is chosen again.
        /// </summary>
        private void cbxConnectType_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (cbxConnectType.SelectedIndex)
            {
                case 0:
                    lblTitleConnectPara.Text = GetMsg("String1");
                    tbConnectPara.Visible = true;
                    cbxConnectPara.Visible = false;
                    break;
                case 1:
                    lblTitleConnectPara.Text = GetMsg("String2");
                    tbConnectPara.Visible = false;
                    cbxConnectPara.Visible = true;
                    cbxConnectPara.Items.Clear();
                    foreach (string portName in SerialPort.GetPortNames())
                    {
                        cbxConnectPara.Items.Add(portName);
                    }
                    break;
                default:

                    break;
            }
        }
        /// <summary>
        /// The request-again link is visible only while online fetching is selected.
        /// </summary>
        private void rbtOnline_CheckedChanged(object sender, EventArgs e)
        {
            if (rbtOnline.Checked == true)
            {
                lblReCapture.Visible = true;
            }
            else
            {
                lblReCapture.Visible = false;
            }

        }
        /// <summary>
        /// Builds the lock-date query with no payload and encodes the hex text as UTF-7, under
        /// which hex digits and the carriage return are plain single ASCII bytes. Clearing the flag
        /// here, before the send, keeps a reply left over from an earlier query from counting as
        /// the answer to this one.
        /// </summary>
        public byte[] Byts_ReadLaserLockDate()
        {
            byte[] Byts = Encoding.UTF7.GetBytes(GetSendComm((ushort)iAddressPara, (byte)ReadLaserLockDate, null, 0));
            bReadLaserLockDate = false;
            return Byts;
        }
        /// <summary>
        /// Builds the machine-clock query the same way, clearing its flag before the send.
        /// </summary>
        public byte[] Byts_ReadMachineDate()
        {
            byte[] Byts = Encoding.UTF7.GetBytes(GetSendComm((ushort)iAddressPara, (byte)ReadMachineDate, null, 0));
            bReadMachineDate = false;
            return Byts;
        }
        /// <summary>
        /// Builds the serial query. sLaserSN is also cleared, so a query that gets no answer leaves
        /// it null instead of showing the previous laser's serial.
        /// </summary>
        public byte[] Byts_ReadLaserSN()
        {
            byte[] Byts = Encoding.UTF7.GetBytes(GetSendComm((ushort)iAddressPara, (byte)ReadLaserSN, null, 0));
            bReadLaserSN = false;
            sLaserSN = null;
            return Byts;
        }

        /// <summary>
        /// Connects or disconnects according to the button caption, compared with the current
        /// language's Connect and Disconnect texts. The network entry tries TCP first and falls
        /// back to UDP; the serial entry opens the port. Either way it sends the lock-date, serial
        /// and clock queries, checks the reply flags ten times at 100 ms intervals, and shows - for
        /// any value that did not arrive. All of this waiting happens on the UI thread.
        /// </summary>
        private void btnConnect_Click(object sender, EventArgs e)
        {
            IPAddress ip;
            if (btnConnect.Text == GetMsg("String3"))
            {
                switch (cbxConnectType.SelectedIndex)
                {
                    case 0:
                        if (IPAddress.TryParse(tbConnectPara.Text.Trim(), out ip) == false)
                        {
                            MessageBox.Show(GetMsg("String4"));
                            return;
                        }
                        sIpAddress = ip.ToString();
                        // Closing the old client makes the worker's blocked Receive fail, and the
                        // worker then clears bConnectState, which the loop below waits for. When
                        // the current connection is not TCP, the wait is skipped.
                        if (tcpClient != null)
                        {
                            tcpClient.Close();
                        }
                        while (bConnectState == true && commType == COMM_TYPE.COMM_TCP)//等接收线程放开旧连接
                        {
                            Thread.Sleep(10);
                        }
                        tcpClient = new TcpClient();
                        // A failed connect is swallowed; the Client.Connected check below then
                        // chooses between TCP and UDP.
                        try
                        {
                            tcpClient.Client.Connect(IPAddress.Parse(sIpAddress), iTcpPort);
                        }
                        catch
                        {

                        }

                        if (tcpClient.Client.Connected)//TCP可以连接上
                        {
                            commType = COMM_TYPE.COMM_TCP;
                            // The state is set before sending so that the TCP worker is already
                            // reading when the replies come back.
                            bConnectState = true;                            

                            // The three queries go out 50 ms apart; if several reply lines still
                            // arrive in one read, ReadData handles each of them.
                            tcpClient.Client.Send(Byts_ReadLaserLockDate());
                            Thread.Sleep(50);
                            tcpClient.Client.Send(Byts_ReadLaserSN());
                            Thread.Sleep(50);
                            tcpClient.Client.Send(Byts_ReadMachineDate());


                            lblConnectState.Text = GetMsg("String5");
                            lblConnectPort.Text = iTcpPort.ToString();
                            lblConnectType.Text = "TCP";
                            // Up to ten checks 100 ms apart, about one second in total. The labels
                            // are refreshed on every pass, and the loop runs its full length even
                            // once all three flags are set.
                            for (int i = 0; i < 10; i++)
                            {
                                if (bReadMachineDate)
                                {
                                    // Shows the clock as year-MM-DD  HH:mm:ss with zero padding,
                                    // so month 3 and minute 5 appear as 03 and 05.
                                    lblLaserDate.Text = iYear.ToString() + "-" + iMonth.ToString().PadLeft(2, '0') + "-" + iDay.ToString().PadLeft(2, '0') + "  " +
                                                        iHour.ToString().PadLeft(2, '0') + ":" + iMinute.ToString().PadLeft(2, '0') + ":" + iSecond.ToString().PadLeft(2, '0');
                                }
                                if (bReadLaserSN)
                                {
                                    lblLaserSN.Text = sLaserSN;
                                }
                                if (bReadLaserLockDate)
                                {
                                    lblLockDate.Text = iLaserLockYear.ToString() + "-" + iLaserLockMonth.ToString().PadLeft(2, '0') + "-" + iLaserLockDay.ToString().PadLeft(2, '0');
                                }
                                Thread.Sleep(100);
                            }
                            // Any value whose reply never arrived is shown as -.
                            if (bReadMachineDate == false)
                            {
                                lblLaserDate.Text = "-";
                            }
                            if (bReadLaserSN == false)
                            {
                                lblLaserSN.Text = "-";
                            }
                            if (bReadLaserLockDate == false)
                            {
                                lblLockDate.Text = "-";
                            }
                        }
                        else
                        {
                            // UDP fallback. There is no handshake, so the connection is marked
                            // open as soon as the client exists, and only the replies decide what
                            // the labels show.
                            if (udpClient != null)
                            {
                                udpClient.Close();
                            }
                            udpClient = new UdpClient();
                            IPEndPoint ep = new IPEndPoint(IPAddress.Parse(sIpAddress), iUdpPort);
                            commType = COMM_TYPE.COMM_UDP;
                            bConnectState = true;

                            // Each query is built twice per send, once for the data and once for
                            // its length. Both builds give the same text and clear the same flag,
                            // and both happen before the datagram leaves.
                            udpClient.Send(Byts_ReadLaserLockDate(), Byts_ReadLaserLockDate().Count(), ep);
                            Thread.Sleep(20);
                            udpClient.Send(Byts_ReadLaserSN(), Byts_ReadLaserSN().Count(), ep);
                            Thread.Sleep(20);
                            udpClient.Send(Byts_ReadMachineDate(), Byts_ReadMachineDate().Count(), ep);


                            lblConnectState.Text = GetMsg("String5");
                            lblConnectPort.Text = iUdpPort.ToString();
                            lblConnectType.Text = "UDP";
                            for (int i = 0; i < 10; i++)
                            {
                                if (bReadMachineDate)
                                {
                                    lblLaserDate.Text = iYear.ToString() + "-" + iMonth.ToString().PadLeft(2, '0') + "-" + iDay.ToString().PadLeft(2, '0') + "  " +
                                                        iHour.ToString().PadLeft(2, '0') + ":" + iMinute.ToString().PadLeft(2, '0') + ":" + iSecond.ToString().PadLeft(2, '0');
                                }
                                if (bReadLaserSN)
                                {
                                    lblLaserSN.Text = sLaserSN;
                                }
                                if (bReadLaserLockDate)
                                {
                                    lblLockDate.Text = iLaserLockYear.ToString() + "-" + iLaserLockMonth.ToString().PadLeft(2, '0') + "-" + iLaserLockDay.ToString().PadLeft(2, '0');
                                }
                                Thread.Sleep(100);
                            }
                            if (bReadMachineDate == false)
                            {
                                lblLaserDate.Text = "-";
                            }
                            if (bReadLaserSN == false)
                            {
                                lblLaserSN.Text = "-";
                            }
                            if (bReadLaserLockDate == false)
                            {
                                lblLockDate.Text = "-";
                            }
                        }
                        break;
                    case 1:
                        // With no port selected, the handler returns without doing anything.
                        if (cbxConnectPara.Text == "")
                        {
                            return;
                        }
                        else
                        {
                            // 9600 baud, no parity, 8 data bits, one stop bit; the 50 ms read
                            // timeout limits how long sp.Read can wait.
                            sp = new SerialPort(cbxConnectPara.Text, 9600, Parity.None, 8, StopBits.One);
                            sp.ReadTimeout = 50;
                            try
                            {
                                sp.Open();
                                bConnectState = true;

                                commType = COMM_TYPE.COMM_COM;
                                // Only the serial path switches the caption to Disconnect. After a
                                // network connection the caption stays Connect, so another click
                                // runs this branch again and reconnects.
                                btnConnect.Text = GetMsg("String7");

                                sp.Write(Byts_ReadLaserLockDate(), 0, Byts_ReadLaserLockDate().Count());
                                // The gaps between queries are 200 ms here, longer than the 50 ms
                                // and 20 ms gaps on the network paths.
                                Thread.Sleep(200);
                                sp.Write(Byts_ReadLaserSN(), 0, Byts_ReadLaserSN().Count());
                                Thread.Sleep(200);
                                sp.Write(Byts_ReadMachineDate(), 0, Byts_ReadMachineDate().Count());


                                lblConnectState.Text = GetMsg("String5");
                                lblConnectPort.Text = cbxConnectPara.Text;
                                lblConnectType.Text = GetMsg("String6");
                                for (int i = 0; i < 10; i++)
                                {
                                    if (bReadMachineDate)
                                    {
                                        lblLaserDate.Text = iYear.ToString() + "-" + iMonth.ToString().PadLeft(2, '0') + "-" + iDay.ToString().PadLeft(2, '0') + "  " +
                                                            iHour.ToString().PadLeft(2, '0') + ":" + iMinute.ToString().PadLeft(2, '0') + ":" + iSecond.ToString().PadLeft(2, '0');
                                    }
                                    if (bReadLaserSN)
                                    {
                                        lblLaserSN.Text = sLaserSN;
                                    }
                                    if (bReadLaserLockDate)
                                    {
                                        lblLockDate.Text = iLaserLockYear.ToString() + "-" + iLaserLockMonth.ToString().PadLeft(2, '0') + "-" + iLaserLockDay.ToString().PadLeft(2, '0');
                                    }
                                    Thread.Sleep(100);
                                }
                                if (bReadMachineDate == false)
                                {
                                    lblLaserDate.Text = "-";
                                }
                                if (bReadLaserSN == false)
                                {
                                    lblLaserSN.Text = "-";
                                }
                                if (bReadLaserLockDate == false)
                                {
                                    lblLockDate.Text = "-";
                                }
                            }
                            catch
                            {
                                // If opening the port or writing to it fails, the port is closed
                                // and the caption restored, which returns the form to its
                                // unconnected state.
                                bConnectState = false;
                                sp.Close();
                                btnConnect.Text = GetMsg("String3");
                            }
                        }

                        break;
                    default:
                        {

                        }
                        break;

                }
                // The serial's QR code is redrawn after every connect attempt. When no serial was
                // read, sLaserSN is null; any exception from the encoder is caught inside
                // CreateQRCode and leaves pbCode empty.
                pbCode.Image = null;
                CreateQRCode(sLaserSN, "Byte", 5, 0, "H");
            }
            else if (btnConnect.Text == GetMsg("String7"))
            {
                // In the disconnect branch, only the serial entry closes a connection; the network
                // entry just resets the display through ClearStatus.
                switch (cbxConnectType.SelectedIndex)
                {
                    case 0:
                        break;
                    case 1:
                        sp.Close();
                        bConnectState = false;
                        btnConnect.Text = GetMsg("String3");
                        break;
                    default:
                        {

                        }
                        break;
                }
                ClearStatus();
                pbCode.Image = null;
            }
        }

        /// <summary>
        /// Returns the display to its unconnected look: the step arrow on step 1, manual key entry
        /// selected, every info label blank, and the button caption set to Connect in the current
        /// language.
        /// </summary>
        public void ClearStatus()
        {
            pbStep1.Visible = true;
            pbStep2.Visible = false;
            pbStep3.Visible = false;
            rbtManual.Checked = true;
            lblLaserSN.Text = "";
            lblLockDate.Text = "";
            lblConnectType.Text = "";
            lblConnectState.Text = "";
            lblConnectPort.Text = "";
            lblLaserDate.Text = "";
            lblRegisterResult.Text = "";
            btnConnect.Text = GetMsg("String3");
        }

        /// <summary>
        /// Sends the 16-digit key to the laser over whichever transport is open, then waits up to
        /// two seconds (twenty checks at 100 ms intervals) for an accepted reply. The key must
        /// arrive as four groups of exactly four characters after trimming, and strToHexByte2 then
        /// rejects any non-hex digit.
        /// </summary>
        private void btnRegister_Click(object sender, EventArgs e)
        {
            if (bConnectState == false)
            {
                MessageBox.Show(GetMsg("String8"));
                return;
            }
            if ((tbKey1.Text.Trim().Length == 4 && tbKey2.Text.Trim().Length == 4 && tbKey3.Text.Trim().Length == 4 && tbKey4.Text.Trim().Length == 4) == false)
            {
                MessageBox.Show(GetMsg("String9"));
                return;
            }
            byte[] key = new byte[8];
            // Sixteen hex digits give the eight key bytes that become the frame's payload.
            if (strToHexByte2(tbKey1.Text.Trim()+tbKey2.Text.Trim()+tbKey3.Text.Trim()+tbKey4.Text.Trim(),ref key)==false)
            {
                MessageBox.Show(GetMsg("String10"));
                return;
            }

            byte[] sendBytes = Encoding.UTF7.GetBytes(GetSendComm((ushort)iAddressPara, (byte)SetLaserEncryption, key, key.Count()));
            // Cleared after the frame is built and before it is sent, so only a reply to this
            // request can set it.
            bSetLaserEncryption = false;

            switch (commType)
            {
                case COMM_TYPE.COMM_COM:
                    {
                        sp.Write(sendBytes, 0, sendBytes.Count());
                    }
                    break;
                case COMM_TYPE.COMM_TCP:
                    {
                        tcpClient.Client.Send(sendBytes);
                    }
                    break;
                case COMM_TYPE.COMM_UDP:
                    {
                        // UDP keeps no stored endpoint, so one is rebuilt here from sIpAddress and
                        // the UDP port.
                        IPEndPoint ep = new IPEndPoint(IPAddress.Parse(sIpAddress), iUdpPort);
                        udpClient.Send(sendBytes, sendBytes.Count(), ep);
                    }
                    break;
                default:
                    break;
            }
            // Success returns at once; if the flag is still false after the last check, the
            // failure message is shown.
            for (int i = 0; i < 20; i++)
            {
                if (bSetLaserEncryption)
                {
                    MessageBox.Show(GetMsg("String11"));
                    return;
                }
                Thread.Sleep(100);
            }
            MessageBox.Show(GetMsg("String12"));
            
        }

        /// <summary>
        /// Fetches the key for the connected laser from the WebSocket server at url. The serial in
        /// sLaserSN is turned back into the eight-digit machine code and placed in a query string,
        /// which is passed through EncryptUtils.myDesEncrypt with sk and sent. After a wait, the
        /// reply in sRecData is decrypted and taken apart at fixed positions. Any exception lands
        /// in the catch and shows the online-failure message, including a missing serial, no reply,
        /// or a reply of unexpected shape.
        /// </summary>
        private void lblReCapture_Click(object sender, EventArgs e)
        {
            try
            {
                client = new WebSocketClient.WSocketClient(url);
                sRecData = "";
                client.Start();

                // Gives the connection one second to open before sending.
                Thread.Sleep(1000);

                // Reverses the decoding in ReadData: serial 258 gives the bytes 02 01 00 00 and
                // the code 00000102, which is reply bytes 10 to 13 in hex, in the order they were
                // sent.
                byte[] sBytes = BitConverter.GetBytes(Convert.ToInt32(sLaserSN));
                string code = sBytes[3].ToString("X2") + sBytes[2].ToString("X2") + sBytes[1].ToString("X2") + sBytes[0].ToString("X2");

                string sk = "YOUR_KEY";

                //组装
                string replQueryDataInfo = "{ 'data_type':'inquire','code':'select * from crc_inquire where machine_code = \"" + code + "\" order by id desc limit 1'}";

                string content = EncryptUtils.myDesEncrypt(System.Text.Encoding.Default.GetBytes(replQueryDataInfo), System.Text.Encoding.Default.GetBytes(sk));
                client.SendMessage(content);

                // Attaches the handler that stores incoming text; the two-second sleep after it is
                // the only wait for the reply.
                MessageReceived();

                Thread.Sleep(2000);

                // The first two characters and the last one of the reply are dropped before
                // decrypting.
                string jRecData = EncryptUtils.myDesDecrypt(sRecData.Substring(2, sRecData.Length - 3), System.Text.Encoding.Default.GetBytes(sk));

                //json解析
                jRecData = jRecData.Replace('{', ' ');
                // With the braces blanked out, the text is split at its first comma: str1 holds
                // the part before the comma and str2 the rest.
                jRecData = jRecData.Replace('}', ' ');

                string str1 = jRecData.Substring(0, jRecData.IndexOf(',')).Trim();
                string str2 = jRecData.Substring(jRecData.IndexOf(',') + 1).Trim();

                // The reply is used only when the first part mentions both return and inquire and
                // the second part mentions result.
                if (str1.Contains("return")==true && str1.Contains("inquire")==true && str2.Contains("result")==true)
                {
                    // Takes the text after the first colon of str2, trims it, and drops its first
                    // character and its last two.
                    string sRet = str2.Substring(str2.IndexOf(':') + 1).Trim().Substring(1, str2.Substring(str2.IndexOf(':') + 1).Trim().Length-3);

                    // A result containing false is reported as the server having no key for this
                    // machine.
                    if (str2.Contains("false"))
                    {
                        MessageBox.Show(GetMsg("String13"));
                    }
                    else
                    {
                        sRet = sRet.Replace('(', ' ');
                        sRet = sRet.Replace(')', ' ');
                        // With the parentheses blanked out, the row is split on commas. The key is
                        // the fourth field, taken from the trimmed field starting at its third
                        // character; it must hold at least 16 characters, which go into the boxes
                        // four at a time.
                        string[] sRetLine = sRet.Split(',');

                        string sAc = sRetLine[3].Trim().Substring(2, sRetLine[3].Length - 3);

                        tbKey1.Text = sAc.Substring(0, 4);
                        tbKey2.Text = sAc.Substring(4, 4);
                        tbKey3.Text = sAc.Substring(8, 4);
                        tbKey4.Text = sAc.Substring(12, 4);
                        MessageBox.Show(GetMsg("String14"));
                    }
                }
                Thread.Sleep(1000);
                client.Dispose();
            }
            catch (Exception)
            {
                MessageBox.Show(GetMsg("String15"));
            }
        }
        /// <summary>
        /// Adds a handler that overwrites sRecData with each message. Each call adds another
        /// handler to the current client.
        /// </summary>
        private void MessageReceived()
        {
            client.MessageReceived += (data) =>
            {
                sRecData = data;
            };
        }

        /// <summary>
        /// Both radio buttons call ChangeLanguage, so a change of language runs it once for each
        /// button whose state changes. Each run decides only from the current Checked values.
        /// </summary>
        private void rbtChinese_CheckedChanged(object sender, EventArgs e)
        {
            ChangeLanguage();
        }

        private void rbtEnglish_CheckedChanged(object sender, EventArgs e)
        {
            ChangeLanguage();
        }
        /// <summary>
        /// Rewrites every fixed caption in the chosen language and sets sLanguage to match, so
        /// later GetMsg calls follow the new language. The captions that reflect state (the button
        /// and the connection labels) are translated only when they currently equal one of the two
        /// translations of the same message, so blank labels stay blank.
        /// </summary>
        public void ChangeLanguage()
        {
            if (rbtChinese.Checked == true)
            {
                sLanguage = "简体中文";

                cbxConnectType.Items[0] = "网口";
                cbxConnectType.Items[1] = "串口";

                lblTitleLanguage.Text = "语言";
                lblTitleLaserInfo.Text = "激光器信息";
                lblTitleLaserSN.Text = "序列号";
                lblTitleLockDate.Text = "到期时间";
                lblTitleLaserDate.Text = "机器时间";
                lblTitleConnectType.Text = "连接方式";
                lblTitleConnectPort.Text = "端口";
                lblTitleConnectState.Text = "连接状态";
                lblStep1.Text = "第一步：连接激光器";
                lblTitleSelectConnectType.Text = "连接方式：";
                // The parameter caption becomes the IP caption whichever connection type is
                // selected.
                lblTitleConnectPara.Text = "激光器IP：";

                // Comparing against both languages finds the caption whichever language was active
                // before the switch.
                if (btnConnect.Text == GetMsg("String3", "简体中文") || btnConnect.Text == GetMsg("String3", "英文"))
                {
                    btnConnect.Text = "连接";
                }
                if (btnConnect.Text == GetMsg("String7", "简体中文") || btnConnect.Text == GetMsg("String7", "英文"))
                {
                    btnConnect.Text = "断开";
                }



                lblStep2.Text = "第二步：获取激活码";
                rbtManual.Text = "手动输入激活码";
                rbtOnline.Text = "联机获取激活码";
                lblReCapture.Text = "重新获取";
                lblTitleKey.Text = "激活码：";
                btnRegister.Text = "验证";
                lblStep3.Text = "第三步：激活结果";
                this.Text = "Raycus激光器激活工具V1.1";

                if (lblConnectType.Text == GetMsg("String6", "简体中文") || lblConnectType.Text == GetMsg("String6", "英文"))
                {
                    lblConnectType.Text = "串口";
                }
                if (lblConnectState.Text == GetMsg("String5", "简体中文") || lblConnectState.Text == GetMsg("String5", "英文"))
                {
                    lblConnectState.Text = "已连接";
                }
            }
            else if (rbtEnglish.Checked == true)
            {
                sLanguage = "English";

                cbxConnectType.Items[0] = "Network";
                cbxConnectType.Items[1] = "Serial port";

                lblTitleLanguage.Text = "Language";
                lblTitleLaserInfo.Text = "Laser Information";
                lblTitleLaserSN.Text = "Laser SN";
                lblTitleLockDate.Text = "Due date";
                lblTitleLaserDate.Text = "Machine Date";
                lblTitleConnectType.Text = "Connect Type";
                lblTitleConnectPort.Text = "Port";
                lblTitleConnectState.Text = "Connect State";
                lblStep1.Text = "Step1：Connect";
                lblTitleSelectConnectType.Text = "Type：";
                lblTitleConnectPara.Text = "Laser IP：";

                if (btnConnect.Text == GetMsg("String3", "简体中文") || btnConnect.Text == GetMsg("String3", "英文"))
                {
                    btnConnect.Text = "Connect";
                }
                if (btnConnect.Text == GetMsg("String7", "简体中文") || btnConnect.Text == GetMsg("String7", "英文"))
                {
                    btnConnect.Text = "Disconnect";
                }



                lblStep2.Text = "Step2：Enter Key";
                rbtManual.Text = "Manually Enter Keys";
                rbtOnline.Text = "Online Request Keys";
                lblReCapture.Text = "Request Again";
                lblTitleKey.Text = "Key：";
                btnRegister.Text = "Register";
                lblStep3.Text = "Step3：Result";
                this.Text = "Obvevia laser activation tool v1.1";

                if (lblConnectType.Text == GetMsg("String6", "简体中文") || lblConnectType.Text == GetMsg("String6", "英文"))
                {
                    lblConnectType.Text = "Serial port";
                }
                if (lblConnectState.Text == GetMsg("String5", "简体中文") || lblConnectState.Text == GetMsg("String5", "英文"))
                {
                    lblConnectState.Text = "Connected";
                }
            }


        }
        /// <summary>
        /// Releases the designer components and then the form; the reader threads, sockets and
        /// serial port are not touched here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Creates and places the controls and gives them their initial Chinese texts, matching the
        /// default sLanguage. It also wires the handlers for connect, register, connection type,
        /// online fetch, request-again, language and form load. Minimum and maximum size are equal,
        /// so the form cannot be resized.
        /// </summary>
        private void InitializeComponent()
{
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lblStep1 = new System.Windows.Forms.Label();
            this.lblTitleSelectConnectType = new System.Windows.Forms.Label();
            this.cbxConnectType = new System.Windows.Forms.ComboBox();
            this.lblTitleConnectPara = new System.Windows.Forms.Label();
            this.tbConnectPara = new System.Windows.Forms.TextBox();
            this.btnConnect = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.pbStep1 = new System.Windows.Forms.PictureBox();
            this.btnRegister = new System.Windows.Forms.Button();
            this.lblTitleKey = new System.Windows.Forms.Label();
            this.lblStep2 = new System.Windows.Forms.Label();
            this.tbKey1 = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.pbStep2 = new System.Windows.Forms.PictureBox();
            this.lblTitleLockDate = new System.Windows.Forms.Label();
            this.tbKey2 = new System.Windows.Forms.TextBox();
            this.tbKey3 = new System.Windows.Forms.TextBox();
            this.tbKey4 = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.rbtManual = new System.Windows.Forms.RadioButton();
            this.lblTitleLaserSN = new System.Windows.Forms.Label();
            this.lblLaserSN = new System.Windows.Forms.Label();
            this.lblLockDate = new System.Windows.Forms.Label();
            this.rbtOnline = new System.Windows.Forms.RadioButton();
            this.lblReCapture = new System.Windows.Forms.Label();
            this.cbxConnectPara = new System.Windows.Forms.ComboBox();
            this.lblConnectPort = new System.Windows.Forms.Label();
            this.lblConnectType = new System.Windows.Forms.Label();
            this.lblTitleConnectPort = new System.Windows.Forms.Label();
            this.lblTitleConnectType = new System.Windows.Forms.Label();
            this.lblStep3 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.pbStep3 = new System.Windows.Forms.PictureBox();
            this.lblTitleLaserInfo = new System.Windows.Forms.Label();
            this.lblConnectState = new System.Windows.Forms.Label();
            this.lblTitleConnectState = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.lblRegisterResult = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblTitleLaserDate = new System.Windows.Forms.Label();
            this.lblLaserDate = new System.Windows.Forms.Label();
            this.pbCode = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbtChinese = new System.Windows.Forms.RadioButton();
            this.rbtEnglish = new System.Windows.Forms.RadioButton();
            this.lblTitleLanguage = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbStep1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbStep2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbStep3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCode)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pictureBox1.Location = new System.Drawing.Point(11, 5);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(482, 148);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.label2.Location = new System.Drawing.Point(9, 356);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(485, 1);
            this.label2.TabIndex = 4;
            // 
            // lblStep1
            // 
            this.lblStep1.AutoSize = true;
            this.lblStep1.Location = new System.Drawing.Point(43, 330);
            this.lblStep1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblStep1.Name = "lblStep1";
            this.lblStep1.Size = new System.Drawing.Size(135, 20);
            this.lblStep1.TabIndex = 1;
            this.lblStep1.Text = "第一步：连接激光器";
            // 
            // lblTitleSelectConnectType
            // 
            this.lblTitleSelectConnectType.Location = new System.Drawing.Point(5, 376);
            this.lblTitleSelectConnectType.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTitleSelectConnectType.Name = "lblTitleSelectConnectType";
            this.lblTitleSelectConnectType.Size = new System.Drawing.Size(96, 20);
            this.lblTitleSelectConnectType.TabIndex = 1;
            this.lblTitleSelectConnectType.Text = "连接方式：";
            this.lblTitleSelectConnectType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxConnectType
            // 
            this.cbxConnectType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxConnectType.FormattingEnabled = true;
            this.cbxConnectType.Items.AddRange(new object[] {
            "网口",
            "串口"});
            this.cbxConnectType.Location = new System.Drawing.Point(103, 373);
            this.cbxConnectType.Name = "cbxConnectType";
            this.cbxConnectType.Size = new System.Drawing.Size(75, 28);
            this.cbxConnectType.TabIndex = 5;
            this.cbxConnectType.SelectedIndexChanged += new System.EventHandler(this.cbxConnectType_SelectedIndexChanged);
            // 
            // lblTitleConnectPara
            // 
            this.lblTitleConnectPara.Location = new System.Drawing.Point(180, 376);
            this.lblTitleConnectPara.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTitleConnectPara.Name = "lblTitleConnectPara";
            this.lblTitleConnectPara.Size = new System.Drawing.Size(100, 20);
            this.lblTitleConnectPara.TabIndex = 1;
            this.lblTitleConnectPara.Text = "激光器IP：";
            this.lblTitleConnectPara.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbConnectPara
            // 
            this.tbConnectPara.Location = new System.Drawing.Point(283, 374);
            this.tbConnectPara.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tbConnectPara.Name = "tbConnectPara";
            this.tbConnectPara.Size = new System.Drawing.Size(106, 26);
            this.tbConnectPara.TabIndex = 2;
            this.tbConnectPara.Text = "192.168.0.10";
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new System.Drawing.Point(405, 373);
            this.btnConnect.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(81, 29);
            this.btnConnect.TabIndex = 0;
            this.btnConnect.Text = "连接";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // label7
            // 
            this.label7.BackColor = System.Drawing.Color.Gray;
            this.label7.Location = new System.Drawing.Point(95, 177);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(300, 1);
            this.label7.TabIndex = 6;
            // 
            // label8
            // 
            this.label8.BackColor = System.Drawing.Color.Gray;
            this.label8.Location = new System.Drawing.Point(95, 198);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(300, 1);
            this.label8.TabIndex = 6;
            // 
            // label9
            // 
            this.label9.BackColor = System.Drawing.Color.Gray;
            this.label9.Location = new System.Drawing.Point(95, 219);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(300, 1);
            this.label9.TabIndex = 6;
            // 
            // label10
            // 
            this.label10.BackColor = System.Drawing.Color.Gray;
            this.label10.Location = new System.Drawing.Point(95, 240);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(300, 1);
            this.label10.TabIndex = 6;
            // 
            // label11
            // 
            this.label11.BackColor = System.Drawing.Color.Gray;
            this.label11.Location = new System.Drawing.Point(95, 261);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(300, 1);
            this.label11.TabIndex = 7;
            // 
            // label12
            // 
            this.label12.BackColor = System.Drawing.Color.Gray;
            this.label12.Location = new System.Drawing.Point(95, 177);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(1, 126);
            this.label12.TabIndex = 8;
            // 
            // label13
            // 
            this.label13.BackColor = System.Drawing.Color.Gray;
            this.label13.Location = new System.Drawing.Point(194, 177);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(1, 126);
            this.label13.TabIndex = 9;
            // 
            // label14
            // 
            this.label14.BackColor = System.Drawing.Color.Gray;
            this.label14.Location = new System.Drawing.Point(394, 177);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(1, 126);
            this.label14.TabIndex = 10;
            // 
            // pbStep1
            // 
            this.pbStep1.Image = global::CalteNo.Properties.Resources.arrow_right_32px_581807_easyicon_net;
            this.pbStep1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pbStep1.Location = new System.Drawing.Point(11, 328);
            this.pbStep1.Name = "pbStep1";
            this.pbStep1.Size = new System.Drawing.Size(24, 24);
            this.pbStep1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbStep1.TabIndex = 12;
            this.pbStep1.TabStop = false;
            // 
            // btnRegister
            // 
            this.btnRegister.Location = new System.Drawing.Point(385, 504);
            this.btnRegister.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.Size = new System.Drawing.Size(96, 29);
            this.btnRegister.TabIndex = 0;
            this.btnRegister.Text = "验证";
            this.btnRegister.UseVisualStyleBackColor = true;
            this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
            // 
            // lblTitleKey
            // 
            this.lblTitleKey.AutoSize = true;
            this.lblTitleKey.Location = new System.Drawing.Point(23, 508);
            this.lblTitleKey.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTitleKey.Name = "lblTitleKey";
            this.lblTitleKey.Size = new System.Drawing.Size(65, 20);
            this.lblTitleKey.TabIndex = 1;
            this.lblTitleKey.Text = "激活码：";
            // 
            // lblStep2
            // 
            this.lblStep2.AutoSize = true;
            this.lblStep2.Location = new System.Drawing.Point(43, 421);
            this.lblStep2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblStep2.Name = "lblStep2";
            this.lblStep2.Size = new System.Drawing.Size(135, 20);
            this.lblStep2.TabIndex = 1;
            this.lblStep2.Text = "第二步：获取激活码";
            // 
            // tbKey1
            // 
            this.tbKey1.Location = new System.Drawing.Point(95, 505);
            this.tbKey1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tbKey1.Name = "tbKey1";
            this.tbKey1.Size = new System.Drawing.Size(51, 26);
            this.tbKey1.TabIndex = 2;
            // 
            // label19
            // 
            this.label19.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.label19.Location = new System.Drawing.Point(9, 447);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(485, 1);
            this.label19.TabIndex = 4;
            // 
            // pbStep2
            // 
            this.pbStep2.Image = global::CalteNo.Properties.Resources.arrow_right_32px_581807_easyicon_net;
            this.pbStep2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pbStep2.Location = new System.Drawing.Point(11, 419);
            this.pbStep2.Name = "pbStep2";
            this.pbStep2.Size = new System.Drawing.Size(24, 24);
            this.pbStep2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbStep2.TabIndex = 12;
            this.pbStep2.TabStop = false;
            // 
            // lblTitleLockDate
            // 
            this.lblTitleLockDate.Location = new System.Drawing.Point(91, 198);
            this.lblTitleLockDate.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTitleLockDate.Name = "lblTitleLockDate";
            this.lblTitleLockDate.Size = new System.Drawing.Size(108, 20);
            this.lblTitleLockDate.TabIndex = 13;
            this.lblTitleLockDate.Text = "到期时间";
            this.lblTitleLockDate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tbKey2
            // 
            this.tbKey2.Location = new System.Drawing.Point(166, 505);
            this.tbKey2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tbKey2.Name = "tbKey2";
            this.tbKey2.Size = new System.Drawing.Size(51, 26);
            this.tbKey2.TabIndex = 2;
            // 
            // tbKey3
            // 
            this.tbKey3.Location = new System.Drawing.Point(237, 505);
            this.tbKey3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tbKey3.Name = "tbKey3";
            this.tbKey3.Size = new System.Drawing.Size(51, 26);
            this.tbKey3.TabIndex = 2;
            // 
            // tbKey4
            // 
            this.tbKey4.Location = new System.Drawing.Point(308, 505);
            this.tbKey4.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tbKey4.Name = "tbKey4";
            this.tbKey4.Size = new System.Drawing.Size(51, 26);
            this.tbKey4.TabIndex = 2;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(148, 508);
            this.label17.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(15, 20);
            this.label17.TabIndex = 1;
            this.label17.Text = "-";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(219, 508);
            this.label22.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(15, 20);
            this.label22.TabIndex = 14;
            this.label22.Text = "-";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(290, 508);
            this.label23.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(15, 20);
            this.label23.TabIndex = 15;
            this.label23.Text = "-";
            this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // rbtManual
            // 
            this.rbtManual.AutoSize = true;
            this.rbtManual.Checked = true;
            this.rbtManual.Location = new System.Drawing.Point(46, 464);
            this.rbtManual.Name = "rbtManual";
            this.rbtManual.Size = new System.Drawing.Size(125, 24);
            this.rbtManual.TabIndex = 16;
            this.rbtManual.TabStop = true;
            this.rbtManual.Text = "手动输入激活码";
            this.rbtManual.UseVisualStyleBackColor = true;
            // 
            // lblTitleLaserSN
            // 
            this.lblTitleLaserSN.Location = new System.Drawing.Point(99, 177);
            this.lblTitleLaserSN.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTitleLaserSN.Name = "lblTitleLaserSN";
            this.lblTitleLaserSN.Size = new System.Drawing.Size(92, 20);
            this.lblTitleLaserSN.TabIndex = 13;
            this.lblTitleLaserSN.Text = "序列号";
            this.lblTitleLaserSN.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblLaserSN
            // 
            this.lblLaserSN.Location = new System.Drawing.Point(198, 177);
            this.lblLaserSN.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLaserSN.Name = "lblLaserSN";
            this.lblLaserSN.Size = new System.Drawing.Size(192, 20);
            this.lblLaserSN.TabIndex = 18;
            this.lblLaserSN.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblLockDate
            // 
            this.lblLockDate.Location = new System.Drawing.Point(198, 198);
            this.lblLockDate.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLockDate.Name = "lblLockDate";
            this.lblLockDate.Size = new System.Drawing.Size(192, 20);
            this.lblLockDate.TabIndex = 20;
            this.lblLockDate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // rbtOnline
            // 
            this.rbtOnline.AutoSize = true;
            this.rbtOnline.Location = new System.Drawing.Point(208, 464);
            this.rbtOnline.Name = "rbtOnline";
            this.rbtOnline.Size = new System.Drawing.Size(125, 24);
            this.rbtOnline.TabIndex = 16;
            this.rbtOnline.Text = "联机获取激活码";
            this.rbtOnline.UseVisualStyleBackColor = true;
            this.rbtOnline.CheckedChanged += new System.EventHandler(this.rbtOnline_CheckedChanged);
            // 
            // lblReCapture
            // 
            this.lblReCapture.AutoSize = true;
            this.lblReCapture.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblReCapture.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblReCapture.ForeColor = System.Drawing.Color.DeepSkyBlue;
            this.lblReCapture.Location = new System.Drawing.Point(368, 466);
            this.lblReCapture.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblReCapture.Name = "lblReCapture";
            this.lblReCapture.Size = new System.Drawing.Size(65, 20);
            this.lblReCapture.TabIndex = 21;
            this.lblReCapture.Text = "重新获取";
            this.lblReCapture.Visible = false;
            this.lblReCapture.Click += new System.EventHandler(this.lblReCapture_Click);
            // 
            // cbxConnectPara
            // 
            this.cbxConnectPara.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxConnectPara.FormattingEnabled = true;
            this.cbxConnectPara.Location = new System.Drawing.Point(285, 373);
            this.cbxConnectPara.Name = "cbxConnectPara";
            this.cbxConnectPara.Size = new System.Drawing.Size(106, 28);
            this.cbxConnectPara.TabIndex = 22;
            this.cbxConnectPara.Visible = false;
            // 
            // lblConnectPort
            // 
            this.lblConnectPort.Location = new System.Drawing.Point(198, 261);
            this.lblConnectPort.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblConnectPort.Name = "lblConnectPort";
            this.lblConnectPort.Size = new System.Drawing.Size(192, 20);
            this.lblConnectPort.TabIndex = 20;
            this.lblConnectPort.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblConnectType
            // 
            this.lblConnectType.Location = new System.Drawing.Point(198, 240);
            this.lblConnectType.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblConnectType.Name = "lblConnectType";
            this.lblConnectType.Size = new System.Drawing.Size(192, 20);
            this.lblConnectType.TabIndex = 18;
            this.lblConnectType.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblTitleConnectPort
            // 
            this.lblTitleConnectPort.Location = new System.Drawing.Point(99, 261);
            this.lblTitleConnectPort.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTitleConnectPort.Name = "lblTitleConnectPort";
            this.lblTitleConnectPort.Size = new System.Drawing.Size(92, 20);
            this.lblTitleConnectPort.TabIndex = 13;
            this.lblTitleConnectPort.Text = "端口";
            this.lblTitleConnectPort.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblTitleConnectType
            // 
            this.lblTitleConnectType.Location = new System.Drawing.Point(90, 240);
            this.lblTitleConnectType.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTitleConnectType.Name = "lblTitleConnectType";
            this.lblTitleConnectType.Size = new System.Drawing.Size(109, 20);
            this.lblTitleConnectType.TabIndex = 13;
            this.lblTitleConnectType.Text = "连接方式";
            this.lblTitleConnectType.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblStep3
            // 
            this.lblStep3.AutoSize = true;
            this.lblStep3.Location = new System.Drawing.Point(43, 550);
            this.lblStep3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblStep3.Name = "lblStep3";
            this.lblStep3.Size = new System.Drawing.Size(121, 20);
            this.lblStep3.TabIndex = 1;
            this.lblStep3.Text = "第三步：激活结果";
            // 
            // label24
            // 
            this.label24.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.label24.Location = new System.Drawing.Point(9, 576);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(485, 1);
            this.label24.TabIndex = 4;
            // 
            // pbStep3
            // 
            this.pbStep3.Image = global::CalteNo.Properties.Resources.arrow_right_32px_581807_easyicon_net;
            this.pbStep3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pbStep3.Location = new System.Drawing.Point(11, 548);
            this.pbStep3.Name = "pbStep3";
            this.pbStep3.Size = new System.Drawing.Size(24, 24);
            this.pbStep3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbStep3.TabIndex = 12;
            this.pbStep3.TabStop = false;
            // 
            // lblTitleLaserInfo
            // 
            this.lblTitleLaserInfo.AutoSize = true;
            this.lblTitleLaserInfo.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblTitleLaserInfo.Location = new System.Drawing.Point(199, 151);
            this.lblTitleLaserInfo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTitleLaserInfo.Name = "lblTitleLaserInfo";
            this.lblTitleLaserInfo.Size = new System.Drawing.Size(90, 21);
            this.lblTitleLaserInfo.TabIndex = 1;
            this.lblTitleLaserInfo.Text = "激光器信息";
            // 
            // lblConnectState
            // 
            this.lblConnectState.Location = new System.Drawing.Point(198, 282);
            this.lblConnectState.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblConnectState.Name = "lblConnectState";
            this.lblConnectState.Size = new System.Drawing.Size(192, 20);
            this.lblConnectState.TabIndex = 20;
            this.lblConnectState.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblTitleConnectState
            // 
            this.lblTitleConnectState.Location = new System.Drawing.Point(90, 282);
            this.lblTitleConnectState.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTitleConnectState.Name = "lblTitleConnectState";
            this.lblTitleConnectState.Size = new System.Drawing.Size(109, 20);
            this.lblTitleConnectState.TabIndex = 13;
            this.lblTitleConnectState.Text = "连接状态";
            this.lblTitleConnectState.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label30
            // 
            this.label30.BackColor = System.Drawing.Color.Gray;
            this.label30.Location = new System.Drawing.Point(95, 282);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(300, 1);
            this.label30.TabIndex = 7;
            // 
            // lblRegisterResult
            // 
            this.lblRegisterResult.AutoSize = true;
            this.lblRegisterResult.Location = new System.Drawing.Point(30, 592);
            this.lblRegisterResult.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblRegisterResult.Name = "lblRegisterResult";
            this.lblRegisterResult.Size = new System.Drawing.Size(65, 20);
            this.lblRegisterResult.TabIndex = 1;
            this.lblRegisterResult.Text = "              ";
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Gray;
            this.label1.Location = new System.Drawing.Point(95, 303);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(300, 1);
            this.label1.TabIndex = 23;
            // 
            // lblTitleLaserDate
            // 
            this.lblTitleLaserDate.Location = new System.Drawing.Point(91, 219);
            this.lblTitleLaserDate.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTitleLaserDate.Name = "lblTitleLaserDate";
            this.lblTitleLaserDate.Size = new System.Drawing.Size(108, 20);
            this.lblTitleLaserDate.TabIndex = 24;
            this.lblTitleLaserDate.Text = "机器时间";
            this.lblTitleLaserDate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblLaserDate
            // 
            this.lblLaserDate.Location = new System.Drawing.Point(198, 219);
            this.lblLaserDate.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLaserDate.Name = "lblLaserDate";
            this.lblLaserDate.Size = new System.Drawing.Size(192, 20);
            this.lblLaserDate.TabIndex = 25;
            this.lblLaserDate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbCode
            // 
            this.pbCode.Location = new System.Drawing.Point(401, 191);
            this.pbCode.Name = "pbCode";
            this.pbCode.Size = new System.Drawing.Size(100, 100);
            this.pbCode.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbCode.TabIndex = 26;
            this.pbCode.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.rbtChinese);
            this.panel1.Controls.Add(this.rbtEnglish);
            this.panel1.Location = new System.Drawing.Point(5, 177);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(85, 127);
            this.panel1.TabIndex = 27;
            // 
            // rbtChinese
            // 
            this.rbtChinese.AutoSize = true;
            this.rbtChinese.Checked = true;
            this.rbtChinese.Location = new System.Drawing.Point(3, 7);
            this.rbtChinese.Name = "rbtChinese";
            this.rbtChinese.Size = new System.Drawing.Size(83, 24);
            this.rbtChinese.TabIndex = 16;
            this.rbtChinese.TabStop = true;
            this.rbtChinese.Text = "简体中文";
            this.rbtChinese.UseVisualStyleBackColor = true;
            this.rbtChinese.CheckedChanged += new System.EventHandler(this.rbtChinese_CheckedChanged);
            // 
            // rbtEnglish
            // 
            this.rbtEnglish.AutoSize = true;
            this.rbtEnglish.Location = new System.Drawing.Point(3, 30);
            this.rbtEnglish.Name = "rbtEnglish";
            this.rbtEnglish.Size = new System.Drawing.Size(76, 24);
            this.rbtEnglish.TabIndex = 16;
            this.rbtEnglish.Text = "English";
            this.rbtEnglish.UseVisualStyleBackColor = true;
            this.rbtEnglish.CheckedChanged += new System.EventHandler(this.rbtEnglish_CheckedChanged);
            // 
            // lblTitleLanguage
            // 
            this.lblTitleLanguage.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblTitleLanguage.Location = new System.Drawing.Point(5, 151);
            this.lblTitleLanguage.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTitleLanguage.Name = "lblTitleLanguage";
            this.lblTitleLanguage.Size = new System.Drawing.Size(90, 21);
            this.lblTitleLanguage.TabIndex = 1;
            this.lblTitleLanguage.Text = "语言";
            this.lblTitleLanguage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(506, 625);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pbCode);
            this.Controls.Add(this.cbxConnectPara);
            this.Controls.Add(this.lblReCapture);
            this.Controls.Add(this.rbtOnline);
            this.Controls.Add(this.rbtManual);
            this.Controls.Add(this.label23);
            this.Controls.Add(this.label22);
            this.Controls.Add(this.pbStep3);
            this.Controls.Add(this.pbStep2);
            this.Controls.Add(this.pbStep1);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label30);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label24);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label19);
            this.Controls.Add(this.cbxConnectType);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbKey4);
            this.Controls.Add(this.tbKey3);
            this.Controls.Add(this.tbKey2);
            this.Controls.Add(this.tbKey1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lblTitleLanguage);
            this.Controls.Add(this.lblTitleLaserInfo);
            this.Controls.Add(this.lblRegisterResult);
            this.Controls.Add(this.lblStep3);
            this.Controls.Add(this.tbConnectPara);
            this.Controls.Add(this.lblStep2);
            this.Controls.Add(this.lblStep1);
            this.Controls.Add(this.lblTitleKey);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.lblTitleConnectPara);
            this.Controls.Add(this.lblTitleSelectConnectType);
            this.Controls.Add(this.btnRegister);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.lblTitleConnectType);
            this.Controls.Add(this.lblTitleLaserSN);
            this.Controls.Add(this.lblTitleConnectState);
            this.Controls.Add(this.lblTitleConnectPort);
            this.Controls.Add(this.lblConnectType);
            this.Controls.Add(this.lblTitleLockDate);
            this.Controls.Add(this.lblConnectState);
            this.Controls.Add(this.lblConnectPort);
            this.Controls.Add(this.lblLaserSN);
            this.Controls.Add(this.lblLockDate);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblTitleLaserDate);
            this.Controls.Add(this.lblLaserDate);
            this.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(522, 664);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(522, 664);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Raycus激光器激活工具V1.1";
            this.Load += new System.EventHandler(this.MainForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbStep1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbStep2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbStep3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCode)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
}
        /// <summary>
        /// Encodes QRString as UTF-8 into a QR image with the given mode, scale, version and
        /// error-correction level, and saves it as JPEG at filePath. When hasLogo is set, it draws
        /// the logo in the centre and saves to the same path again. Unknown mode names fall back to
        /// Byte and unknown levels to H. Any exception returns false, possibly after the JPEG has
        /// already been written.
        /// </summary>
        public bool CreateQRCode(string QRString, string QRCodeEncodeMode, Int16 QRCodeScale, int QRCodeVersion, string QRCodeErrorCorrect, string filePath, bool hasLogo, string logoFilePath)
        {
            bool isSuccesed = true;
            ThoughtWorks.QRCode.Codec.QRCodeEncoder encoder = new ThoughtWorks.QRCode.Codec.QRCodeEncoder();
            switch (QRCodeEncodeMode)
            {
                case "Byte":
                    {
                        encoder.QRCodeEncodeMode = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ENCODE_MODE.BYTE;
                    }
                    break;
                case "AlphaNumeric":
                    {
                        encoder.QRCodeEncodeMode = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ENCODE_MODE.ALPHA_NUMERIC;
                    }
                    break;
                case "Numeric":
                    {
                        encoder.QRCodeEncodeMode = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ENCODE_MODE.NUMERIC;
                    }
                    break;
                default:
                    {
                        encoder.QRCodeEncodeMode = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ENCODE_MODE.BYTE;
                    }
                    break;
            }
            encoder.QRCodeScale = QRCodeScale;
            encoder.QRCodeVersion = QRCodeVersion;
            switch (QRCodeErrorCorrect)
            {
                case "L":
                    {
                        encoder.QRCodeErrorCorrect = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ERROR_CORRECTION.L;
                    }
                    break;
                case "M":
                    {
                        encoder.QRCodeErrorCorrect = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ERROR_CORRECTION.M;
                    }
                    break;
                case "Q":
                    {
                        encoder.QRCodeErrorCorrect = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ERROR_CORRECTION.Q;
                    }
                    break;
                case "H":
                    {
                        encoder.QRCodeErrorCorrect = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ERROR_CORRECTION.H;
                    }
                    break;
                default:
                    {
                        encoder.QRCodeErrorCorrect = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ERROR_CORRECTION.H;
                    }
                    break;
            }
            try
            {
                Image img = encoder.Encode(QRString, Encoding.UTF8);
                using (System.IO.FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                {
                    img.Save(fs, ImageFormat.Jpeg);
                }

                if (hasLogo)
                {
                    Image LogoImage = Image.FromFile(logoFilePath);
                    Graphics g = Graphics.FromImage(img);
                    // Centring example: a 200-pixel image and a 40-pixel logo give an offset of
                    // 100 - 20 = 80 along that axis.
                    int LogoW = img.Width / 2 - LogoImage.Width / 2;
                    int LogoH = img.Height / 2 - LogoImage.Height / 2;
                    g.DrawImage(LogoImage, new Rectangle(LogoW, LogoH, LogoImage.Width, LogoImage.Height), 0, 0, LogoImage.Width, LogoImage.Height, GraphicsUnit.Pixel);
                    g.Dispose();
                    // This second save overwrites the earlier file with the image that now carries
                    // the logo.
                    img.Save(filePath);
                    LogoImage.Dispose();
                }
                img.Dispose();
            }
            catch (Exception)
            {
                isSuccesed = false;
            }
            return isSuccesed;
        }
        /// <summary>
        /// Same encoder setup, but the image is shown in pbCode instead of being written to disk. A
        /// false result means encoding failed and pbCode keeps its earlier image, which
        /// btnConnect_Click has just set to null.
        /// </summary>
        public bool CreateQRCode(string QRString, string QRCodeEncodeMode, Int16 QRCodeScale, int QRCodeVersion, string QRCodeErrorCorrect)
        {
            bool isSuccesed = true;
            ThoughtWorks.QRCode.Codec.QRCodeEncoder encoder = new ThoughtWorks.QRCode.Codec.QRCodeEncoder();
            switch (QRCodeEncodeMode)
            {
                case "Byte":
                    {
                        encoder.QRCodeEncodeMode = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ENCODE_MODE.BYTE;
                    }
                    break;
                case "AlphaNumeric":
                    {
                        encoder.QRCodeEncodeMode = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ENCODE_MODE.ALPHA_NUMERIC;
                    }
                    break;
                case "Numeric":
                    {
                        encoder.QRCodeEncodeMode = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ENCODE_MODE.NUMERIC;
                    }
                    break;
                default:
                    {
                        encoder.QRCodeEncodeMode = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ENCODE_MODE.BYTE;
                    }
                    break;
            }
            encoder.QRCodeScale = QRCodeScale;
            encoder.QRCodeVersion = QRCodeVersion;
            switch (QRCodeErrorCorrect)
            {
                case "L":
                    {
                        encoder.QRCodeErrorCorrect = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ERROR_CORRECTION.L;
                    }
                    break;
                case "M":
                    {
                        encoder.QRCodeErrorCorrect = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ERROR_CORRECTION.M;
                    }
                    break;
                case "Q":
                    {
                        encoder.QRCodeErrorCorrect = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ERROR_CORRECTION.Q;
                    }
                    break;
                case "H":
                    {
                        encoder.QRCodeErrorCorrect = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ERROR_CORRECTION.H;
                    }
                    break;
                default:
                    {
                        encoder.QRCodeErrorCorrect = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ERROR_CORRECTION.H;
                    }
                    break;
            }
            try
            {
                Image img = encoder.Encode(QRString, Encoding.UTF8);
                pbCode.Image = img;
            }
            catch (Exception)
            {
                isSuccesed = false;
            }
            return isSuccesed;
        }

    }
}
