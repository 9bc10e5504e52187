/*
 * Exposes two SQL Server CLR stored procedures that turn a string into Base64 Triple DES
 * ciphertext and back. Each procedure hashes the same constant passphrase with MD5 to get its key,
 * sets ECB mode with PKCS7 padding, and transforms the whole input in one call. Encrypt output
 * decrypts only while both methods keep the same constant and settings.
 */
using System;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Text;
using Microsoft.SqlServer.Server;

namespace Evsaria
{
    public class CryptoEngine
    {
        [SqlProcedure]
        public static void Encrypt(string toEncrypt, out string encryptedText)
        {
            //Set up the encryption objects
            byte[] key;
            byte[] resultArray;
            const string strKey = "<ENCRYPTION_KEY>";
            byte[] toEncryptArray = Encoding.UTF8.GetBytes(toEncrypt);
            
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

            // The 16-byte MD5 digest serves as a two-key Triple DES key, where the third subkey
            // repeats the first.
            key = md5.ComputeHash(Encoding.UTF8.GetBytes(strKey));
            md5.Clear();
            TripleDESCryptoServiceProvider tDESAlgorithm = new TripleDESCryptoServiceProvider();
            
            tDESAlgorithm.Key = key;
            // ECB takes no IV, which is why Decrypt can rebuild the transform from the key alone.
            tDESAlgorithm.Mode = CipherMode.ECB;
            tDESAlgorithm.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = tDESAlgorithm.CreateEncryptor();
            // PKCS7 pads to whole 8-byte blocks: an empty string gives 8 bytes, and a 9-byte input
            // gives 16.
            resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            tDESAlgorithm.Clear();
           
            encryptedText = Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }
        
        [SqlProcedure]
        public static void Decrypt(string cipherString, out string decryptedText)
        {
            //Set up the decryption objects
            byte[] key;
            byte[] resultArray;
            // Input that is not valid Base64 throws FormatException before any key work.
            byte[] toDecryptArray = Convert.FromBase64String(cipherString);
            const string strKey = "<ENCRYPTION_KEY>";

            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

            key = md5.ComputeHash(Encoding.UTF8.GetBytes(strKey));
            md5.Clear();
            TripleDESCryptoServiceProvider tDESAlgorithm = new TripleDESCryptoServiceProvider();

            tDESAlgorithm.Key = key;
            tDESAlgorithm.Mode = CipherMode.ECB;
            tDESAlgorithm.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = tDESAlgorithm.CreateDecryptor();
            // Ciphertext whose length is not a multiple of 8 bytes throws here.
            resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
            tDESAlgorithm.Clear();

            decryptedText = Encoding.UTF8.GetString(resultArray);
        }
    }
}
