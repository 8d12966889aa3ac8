using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CalteNo.Tests
{
    // Against the laser stand-in that stubs/run starts
    public class LaserTests
    {
        static void AssertLaserShown(MainForm form, string connectType, string connectPort)
        {
            // A connection must show the state text, type, port, serial number, lock date and a QR
            // code. The laser date is only checked to be within a minute of the local clock.
            Assert.True(form.bConnectState);
            Assert.Equal(form.GetMsg("String5"), FormHelper.Field<Label>(form, "lblConnectState").Text);
            Assert.Equal(connectType, FormHelper.Field<Label>(form, "lblConnectType").Text);
            Assert.Equal(connectPort, FormHelper.Field<Label>(form, "lblConnectPort").Text);
            Assert.Equal(Environment.GetEnvironmentVariable("LASER_SN"), FormHelper.Field<Label>(form, "lblLaserSN").Text);
            Assert.Equal(Environment.GetEnvironmentVariable("LASER_LOCK_DATE"), FormHelper.Field<Label>(form, "lblLockDate").Text);
            DateTime machineDate = DateTime.ParseExact(FormHelper.Field<Label>(form, "lblLaserDate").Text, "yyyy-MM-dd  HH:mm:ss", CultureInfo.InvariantCulture);
            Assert.True(Math.Abs((DateTime.Now - machineDate).TotalMinutes) < 1);
            Assert.NotNull(FormHelper.Field<PictureBox>(form, "pbCode").Image);
        }

        public static MainForm ConnectByNetwork()
        {
            MainForm form = FormHelper.Open();
            FormHelper.Field<TextBox>(form, "tbConnectPara").Text = "127.0.0.1";
            FormHelper.Field<Button>(form, "btnConnect").PerformClick();
            return form;
        }

        [Fact]
        public void ConnectByNetwork_TcpThenUdpFallback()
        {
            MainForm form = ConnectByNetwork();
            // A network connection first tries TCP on port 8099.
            AssertLaserShown(form, "TCP", "8099");
            // Clicking again while connected by network must leave the shown connection unchanged.
            FormHelper.Field<Button>(form, "btnConnect").PerformClick();
            AssertLaserShown(form, "TCP", "8099");
            form.Close();

            form = FormHelper.Open();
            // Port 1 makes TCP fail, so the form falls back to UDP on 8098.
            form.iTcpPort = 1;
            FormHelper.Field<TextBox>(form, "tbConnectPara").Text = "127.0.0.1";
            FormHelper.Field<Button>(form, "btnConnect").PerformClick();
            AssertLaserShown(form, "UDP", "8098");
            form.Close();

            form = FormHelper.Open();
            // 256 is not a valid octet, so the address is refused with String4 and nothing
            // connects.
            FormHelper.Field<TextBox>(form, "tbConnectPara").Text = "127.0.0.256";
            Assert.Equal(form.GetMsg("String4"), FormHelper.MessageOf(FormHelper.Field<Button>(form, "btnConnect").PerformClick));
            Assert.False(form.bConnectState);
            form.Close();
        }

        [Fact]
        public void ConnectBySerialPort_ThenDisconnect()
        {
            MainForm form = FormHelper.Open();
            string port = Environment.GetEnvironmentVariable("LASER_PORT");
            Button btnConnect = FormHelper.Field<Button>(form, "btnConnect");
            FormHelper.Field<ComboBox>(form, "cbxConnectType").SelectedIndex = 1;
            ComboBox cbxConnectPara = FormHelper.Field<ComboBox>(form, "cbxConnectPara");
            Assert.Contains(port, cbxConnectPara.Items.Cast<string>());
            cbxConnectPara.SelectedItem = port;
            btnConnect.PerformClick();
            // The type text is still Chinese here because the language has not been switched yet.
            AssertLaserShown(form, "串口", port);
            Assert.Equal("断开", btnConnect.Text);

            // Switching to English before disconnecting checks that the button text after the
            // disconnect follows the current language.
            FormHelper.Field<RadioButton>(form, "rbtEnglish").Checked = true;
            btnConnect.PerformClick();
            // A disconnect must close the port, clear the state label and remove the QR code.
            Assert.False(form.sp.IsOpen);
            Assert.False(form.bConnectState);
            Assert.Equal("", FormHelper.Field<Label>(form, "lblConnectState").Text);
            Assert.Null(FormHelper.Field<PictureBox>(form, "pbCode").Image);
            Assert.Equal("Connect", btnConnect.Text);
            form.Close();
        }

        static void SetKey(MainForm form, string key)
        {
            FormHelper.Field<TextBox>(form, "tbKey1").Text = key.Substring(0, 4);
            FormHelper.Field<TextBox>(form, "tbKey2").Text = key.Substring(4, 4);
            FormHelper.Field<TextBox>(form, "tbKey3").Text = key.Substring(8, 4);
            FormHelper.Field<TextBox>(form, "tbKey4").Text = key.Substring(12);
        }

        [Fact]
        public void RegisterKey_IsRefused()
        {
            MainForm form = FormHelper.Open();
            Button btnRegister = FormHelper.Field<Button>(form, "btnRegister");
            // Without a connection, even a well-formed key is refused with String8.
            SetKey(form, "0123456789ABCDEF");
            Assert.Equal(form.GetMsg("String8"), FormHelper.MessageOf(btnRegister.PerformClick));
            form.Close();

            form = ConnectByNetwork();
            btnRegister = FormHelper.Field<Button>(form, "btnRegister");
            // A 15-character key gives String9, and a non-hex digit gives String10.
            SetKey(form, "0123456789ABCDE");
            Assert.Equal(form.GetMsg("String9"), FormHelper.MessageOf(btnRegister.PerformClick));
            SetKey(form, "0123456789ABCDEG");
            Assert.Equal(form.GetMsg("String10"), FormHelper.MessageOf(btnRegister.PerformClick));
            SetKey(form, "0123456789ABCDEF");
            // A valid key goes to the laser as command 0x44, with its 16 hex digits as eight data
            // bytes, and the outcome shown is String12.
            Assert.Equal(form.GetMsg("String12"), FormHelper.MessageOf(btnRegister.PerformClick));
            Assert.Contains("FEFEFE68FFFF440000080123456789ABCDEF", File.ReadAllText(Environment.GetEnvironmentVariable("LASER_LOG")));
            form.Close();
        }
    }
}
