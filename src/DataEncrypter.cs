/// <summary>
/// Both methods return their argument as given, so output always equals input.
/// </summary>
public static class DataEncrypter
{
    public static string EncryptData(string dataContent)
    {
        string encryptedData = dataContent;
        return encryptedData;
    }

    public static string DecryptData(string encryptedData)
    {
        string decryptedData = encryptedData;
        return encryptedData;
    }
}
