/*
 * Holds the encryption and signature helpers. Rijndael in CBC mode with PKCS7 padding and the
 * fixed DataInitVector turns text into Base64 and back. The byte-key forms take the key from the
 * caller, as LockRecord does. The string-key forms first reduce a pass-phrase to a key. A chained
 * XOR scheme handles lighter records. A version string selects both the key material for
 * RijendaelDecrypt and the RSA public key for RSAVerifyData. A version that is not listed yields
 * null key bytes or empty key text.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Briraria.LockAdaptor.Common
{
    public class Crypto
    {
        #region Public Methods

        /// <summary>
        /// The key must be 16, 24 or 32 bytes. Because of PKCS7 padding, 5 UTF-8 bytes become one
        /// 16-byte block, which is 24 Base64 characters.
        /// </summary>
        public static string RijndaelEncrypt(string clearText, byte[] password)
        {
            var rmsDecryptor = new RijndaelManaged { Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7, KeySize = 128 };
            var cryptoTransForm = rmsDecryptor.CreateEncryptor(password, DataInitVector);
            var clearTextByte = Encoding.UTF8.GetBytes(clearText);
            var finalTransForm = cryptoTransForm.TransformFinalBlock(clearTextByte, 0, clearTextByte.Length);
            return Convert.ToBase64String(finalTransForm);
        }

        /// <summary>
        /// Text that is not Base64 throws FormatException. A wrong key or altered ciphertext
        /// normally fails the padding check with a CryptographicException.
        /// </summary>
        public static string RijndaelDecrypt(string cipherText, byte[] password)
        {
            var rmsDecryptor = new RijndaelManaged { Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7, KeySize = 128 };
            var cryptoTransForm = rmsDecryptor.CreateDecryptor(password, DataInitVector);
            var cipherTextByte = Convert.FromBase64String(cipherText);
            var finalTransForm = cryptoTransForm.TransformFinalBlock(cipherTextByte, 0, cipherTextByte.Length);
            return Encoding.UTF8.GetString(finalTransForm);
        }
        // String-key forms called by parts 003 and 004: the pass-phrase's MD5 hash is the 128-bit key.
        public static string RijndaelEncrypt(string clearText, string password)
        {
            return RijndaelEncrypt(clearText, PassPhraseKey(password));
        }

        public static string RijndaelDecrypt(string cipherText, string password)
        {
            return RijndaelDecrypt(cipherText, PassPhraseKey(password));
        }

        /// <summary>
        /// A null password throws when Encoding.GetBytes is called.
        /// </summary>
        private static byte[] PassPhraseKey(string password)
        {
            using (var md5 = MD5.Create())
                return md5.ComputeHash(Encoding.UTF8.GetBytes(password));
        }

        // The cipher of part 004's socket records of types 0-5 (export applications): each UTF-8 byte is
        // XORed with the cipher byte before it and its position, and the result written as Base64.
        public static string BRIRARIACustomEncrypt(string clearText)
        {
            // The position term i * 31 is an int, and the byte cast keeps only its low 8 bits; for
            // example, i = 9 gives 279, which becomes 23. The first byte 0x41 becomes 0x41 ^ 0x5A
            // ^ 0 = 0x1B, and 0x1B is then chained into byte 1.
            var bytes = Encoding.UTF8.GetBytes(clearText);
            byte previous = 0x5A;
            for (var i = 0; i < bytes.Length; i++)
                previous = bytes[i] = (byte)(bytes[i] ^ previous ^ (i * 31));
            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// Each cipher byte is saved before it is overwritten, because the chain runs on cipher
        /// bytes, not on decoded ones; without the saved copy, every byte after the first would
        /// decode wrongly.
        /// </summary>
        public static string BRIRARIACustomDecrypt(string cipherText)
        {
            var bytes = Convert.FromBase64String(cipherText);
            byte previous = 0x5A;
            for (var i = 0; i < bytes.Length; i++)
            {
                var cipherByte = bytes[i];
                bytes[i] = (byte)(cipherByte ^ previous ^ (i * 31));
                previous = cipherByte;
            }
            return Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        /// تابعی جهت دیکود کردن اطلاعات قفل متناسب با نسخه به عنوان مثال:
        /// ایجاد شده در نسخه1.0.1 <c>RijendaelDecrypt کمتر از 1.0.1 مربوط به نسخه</c>
        /// </summary>
        /// <param name="key"></param>
        /// <param name="iv"></param>
        /// <param name="version"></param>
        private static void GetRijendaelKey(out byte[] key, out byte[] iv, string version)
        {
            // Versions sharing a case share the same key bytes; any version not listed gives null
            // for both the key and the iv.
            switch (version)
            {
                case "1.0.1":
                    var k = new byte[16]; // placeholder key bytes
                    var iV = new byte[16]; // placeholder salt bytes
                    key = k;
                    iv = iV;
                    break;

                case "1.1.0":
                case "1.1.1":
                    var k2 = new byte[16]; // placeholder key bytes
                    var iV2 = new byte[16]; // placeholder salt bytes
                    key = k2;
                    iv = iV2;
                    break;

                case "1.2.1":
                    var k3 = new byte[16]; // placeholder key bytes
                    var iV3 = new byte[16]; // placeholder salt bytes
                    key = k3;
                    iv = iV3;
                    break;

                case "1.3.1":
                case "1.4.1":
                case "1.4.2":
                case "1.5.1":
                case "1.5.2":
                case "1.5.3":
                case "1.5.4":
                case "1.5.5":
                case "1.5.6":
                case "1.5.7":
                case "1.5.8":
                case "1.5.9":
                    var k4 = new byte[16]; // placeholder key bytes
                    var iV4 = new byte[16]; // placeholder salt bytes
                    key = k4;
                    iv = iV4;
                    break;

                default:
                    key = null;
                    iv = null;
                    break;
            }
        }

        /// <summary>
        /// PasswordDeriveBytes uses the version's key as the password and its iv as the salt. The
        /// first GetBytes call yields a 32-byte key and the second continues the same stream for
        /// the 16-byte IV, so swapping the two calls would change both values. A single Read fills
        /// a buffer one byte longer than the ciphertext. Only the bytes that call returns are
        /// decoded, as big-endian UTF-16.
        /// </summary>
        public static string RijendaelDecrypt(byte[] cipherBytes, string version)
        {
            byte[] key, iv;
            GetRijendaelKey(out key, out iv, version);

            var rijandaelManag = new RijndaelManaged();
            rijandaelManag.Padding = PaddingMode.PKCS7;
            var pdb = new PasswordDeriveBytes(key, iv);
            var decryptor = rijandaelManag.CreateDecryptor(pdb.GetBytes(32), pdb.GetBytes(16));
            var msDecrypt = new MemoryStream(cipherBytes);
            var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read);
            var fromEncrypt = new byte[cipherBytes.Length + 1];
            // Read the data out of the crypto stream.
            var totalReadBytes = csDecrypt.Read(fromEncrypt, 0, fromEncrypt.Length);

            msDecrypt.Close();
            csDecrypt.Close();

            return Encoding.BigEndianUnicode.GetString(fromEncrypt, 0, totalReadBytes);
        }

        /// <summary>
        /// Hashes the data with SHA1 and checks it against the signature using the public key for
        /// this version; a signature that does not match returns false. An unlisted version gives
        /// empty key text, which FromXmlString rejects, and the catch rethrows that exception to
        /// the caller.
        /// </summary>
        public static bool RSAVerifyData(byte[] data, byte[] signedData, string version)
        {
            var xmlKeyInfo = GetRSAKeyInfo(version);
            // Create a new RSACryptoServiceProvider object.
            try
            {
                var RSAalg = new RSACryptoServiceProvider();

                // Import key parameters into RSA.
                RSAalg.FromXmlString(xmlKeyInfo);

                // Verify the data using the signature.
                return RSAalg.VerifyData(data, "SHA1", signedData);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// این تابع برای اعتبار سنجی و بررسی امضای دیجیتال فایل لایسنس اصلاح شده جهت قابلیت نسخ های آینده
        /// </summary>
        /// <param name="version">فیلدی که جوت نسخ های آینده برای بررسی امضای دیجیتال قشب می شود</param>
        private static string GetRSAKeyInfo(string version)
        {
            // Unlisted versions fall to default and return this empty string.
            var result = String.Empty;
            switch (version)
            {
                case "1.0.1":
                    result = "<RSAKeyValue><Modulus>4Q64jwI9TnLxvEHjPIv8dK8FFqj+xG0+QxWXuy4qz/k2tGJbpR3r9Q0oqgFPzJTFmQ0I5lkA8HOgk2DtFzP1jEVfKOPDBbilFMgcJ2TnbeTldOVfMP8rm3WoWKkhlJH9V2LfHi666lprR1zJF2OyyxT73We7x+rvRl0knH4ivNk=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
                    break;
                case "1.1.0":
                    result = "<RSAKeyValue><Modulus>4Q64jwI9TnLxvEHjPIv8dK8FFqj+xG0+QxWXuy4qz/k2tGJbpR3r9Q0oqgFPzJTFmQ0I5lkA8HOgk2DtFzP1jEVfKOPDBbilFMgcJ2TnbeTldOVfMP8rm3WoWKkhlJH9V2LfHi666lprR1zJF2OyyxT73We7x+rvRl0knH4ivNk=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
                    break;
                case "1.1.1":
                    result = "<RSAKeyValue><Modulus>4Q64jwI9TnLxvEHjPIv8dK8FFqj+xG0+QxWXuy4qz/k2tGJbpR3r9Q0oqgFPzJTFmQ0I5lkA8HOgk2DtFzP1jEVfKOPDBbilFMgcJ2TnbeTldOVfMP8rm3WoWKkhlJH9V2LfHi666lprR1zJF2OyyxT73We7x+rvRl0knH4ivNk=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
                    break;
                case "1.2.1":
                    result = "<RSAKeyValue><Modulus>4Q64jwI9TnLxvEHjPIv8dK8FFqj+xG0+QxWXuy4qz/k2tGJbpR3r9Q0oqgFPzJTFmQ0I5lkA8HOgk2DtFzP1jEVfKOPDBbilFMgcJ2TnbeTldOVfMP8rm3WoWKkhlJH9V2LfHi666lprR1zJF2OyyxT73We7x+rvRl0knH4ivNk=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
                    break;
                case "1.3.1":
                case "1.4.1":
                case "1.4.2":
                case "1.5.1":
                case "1.5.2":
                case "1.5.3":
                case "1.5.4":
                case "1.5.5":
                case "1.5.6":
                case "1.5.7":
                case "1.5.8":
                case "1.5.9":
                    result = "<RSAKeyValue><Modulus>4Q64jwI9TnLxvEHjPIv8dK8FFqj+xG0+QxWXuy4qz/k2tGJbpR3r9Q0oqgFPzJTFmQ0I5lkA8HOgk2DtFzP1jEVfKOPDBbilFMgcJ2TnbeTldOVfMP8rm3WoWKkhlJH9V2LfHi666lprR1zJF2OyyxT73We7x+rvRl0knH4ivNk=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
                    break;
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Converts URL-safe Base64 to the standard alphabet; for example, "ab-_" becomes "ab+/".
        /// Padding is not restored, so input whose length is not a multiple of 4 throws
        /// FormatException.
        /// </summary>
        public static byte[] DecodeFrom64(string encodedData)
        {
            encodedData = encodedData.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(encodedData);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Both Rijndael string methods share this IV, so encrypting and decrypting must use the
        /// same bytes. Changing it would make existing records unreadable.
        /// </summary>
        private static readonly byte[] DataInitVector = new byte[16]; // placeholder initialization vector bytes
        #endregion
    }
}
