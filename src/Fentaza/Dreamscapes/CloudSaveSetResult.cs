/*
 * Keeps the store's raw save result as given, for SaveToCloud's onSuccess.
 */
using Fentaza.CloudSave;

namespace Fentaza.Dreamscapes
{
    public class CloudSaveSetResult
    {
        public ICloudSaveResult<string> result;

        public CloudSaveSetResult(ICloudSaveResult<string> result)
        {
            this.result = result;
        }
    }
}
