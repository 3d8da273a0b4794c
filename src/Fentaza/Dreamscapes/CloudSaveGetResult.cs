namespace Fentaza.Dreamscapes
{
    public class CloudSaveGetResult
    {
        /// <summary>
        /// The player data JSON as stored in the cloud.
        /// </summary>
        public string decodedContent;

        public CloudSaveGetResult(string decodedContent)
        {
            this.decodedContent = decodedContent;
        }
    }
}
