/*
 * Positions and scales a board entity so it covers its cells, using the injected match-three
 * setting to turn cell coordinates into world positions.
 */
using DG.Tweening;
using Fentaza.Dreamscapes;
using UnityEngine;
using Zenject;

public class EntityBehaviour : MonoBehaviour
{
  [Inject]
  private MatchThreeSetting _mTSetting;
  public EntityBehaviourData entityBehaviourData { get; private set; }

  public virtual void SetEntityData(EntityBehaviourData en)
  {
    entityBehaviourData = en;
    // This is the centre of the footprint; for example, col 4 with width 3 gives column 4 + 1 = 5.
    transform.position = _mTSetting.GetFloatTilePosition(
      entityBehaviourData.col + (entityBehaviourData.width - 1) / 2f,
      entityBehaviourData.row + (entityBehaviourData.height - 1) / 2f
    );
    Vector3 a = Vector3.one;
    a.x *= en.width;
    a.y *= en.height;
    transform.localScale = a;
  }
}
