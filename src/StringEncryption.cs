using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// DES string encryption for the save files: key and IV are the 8 ASCII bytes of the key, CBC with
/// PKCS7 padding, ciphertext as Base64.
/// </summary>
public static class StringEncryption
{
    /// <summary>
    /// Returns the Base64 ciphertext, or the input unchanged if the key is unusable.
    /// </summary>
    public static string EncryptDES(string encryptString, string encryptKey)
    {
        try
        {
            byte[] rgbKey = Encoding.ASCII.GetBytes(encryptKey.Substring(0, 8));
            byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
            using (DES des = DES.Create())
            {
                des.Mode = CipherMode.CBC;
                des.Padding = PaddingMode.PKCS7;
                using (ICryptoTransform encryptor = des.CreateEncryptor(rgbKey, rgbKey))
                {
                    byte[] result = encryptor.TransformFinalBlock(inputByteArray, 0, inputByteArray.Length);
                    return Convert.ToBase64String(result);
                }
            }
        }
        catch
        {
            return encryptString;
        }
    }

    /// <summary>
    /// Returns the decrypted text, or the input unchanged when it is not this class's ciphertext
    /// (plain JSON is never Base64), since plain saves and tables are read through here too.
    /// </summary>
    public static string DecryptDES(string decryptString, string decryptKey)
    {
        try
        {
            byte[] rgbKey = Encoding.ASCII.GetBytes(decryptKey.Substring(0, 8));
            byte[] inputByteArray = Convert.FromBase64String(decryptString);
            using (DES des = DES.Create())
            {
                des.Mode = CipherMode.CBC;
                des.Padding = PaddingMode.PKCS7;
                using (ICryptoTransform decryptor = des.CreateDecryptor(rgbKey, rgbKey))
                {
                    byte[] result = decryptor.TransformFinalBlock(inputByteArray, 0, inputByteArray.Length);
                    return Encoding.UTF8.GetString(result);
                }
            }
        }
        catch
        {
            return decryptString;
        }
    }
}
