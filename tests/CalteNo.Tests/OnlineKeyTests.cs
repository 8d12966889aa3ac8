using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace CalteNo.Tests
{
    // Against the laser and activation server stand-ins that stubs/run starts
    public class OnlineKeyTests
    {
        static string RequestAgain(MainForm form)
        {
            FormHelper.Field<RadioButton>(form, "rbtOnline").Checked = true;
            // Online mode must show the re-request link.
            Assert.True(FormHelper.Field<Label>(form, "lblReCapture").Visible);
            MethodInfo click = typeof(MainForm).GetMethod("lblReCapture_Click", BindingFlags.NonPublic | BindingFlags.Instance);
            return FormHelper.MessageOf(() => click.Invoke(form, new object[] { null, EventArgs.Empty }));
        }

        [Fact]
        public void RequestKeyOnline_IsRefused()
        {
            MainForm form = LaserTests.ConnectByNetwork();
            FormHelper.Field<TextBox>(form, "tbKey1").Text = "1234";
            // A refusal leaves the key boxes as they were: typed text stays and empty boxes stay
            // empty.
            Assert.Equal(form.GetMsg("String13"), RequestAgain(form));
            Assert.Equal("1234", FormHelper.Field<TextBox>(form, "tbKey1").Text);
            Assert.Equal("", FormHelper.Field<TextBox>(form, "tbKey2").Text);
            string code = Convert.ToInt32(Environment.GetEnvironmentVariable("LASER_SN")).ToString("X8");
            Assert.Contains("inquire " + code, File.ReadAllText(Environment.GetEnvironmentVariable("SERVER_LOG")));
            form.Close();
        }

        [Fact]
        public void RequestKeyOnline_WithoutServer()
        {
            FieldInfo url = typeof(MainForm).GetField("url", BindingFlags.NonPublic | BindingFlags.Static);
            object serverUrl = url.GetValue(null);
            // The server address is a static field, so it is restored in finally, or later tests
            // would still point at the closed port 1.
            url.SetValue(null, "ws://127.0.0.1:1");
            MainForm form = LaserTests.ConnectByNetwork();
            try
            {
                Assert.Equal(form.GetMsg("String15"), RequestAgain(form));
            }
            finally
            {
                url.SetValue(null, serverUrl);
                form.Close();
            }
        }
    }
}
