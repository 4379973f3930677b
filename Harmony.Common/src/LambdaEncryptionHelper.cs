/*
 * Derives an AES key by SHA-256 hashing a string, and uses it to turn an org id plus a timestamp
 * into a Base64 token and to turn such a token back into plain text. Encrypt always keys from
 * GlobalVariables.lambdaAuthKey, while Decrypt takes its key string from the caller. A token only
 * round-trips when the caller passes that same string, since both sides also use the same fixed
 * IV.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace Harmony.Common
{
    public static class LambdaEncryptionHelper
    {
        /// <summary>
        /// Generates a 256-bit (32 bytes) key from a given input string.
        /// </summary>
        /// <param name="input">The input string used to generate the key.</param>
        /// <returns>A byte array representing the key.</returns>
        public static byte[] GenerateKey(string input)
        {
            using (SHA256 sha256 = SHA256.Create())
            {
                byte[] inputBytes = Encoding.UTF8.GetBytes(input);
                return sha256.ComputeHash(inputBytes); // SHA-256 gives a 32-byte key
            }
        }

        /// <summary>
        /// Encrypts the concatenation of orgId and DateTime using a key.
        /// </summary>
        /// <param name="orgId">The orgId to encrypt.</param>
        /// <param name="dt">The DateTime to encrypt.</param>
        /// <returns>The Base64 encoded string of the encrypted content.</returns>
        public static string Encrypt(string orgId, DateTime dt)
        {
            // The format gives 14 digits and no time zone, so an org id of "42" becomes a
            // 17-character string; UTC and local times are not told apart, so both sides must
            // agree on which is meant.
            string toEncrypt = orgId + "|" + dt.ToString("yyyyMMddHHmmss");

            using (Aes aesAlg = Aes.Create())
            {
                aesAlg.Key = GenerateKey(GlobalVariables.lambdaAuthKey);
                aesAlg.IV = new byte[16]; // Using a zero IV.

                ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);


                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                    {
                        swEncrypt.Write(toEncrypt);
                    }
                    // The writer's using block has ended by this line, which flushes it and closes
                    // the CryptoStream so the final padded block is written; with the default
                    // PKCS7 padding the 17-byte example fills 32 bytes, giving 44 Base64
                    // characters. A MemoryStream still returns its bytes after being closed.
                    return Convert.ToBase64String(msEncrypt.ToArray());
                }
            }
        }

        /// <summary>
        /// Decrypts the string using the provided key.
        /// </summary>
        /// <param name="encryptedString">The encrypted string.</param>
        /// <param name="key">The key used to decrypt the string.</param>
        /// <returns>The decrypted string.</returns>
        public static string Decrypt(string encryptedString, string key)
        {
            using (Aes aesAlg = Aes.Create())
            {
                aesAlg.Key = GenerateKey(key);
                aesAlg.IV = new byte[16];

                ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                // Bad Base64 throws FormatException here; nothing in this method is caught, so
                // every failure reaches the caller.
                using (MemoryStream msDecrypt = new MemoryStream(Convert.FromBase64String(encryptedString)))
                using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                {
                    return srDecrypt.ReadToEnd();
                }
            }
        }
    }
}
