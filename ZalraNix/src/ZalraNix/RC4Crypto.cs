/*
 * Encrypts a UTF-8 string with RC4 under a UTF-8 key and returns the bytes as Base64. CryptoBase
 * supplies the encoding step, and RC4Crypto runs the key schedule and keystream. One shared
 * instance is exposed through RC4.
 */
using System;
using System.Text;

namespace ZalraNix
{
    /// <summary>
    /// 加密工具的公共部分：输出编码方式
    /// </summary>
    public class CryptoBase
    {
        public enum EncoderMode { Base64Encoder }

        /// <summary>
        /// Base64 is the only mode, so the mode argument does not change the output.
        /// </summary>
        protected static string Encode(byte[] data, EncoderMode mode)
        {
            return Convert.ToBase64String(data);
        }
    }

    /// <summary>
    /// RC4 加密（UTF-8），网页用同一密钥解出 page/static/config.js
    /// </summary>
    public class RC4Crypto : CryptoBase
    {
        public static readonly RC4Crypto RC4 = new RC4Crypto();

        public string Encrypt(string data, string key, EncoderMode mode)
        {
            return Encode(Crypt(Encoding.UTF8.GetBytes(data), Encoding.UTF8.GetBytes(key)), mode);
        }

        private static byte[] Crypt(byte[] data, byte[] key)
        {
            byte[] s = new byte[256];
            for (int i = 0; i < 256; i++) s[i] = (byte)i;
            // Key scheduling mixes the key bytes into the permutation, cycling the key through i %
            // key.Length; an empty key makes this modulo throw DivideByZeroException.
            for (int i = 0, j = 0; i < 256; i++)
            {
                j = (j + s[i] + key[i % key.Length]) & 255;
                byte t = s[i]; s[i] = s[j]; s[j] = t;
            }
            byte[] result = new byte[data.Length];
            // Each data byte is XORed with the next keystream byte, so running Crypt again with
            // the same key restores the input.
            for (int n = 0, i = 0, j = 0; n < data.Length; n++)
            {
                i = (i + 1) & 255;
                j = (j + s[i]) & 255;
                byte t = s[i]; s[i] = s[j]; s[j] = t;
                result[n] = (byte)(data[n] ^ s[(s[i] + s[j]) & 255]);
            }
            return result;
        }
    }
}
