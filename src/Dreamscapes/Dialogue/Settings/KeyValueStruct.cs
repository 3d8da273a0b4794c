namespace Dreamscapes.Dialogue.Settings
{
    /// <summary>
    /// One dialogue variable: "{key}" in a line is replaced by value.
    /// </summary>
    [System.Serializable]
    public struct KeyValueStruct
    {
        public string key;
        public string value;
    }
}
