/*
 * Switches the view on or off for every IMatchThreeTileView under this object, using a cache
 * filled in Awake; call RepopulateViewComponent after the hierarchy changes, because nothing else
 * refreshes the cache.
 */
using UnityEngine;

public class MatchThreeBaseTileViewController : MonoBehaviour 
{
    [SerializeField] private IMatchThreeTileView[] viewComponents;

    private void Awake()
    {
        RepopulateViewComponent();
    }

    public void RepopulateViewComponent()
    {
        viewComponents = GetComponentsInChildren<IMatchThreeTileView>();
    }

    public void SetViewEnabled(bool enabled)
    {
        if (viewComponents != null)
        {
            for (int i = 0, len = viewComponents.Length; i < len; i++)
            {
                viewComponents[i].SetViewEnabled(enabled);
            }
        }
    }
}
