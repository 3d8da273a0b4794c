/*
 * Tracks whether a tile may be selected and whether it is selected. The selected state is mirrored
 * on the frame animator and the selection particle.
 */
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes;

public class TileSelectable : MonoBehaviour {
    public GameObject particleSelection;
    public TileFrameAnimator tileFrameAnimator;

    private bool _isSelectable = true;
    [Inject]
    BookKeepingMatchThreeData bookKeepingMatchThreeData;
    private bool _selected;

    /// <summary>
    /// Reapplies the stored state, so the visuals match after the object is enabled again.
    /// </summary>
    private void OnEnable() {
        SetSelected(_selected);
    }

    public bool SetSelected(bool selected, bool force = false) {
        // Hammer mode after the tutorial allows selecting even unselectable tiles, and force
        // overrides both. A refused request deselects the tile and returns false.
        bool ifHammer = bookKeepingMatchThreeData.onHammer && bookKeepingMatchThreeData.tutorialEnd;
        if ((_isSelectable || ifHammer) || force) {
            _selected = selected;

            RefreshAnimationSelected();

            return true;

        } else {
            _selected = false;

            RefreshAnimationSelected();
        }

        return false;
    }

    public bool IsSelectable {
        get { return _isSelectable; }
    }

    public bool IsSelected {
        get { return _selected; }
    }

    public void SetIsSelectable(bool isSelectable) {
        _isSelectable = isSelectable;
        // Rechecks the current selection, so making a tile unselectable drops its selection unless
        // hammer mode allows it.
        SetSelected(_selected);
    }

    public void AnimateSelected(bool selected) {
        if (tileFrameAnimator != null) {
            tileFrameAnimator.SetSelected(selected);
        }
    }

    private void RefreshAnimationSelected() {
        AnimateSelected(_selected);

        if (particleSelection != null) {
            particleSelection.SetActive(_selected);
        }
    }
}
