using System;
using System.Text;

/// <summary>
/// Save obfuscation: the UTF-8 bytes are XORed with a repeating key, then stored as Base64.
/// </summary>
public static class XorHash
{
    private const string key = "KingsNest";

    public static string Encode(string plain)
    {
        return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(plain)));
    }

    public static string Decode(string encoded)
    {
        return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(encoded)));
    }

    private static byte[] Xor(byte[] data)
    {
        byte[] keyBytes = Encoding.UTF8.GetBytes(key);
        for (int i = 0; i < data.Length; ++i)
        {
            data[i] ^= keyBytes[i % keyBytes.Length];
        }
        return data;
    }
}
