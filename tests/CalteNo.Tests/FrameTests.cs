/*
 * Unit tests for MainForm's framing that need no device. GetSendComm builds the hex-text frame and
 * GetCRC checks spans. ReadData parses replies built with GetSendComm, drops bad ones and joins a
 * frame split across two reads.
 */
using System.Text;
using Xunit;

namespace CalteNo.Tests
{
    public class FrameTests
    {
        [Fact]
        public void GetSendCommBuildsFrame()
        {
            byte[] key = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };
            // Read as text, the frame is FEFEFE, 68, address FFFF, command 44, 0000, length 08,
            // the eight data bytes, CRC F467, 55 and a carriage return.
            Assert.Equal("FEFEFE68FFFF440000080102030405060708F46755\r", MainForm.GetSendComm(0xFFFF, 0x44, key, 8));
        }

        [Fact]
        public void GetCRCOfEmptyOrOutOfRangeSpanIsZero()
        {
            byte[] data = Encoding.ASCII.GetBytes("123456789");
            Assert.Equal(0x4B37, MainForm.GetCRC(data, 0, 9));
            Assert.Equal(0, MainForm.GetCRC(data, 0, 0));
            // An empty span, a span starting at the end and a span running past the end all give 0
            // rather than throwing.
            Assert.Equal(0, MainForm.GetCRC(data, 9, 1));
            Assert.Equal(0, MainForm.GetCRC(data, 5, 5));
        }

        static byte[] Reply(ushort address, int cmd, params byte[] data)
        {
            return Encoding.ASCII.GetBytes(MainForm.GetSendComm(address, (byte)cmd, data, data.Length));
        }

        [Fact]
        public void ReadDataTakesReplies()
        {
            MainForm form = new MainForm();
            // The year comes as an offset, so 26 becomes 2026, just as 27 becomes 2027 in the lock
            // date below.
            form.ReadData(Reply(0xFFFF, 0xB8, 26, 12, 14, 9, 30, 5));
            form.ReadData(Reply(0xFFFF, 0xC3, 27, 6, 30, 0));
            // The serial number bytes are big-endian: 0x0134A222 is 20226594.
            form.ReadData(Reply(0xFFFF, 0xC5, 0x01, 0x34, 0xA2, 0x22));
            form.ReadData(Reply(0xFFFF, 0xC4, 0xAA, 0));
            Assert.True(form.bReadMachineDate);
            Assert.Equal(new[] { 2026, 12, 14, 9, 30, 5 }, new[] { form.iYear, form.iMonth, form.iDay, form.iHour, form.iMinute, form.iSecond });
            Assert.True(form.bReadLaserLockDate);
            Assert.Equal(new[] { 2027, 6, 30 }, new[] { form.iLaserLockYear, form.iLaserLockMonth, form.iLaserLockDay });
            Assert.True(form.bReadLaserSN);
            Assert.Equal("20226594", form.sLaserSN);
            Assert.True(form.bSetLaserEncryption);
        }

        [Fact]
        public void ReadDataIgnoresWrongCRCAndOtherAddress()
        {
            MainForm form = new MainForm();
            byte[] wrongCRC = Reply(0xFFFF, 0xC5, 0x01, 0x34, 0xA2, 0x22);
            // Length - 5 falls on a digit of the four-character CRC that comes before 55 and the
            // carriage return, so the frame no longer checks.
            wrongCRC[wrongCRC.Length - 5] ^= 1;
            form.ReadData(wrongCRC);
            form.ReadData(Reply(0x0001, 0xC5, 0x01, 0x34, 0xA2, 0x22));
            Assert.False(form.bReadLaserSN);
            Assert.Null(form.sLaserSN);
        }

        [Fact]
        public void ReadDataJoinsSplitFrame()
        {
            MainForm form = new MainForm();
            string frame = MainForm.GetSendComm(0xFFFF, 0xC5, new byte[] { 0x01, 0x34, 0xA2, 0x22 }, 4);
            // The first 15 characters end before the data, so nothing is taken until the rest
            // arrives.
            form.ReadData(Encoding.ASCII.GetBytes(frame.Substring(0, 15)));
            Assert.False(form.bReadLaserSN);
            form.ReadData(Encoding.ASCII.GetBytes(frame.Substring(15)));
            Assert.Equal("20226594", form.sLaserSN);
        }
    }
}
