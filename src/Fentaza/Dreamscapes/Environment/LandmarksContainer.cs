using UnityEngine;

namespace Fentaza.Dreamscapes.Environment
{
    /// <summary>
    /// Finds the landmarks placed under it by id.
    /// </summary>
    public class LandmarksContainer : MonoBehaviour
    {
        /// <summary>
        /// Null when no landmark under this container has the id.
        /// </summary>
        public LandmarkBehaviour GetLandmark(string landmarkId)
        {
            var elements = GetComponentsInChildren<LandmarkElement>(true);
            for (int i = 0; i < elements.Length; i++)
            {
                if (elements[i].Id == landmarkId)
                {
                    return elements[i].GetComponent<LandmarkBehaviour>();
                }
            }

            return null;
        }

        public void SetLandmarkKey(string landmarkId, string questId, bool isPreview)
        {
            GetLandmark(landmarkId).SelectKey(questId, isPreview);
        }
    }
}
