// Stand-in for the ThoughtWorks.QRCode library, which no registry serves.
// Only the members that MainForm.CreateQRCode calls; the encoding itself is handed on to the QRCoder package.
using System.Drawing;
using System.Text;
using QRCoder;

namespace ThoughtWorks.QRCode.Codec
{
    public class QRCodeEncoder
    {
        public enum ENCODE_MODE
        {
            ALPHA_NUMERIC,
            NUMERIC,
            BYTE
        }

        public enum ERROR_CORRECTION
        {
            L,
            M,
            Q,
            H
        }

        public ENCODE_MODE QRCodeEncodeMode { get; set; }

        public ERROR_CORRECTION QRCodeErrorCorrect { get; set; }

        // 0: the smallest version that fits the content
        public int QRCodeVersion { get; set; }

        // pixels per module
        public int QRCodeScale { get; set; }

        public Bitmap Encode(string content, Encoding encoding)
        {
            QRCodeGenerator.ECCLevel eccLevel = QRCodeGenerator.ECCLevel.H;
            switch (QRCodeErrorCorrect)
            {
                case ERROR_CORRECTION.L:
                    eccLevel = QRCodeGenerator.ECCLevel.L;
                    break;
                case ERROR_CORRECTION.M:
                    eccLevel = QRCodeGenerator.ECCLevel.M;
                    break;
                case ERROR_CORRECTION.Q:
                    eccLevel = QRCodeGenerator.ECCLevel.Q;
                    break;
            }
            // The encode mode here only decides whether UTF-8 is forced, and QRCoder chooses
            // numeric, alphanumeric or byte mode from the content. ThoughtWorks.QRCode instead
            // encodes in the mode that was set.
            bool forceUtf8 = QRCodeEncodeMode == ENCODE_MODE.BYTE && encoding is UTF8Encoding;
            int version = QRCodeVersion == 0 ? -1 : QRCodeVersion;
            using (QRCodeGenerator generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(content, eccLevel, forceUtf8, false, QRCodeGenerator.EciMode.Default, version))
            using (QRCoder.QRCode code = new QRCoder.QRCode(data))
            {
                return code.GetGraphic(QRCodeScale);
            }
        }
    }
}
