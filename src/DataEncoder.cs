/*
 * Converts text to and from Base64 over its UTF-8 bytes; DecodeData reverses EncodeData.
 */
using System;
using System.Text;

public static class DataEncoder
{
    public static string EncodeData(string dataContent)
    {
        byte[] bytesToEncode = Encoding.UTF8.GetBytes(dataContent);
        string encodedText = Convert.ToBase64String(bytesToEncode);
        return encodedText;
    }

    public static string DecodeData(string encodedText)
    {
        // Throws FormatException when the input is not valid Base64.
        byte[] decodedBytes = Convert.FromBase64String(encodedText);
        string decodedText = Encoding.UTF8.GetString(decodedBytes);
        return decodedText;
    }
}
