using System;
using System.Security.Cryptography;
using System.Text;

namespace CalteNo
{
    public class EncryptUtils
    {
        // DES in CBC with PKCS7 (the provider's defaults), the 8-byte key also as IV; cipher text as Base64
        public static string myDesEncrypt(byte[] data, byte[] key)
        {
            ICryptoTransform encryptor = new DESCryptoServiceProvider().CreateEncryptor(key, key);
            return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
        }

        public static string myDesDecrypt(string text, byte[] key)
        {
            byte[] data = Convert.FromBase64String(text);
            ICryptoTransform decryptor = new DESCryptoServiceProvider().CreateDecryptor(key, key);
            return Encoding.Default.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
        }
    }
}
