using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// MD5 as 32 lowercase hex digits: of a string's UTF-8 bytes (the socket envelope's hash) or of a
/// file's bytes (the update check's file list).
/// </summary>
public class CryptHelper
{
    public static string md5(string str)
    {
        return ToHex(MD5.HashData(Encoding.UTF8.GetBytes(str)));
    }

    public static string md5file(string path)
    {
        using (FileStream stream = File.OpenRead(path))
        {
            return ToHex(MD5.HashData(stream));
        }
    }

    private static string ToHex(byte[] hash)
    {
        StringBuilder sb = new StringBuilder(hash.Length * 2);
        foreach (byte b in hash)
        {
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }
}
