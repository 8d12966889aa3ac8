/*
 * UI tests on MainForm without a device. They cover the state after Load, switching the language
 * back and forth, and drawing QR codes into the picture box and into a file, with and without a
 * logo.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace CalteNo.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void OpenMainWindow()
        {
            MainForm form = FormHelper.Open();
            // The window starts on a network connection, so the parameter label asks for the
            // laser's IP.
            Assert.Equal(0, FormHelper.Field<ComboBox>(form, "cbxConnectType").SelectedIndex);
            Assert.Equal("激光器IP：", FormHelper.Field<Label>(form, "lblTitleConnectPara").Text);
            Assert.NotNull(FormHelper.Field<PictureBox>(form, "pictureBox1").Image);
            Assert.NotNull(FormHelper.Field<PictureBox>(form, "pbStep1").Image);
            Assert.NotNull(form.Icon);
            form.Close();
        }

        [Fact]
        public void SwitchLanguage()
        {
            MainForm form = FormHelper.Open();
            string chineseTitle = form.Text;
            // The state label is set by hand to the Chinese connected text, so the switch is seen
            // translating a state label and not only fixed titles.
            FormHelper.Field<Label>(form, "lblConnectState").Text = form.GetMsg("String5");

            FormHelper.Field<RadioButton>(form, "rbtEnglish").Checked = true;
            Assert.Equal("Laser SN", FormHelper.Field<Label>(form, "lblTitleLaserSN").Text);
            Assert.Equal("Connect", FormHelper.Field<Button>(form, "btnConnect").Text);
            Assert.Equal("Network", FormHelper.Field<ComboBox>(form, "cbxConnectType").Items[0]);
            Assert.Equal("Connected", FormHelper.Field<Label>(form, "lblConnectState").Text);
            // Switching back must give exactly the Chinese title again.
            Assert.NotEqual(chineseTitle, form.Text);

            FormHelper.Field<RadioButton>(form, "rbtChinese").Checked = true;
            Assert.Equal("序列号", FormHelper.Field<Label>(form, "lblTitleLaserSN").Text);
            Assert.Equal("连接", FormHelper.Field<Button>(form, "btnConnect").Text);
            Assert.Equal("网口", FormHelper.Field<ComboBox>(form, "cbxConnectType").Items[0]);
            Assert.Equal("已连接", FormHelper.Field<Label>(form, "lblConnectState").Text);
            Assert.Equal(chineseTitle, form.Text);
            form.Close();
        }

        [Fact]
        public void CreateQRCode()
        {
            MainForm form = FormHelper.Open();
            // The arguments are content, encode mode, scale, version (0 picks the smallest that
            // fits) and error correction, and this short form shows the code in pbCode.
            Assert.True(form.CreateQRCode("20231234", "Byte", 5, 0, "H"));
            Assert.NotNull(FormHelper.Field<PictureBox>(form, "pbCode").Image);
            // Null content makes it return false instead of throwing.
            Assert.False(form.CreateQRCode(null, "Byte", 5, 0, "H"));

            string filePath = Path.GetTempFileName();
            string logoFilePath = Path.GetTempFileName();
            new Bitmap(8, 8).Save(logoFilePath);
            // The longer form also saves the image to the path as JPEG, and false with null means
            // no logo.
            Assert.True(form.CreateQRCode("20231234", "Byte", 5, 0, "H", filePath, false, null));
            using (Image img = Image.FromFile(filePath))
            {
                Assert.True(img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Jpeg));
            }
            Assert.True(form.CreateQRCode("20231234", "Byte", 5, 0, "H", filePath, true, logoFilePath));
            using (Image img = Image.FromFile(filePath))
            {
                // With the 8 by 8 logo placed on it, the saved image must still be the full code,
                // so it is wider than the logo.
                Assert.True(img.Width > 8);
            }
            form.Close();
        }
    }
}
