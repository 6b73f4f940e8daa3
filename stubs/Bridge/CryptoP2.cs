// Replacement for the Bridge framework's CryptoP2 (lorrevia.com.Bridge.Common), which can't be had
// here: data encryption with a key text.
using System;
using System.Security.Cryptography;
using System.Text;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// AES-256-CBC with the key from SHA-256 of the key text; the output is Base64 of a random IV
    /// followed by the cipher text.
    /// </summary>
    public class CryptoP2
    {
        private readonly byte[] m_Key;

        public CryptoP2(string inKey)
        {
            m_Key = SHA256.HashData(Encoding.UTF8.GetBytes(inKey));
        }

        /// <summary>Ciphers inText to Base64.</summary>
        public string Encode(string inText)
        {
            using (Aes l_Aes = Aes.Create())
            {
                l_Aes.Key = m_Key;
                l_Aes.GenerateIV();
                byte[] l_Cipher = l_Aes.EncryptCbc(Encoding.UTF8.GetBytes(inText), l_Aes.IV);
                byte[] l_Result = new byte[l_Aes.IV.Length + l_Cipher.Length];
                l_Aes.IV.CopyTo(l_Result, 0);
                l_Cipher.CopyTo(l_Result, l_Aes.IV.Length);
                return Convert.ToBase64String(l_Result);
            }
        }

        /// <summary>Reverses Encode; a wrong key or damaged text throws.</summary>
        public string Decode(string inText)
        {
            byte[] l_Data = Convert.FromBase64String(inText);
            using (Aes l_Aes = Aes.Create())
            {
                l_Aes.Key = m_Key;
                int l_IVLength = l_Aes.BlockSize / 8;
                byte[] l_IV = l_Data.AsSpan(0, l_IVLength).ToArray();
                byte[] l_Plain = l_Aes.DecryptCbc(l_Data.AsSpan(l_IVLength), l_IV);
                return Encoding.UTF8.GetString(l_Plain);
            }
        }
    }
}
