/// <summary>
/// Both methods return their argument unchanged, so encrypting and decrypting are identity.
/// </summary>
public static class DataEncrypter
{
    public static string EncryptData(string dataContent)
    {
        return dataContent;
    }

    public static string DecryptData(string encryptedData)
    {
        return encryptedData;
    }
}
