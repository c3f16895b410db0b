/*
 * DES encryption of text with a key given as an ASCII string, reached through the static Instance.
 * EncryptString encodes the input as UTF-8 and returns the cipher bytes as dash-separated hex
 * pairs. DecryptString reverses both steps, and GenerateKey produces a key string in the form both
 * methods expect.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace SYLERO.CarManager.ServiceHost.Common.Helpers
{
    /// <summary>
    /// Md5帮助类
    /// </summary>
    public class Md5Helper
    {
        /// <summary>
        /// Instance
        /// </summary>
        public static Md5Helper Instance { get; set; }

        static Md5Helper()
        {
            Instance = new Md5Helper();
        }

        #region 加密解密方法

        /// <summary>   
        /// DES加密字符串   
        /// </summary>   
        /// <param name="sInputString">待加密的字符串</param>   
        /// <param name="sKey">加密密钥,要求为8位</param>   
        /// <returns>加密后的字符串</returns>   
        public string EncryptString(string sInputString, string sKey)
        {
            byte[] data = Encoding.UTF8.GetBytes(sInputString);
            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
            // The same ASCII key bytes serve as both key and IV; DES needs exactly 8 bytes for
            // each, so a key string of any other byte length makes these assignments throw.
            DES.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
            DES.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
            ICryptoTransform desencrypt = DES.CreateEncryptor();
            // BitConverter.ToString turns the bytes 0x1A, 0x2B into "1A-2B".
            return BitConverter.ToString(desencrypt.TransformFinalBlock(data, 0, data.Length));
        }

        /// <summary>   
        /// DES解密字符串   
        /// </summary>   
        /// <param name="sInputString">待解密的字符串</param>   
        /// <param name="sKey">解密密钥,要求为8位,和加密密钥相同</param>   
        /// <returns>解密后的字符串</returns> 
        public string DecryptString(string sInputString, string sKey)
        {
            // Input must be in that dashed hex form; any pair that is not hex makes byte.Parse
            // throw.
            string[] sInput = sInputString.Split("-".ToCharArray());
            byte[] data = new byte[sInput.Length];
            for (int i = 0; i < sInput.Length; i++)
            {
                data[i] = byte.Parse(sInput[i], System.Globalization.NumberStyles.HexNumber);
            }
            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
            DES.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
            DES.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
            ICryptoTransform desencrypt = DES.CreateDecryptor();
            byte[] result = desencrypt.TransformFinalBlock(data, 0, data.Length);
            return Encoding.UTF8.GetString(result);
        }

        /// <summary>
        /// 生成密钥
        /// </summary>
        /// <returns></returns>
        public string GenerateKey()
        {
            // A DES key has 8 bytes; masking each byte with 0x7F keeps it below 128, so ASCII
            // encoding turns the 8-character string back into the same bytes, e.g. 0xC3 becomes
            // 0x43.
            DES des = DES.Create();
            //每字节只取ASCII的7位，返回的字符串即是所用的密钥
            return Encoding.ASCII.GetString(des.Key.Select(b => (byte)(b & 0x7F)).ToArray());
        }

        #endregion
    }
}
