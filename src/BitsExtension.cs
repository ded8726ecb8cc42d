/*
 * Converts between byte arrays and lowercase hexadecimal strings at two characters per byte, e.g.
 * {0x0A, 0xFF} becomes "0aff", and "0aff" converts back to the same two bytes.
 */
using System.Text;

public static class BitsExtension
{
    #region Byte[]

    public static string ConvertToString (this byte[] ba)
    {
        StringBuilder hex = new StringBuilder(ba.Length * 2);
        foreach (byte b in ba)
            hex.AppendFormat("{0:x2}", b);
        return hex.ToString();
    }

    public static byte[] ConvertToByteArray (this string hex)
    {
        int hexLength = hex.Length;
        byte[] ba = new byte[hexLength / 2];
        // Reads two digits per step into byte i/2, so the string length must be even.
        for (int i = 0; i< hexLength; i+=2)
        {
            ba[i / 2] = System.Convert.ToByte(hex.Substring(i, 2), 16);
        }
        return ba;
    }
    #endregion
}
