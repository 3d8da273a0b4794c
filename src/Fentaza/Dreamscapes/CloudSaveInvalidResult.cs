namespace Fentaza.Dreamscapes
{
    public class CloudSaveInvalidResult
    {
        /// <summary>
        /// Why a save was not sent.
        /// </summary>
        public enum InvalidReason
        {
            /// <summary>
            /// The local data was not read yet; sending it would overwrite the cloud copy with a
            /// fresh player.
            /// </summary>
            PLAYER_DATA_NOT_LOADED
        }

        public InvalidReason cloudSaveInvalidReason;

        public CloudSaveInvalidResult(InvalidReason reason)
        {
            cloudSaveInvalidReason = reason;
        }
    }
}
