using System;
using System.Text;

/// <summary>
/// The XXTEA block cipher (corrected block TEA), as the Ark SDK's data files are encoded: the
/// text is Base64 of the cipher words, little-endian, the plain length in the last word.
/// </summary>
public static class XXTEA
{
    private const uint con_uiDelta = 0x9E3779B9;

    /// <summary>Decodes a Base64 text with the key (UTF-8, first 16 bytes); empty when it does not decode.</summary>
    public static string Decrypt(string sData, string sKey)
    {
        if (string.IsNullOrEmpty(sData))
        {
            return string.Empty;
        }
        byte[] data;
        try
        {
            data = Convert.FromBase64String(sData.Trim());
        }
        catch (FormatException)
        {
            return string.Empty;
        }
        if (data.Length == 0 || data.Length % 4 != 0)
        {
            return string.Empty;
        }
        byte[] key = new byte[16];
        byte[] keyBytes = Encoding.UTF8.GetBytes(sKey ?? string.Empty);
        Buffer.BlockCopy(keyBytes, 0, key, 0, Math.Min(16, keyBytes.Length));
        uint[] v = ToUInts(data);
        uint[] k = ToUInts(key);
        DecryptWords(v, k);
        int iLength = (int)v[v.Length - 1];
        int iMax = (v.Length - 1) * 4;
        if (iLength < 0 || iLength > iMax || iLength < iMax - 3)
        {
            return string.Empty;
        }
        byte[] plain = new byte[iLength];
        Buffer.BlockCopy(v, 0, plain, 0, iLength);
        return Encoding.UTF8.GetString(plain);
    }

    private static uint[] ToUInts(byte[] bytes)
    {
        uint[] words = new uint[(bytes.Length + 3) / 4];
        for (int i = 0; i < bytes.Length; i++)
        {
            words[i >> 2] |= (uint)bytes[i] << ((i & 3) << 3);
        }
        return words;
    }

    private static void DecryptWords(uint[] v, uint[] k)
    {
        int n = v.Length - 1;
        if (n < 1)
        {
            return;
        }
        uint z, y = v[0], sum, e;
        int p, q = 6 + 52 / (n + 1);
        sum = unchecked((uint)(q * con_uiDelta));
        while (sum != 0)
        {
            e = sum >> 2 & 3;
            for (p = n; p > 0; p--)
            {
                z = v[p - 1];
                y = v[p] -= Mx(sum, y, z, p, e, k);
            }
            z = v[n];
            y = v[0] -= Mx(sum, y, z, p, e, k);
            sum = unchecked(sum - con_uiDelta);
        }
    }

    private static uint Mx(uint sum, uint y, uint z, int p, uint e, uint[] k)
    {
        return unchecked((z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (sum ^ y) + (k[p & 3 ^ e] ^ z));
    }
}
