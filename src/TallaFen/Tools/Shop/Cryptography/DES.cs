/*
 * Encrypts text to Base64 and back with DES in the library's default mode and padding, under a
 * fixed key and IV. DESDecrypt undoes DESEncrypt and turns any failure into an empty string.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace TallaFen.Tools.Shop.Cryptography
{
    /// <summary>
    /// The shop file's encoding: DES with a fixed key, as Base64 text.
    /// </summary>
    public static class DES
    {
        /// <summary>
        /// Each ASCII string gives 8 bytes, the key and IV length DES takes.
        /// </summary>
        private static readonly byte[] KEY = Encoding.ASCII.GetBytes("TfShop16");
        private static readonly byte[] IV = Encoding.ASCII.GetBytes("TfShopIV");

        public static string DESEncrypt(string pText)
        {
            using (var des = System.Security.Cryptography.DES.Create())
            using (ICryptoTransform encryptor = des.CreateEncryptor(KEY, IV))
            {
                // UTF-8 on both sides, so any string survives the round trip.
                byte[] data = Encoding.UTF8.GetBytes(pText);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }

        /// <summary>
        /// Text that is not DESEncrypt's output gives an empty string.
        /// </summary>
        public static string DESDecrypt(string pText)
        {
            try
            {
                using (var des = System.Security.Cryptography.DES.Create())
                using (ICryptoTransform decryptor = des.CreateDecryptor(KEY, IV))
                {
                    // Bad Base64, a wrong length or bad padding throws here and is caught below.
                    byte[] data = Convert.FromBase64String(pText);
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
