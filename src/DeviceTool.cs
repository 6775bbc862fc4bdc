/*
 * Provides device and app facts through a shared singleton: network reachability, a fixed package
 * string, a per-device id from Unity, and a password made by hashing that id with Md5. EncryptDES
 * and DecryptDES are inverses. Both use the first eight characters of the key as the DES key and
 * as the IV, and they pass data between them as Base64 text.
 */
using UnityEngine;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 设备工具
/// </summary>
public class DeviceTool : SingletonBase<DeviceTool>
{
    public bool IsNetworkReachabe()
    {
        // Any state other than NotReachable counts as reachable, whether the connection is carrier
        // data or a local network.
        return Application.internetReachability == NetworkReachability.NotReachable ? false : true;
    }

    /// <summary>
    /// 获取包名
    /// </summary>
    /// <returns></returns>
    public string GetPackageName()
    {
        return "com.jallero.rexuerunner2";
    }

    /// <summary>
    /// 获取用户id
    /// </summary>
    /// <returns></returns>
    public string GetUserId()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    /// <summary>
    /// 获取用户密码
    /// </summary>
    /// <returns></returns>
    public string GetUserPassword()
    {
        // The same device always gets the same password, because it is the lowercase hex MD5 of
        // GetUserId.
        return Md5(GetUserId());
    }

    /// <summary>
    /// md5 加密
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public string Md5(string input)
    {
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] md5Output = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < md5Output.Length; ++i)
        {
            // "x2" writes each byte as two lowercase hex digits, so the 16-byte hash becomes a
            // 32-character string; for example, byte 10 is written as "0a".
            sb.Append(md5Output[i].ToString("x2"));
        }
        return sb.ToString();
    }

    /// <summary>
    /// des 加密
    /// </summary>
    /// <param name="encryptString"></param>
    /// <param name="encryptKey"></param>
    /// <returns></returns>
    public string EncryptDES(string encryptString, string encryptKey)
    {
        DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
        byte[] bytes = Encoding.UTF8.GetBytes(encryptString);
        // A key shorter than eight characters makes Substring throw.
        provider.Key = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));
        provider.IV = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));
        MemoryStream stream = new MemoryStream();
        CryptoStream stream2 = new CryptoStream(stream, provider.CreateEncryptor(),
            CryptoStreamMode.Write);
        stream2.Write(bytes, 0, bytes.Length);
        // FlushFinalBlock pads and writes the last partial block before the buffer is read;
        // without it the output would be cut short.
        stream2.FlushFinalBlock();
        stream2.Close();
        return System.Convert.ToBase64String(stream.ToArray());
    }

    /// <summary>
    /// des 解密
    /// </summary>
    /// <param name="decryptString"></param>
    /// <param name="decryptKey"></param>
    /// <returns></returns>
    public string DecryptDES(string decryptString, string decryptKey)
    {
        DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
        // The input must be Base64 text made by EncryptDES with the same first eight key
        // characters; a different key usually makes FlushFinalBlock throw on invalid padding.
        byte[] buffer = System.Convert.FromBase64String(decryptString);
        provider.Key = Encoding.UTF8.GetBytes(decryptKey.Substring(0, 8));
        provider.IV = Encoding.UTF8.GetBytes(decryptKey.Substring(0, 8));
        MemoryStream stream = new MemoryStream();
        CryptoStream stream2 = new CryptoStream(stream, provider.CreateDecryptor(),
            CryptoStreamMode.Write);
        stream2.Write(buffer, 0, buffer.Length);
        stream2.FlushFinalBlock();
        stream2.Close();
        return Encoding.UTF8.GetString(stream.ToArray());
    }
}
