/*
 * Shows a friend photo or, when given a null texture, a placeholder image; PopulateData toggles
 * the two images so only one is visible.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Fentaza.Dreamscapes.UI
{
    public class PlayerPhotoLayoutElementViewController : PrefabBasedMono
    {
        public Image placeholderImage;
        public RawImage avatarImage;

        public override void Reset()
        {
        }

        public void PopulateData(Texture texture)
        {
            if (texture == null)
            {
                placeholderImage.gameObject.SetActive(true);
                avatarImage.gameObject.SetActive(false);
            }
            else
            {
                placeholderImage.gameObject.SetActive(false);
                avatarImage.gameObject.SetActive(true);
                // The texture is assigned only on the non-null path, so while hidden the avatar
                // image keeps its last texture.
                avatarImage.texture = texture;
            }
        }
    }
}
