/*
 * A decoration sitting on a grid cell that can be destroyed in stages. Each successful destroy
 * respawns a goal object, fires the despawned signal, spawns an explosion and then switches to the
 * next stage's data, removing the object once no stage is left. Data comes either from entity data
 * or directly, and the sprite follows the current stage. The decoration can also glide to a new
 * cell at the configured tile speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes;
using DG.Tweening;

public class GridDecoration : MonoBehaviour
{
  [Inject]
  private GoalObjectPool _goalObjectPool;
  [Inject(Id = "GoalObjectDespawned")]
  protected GoalObjectSignal _tileDespawnedSignal;
  [Inject(Id = "DynamicPoolExplosion")]
  private DynamicPoolManager _dynamicPoolManager;
  [Inject]
  private MatchThreeSetting _matchThreeSetting;
  protected GridDecorationEntityData gridDecorationEntityData;
  public GridDecorationData gridDecorationData { get; private set; }
  protected SpriteRenderer spriteRenderer;
  protected GridTile grid;

  public bool IsDestroyable
  {
    get { return gridDecorationData != null && gridDecorationData.destroyable; }
  }
  private void Awake()
  {
    spriteRenderer = GetComponent<SpriteRenderer>();
  }

  public void SetGrid(GridTile grid)
  {
    this.grid = grid;
  }

  public void SetGridDecorationEntityData(GridDecorationEntityData gded)
  {
    this.gridDecorationEntityData = gded;
    // Because of the as-cast, a definition that is not a GridDecorationData leaves the decoration
    // with null data and no sprite.
    SetGridDecorationData(gded.entityData as GridDecorationData);
  }

  public void SetGridDecorationData(GridDecorationData gdd)
  {
    this.gridDecorationData = gdd;
    if(gdd != null)
    {
      spriteRenderer.sprite = gdd.Sprite;
    }
    else
    {
      spriteRenderer.sprite = null;
    }
  }

  /// <summary>
  /// tells to do the destroy routine / more initialization
  /// </summary>
  public bool TryDestroyDecoration()
  {
    if (gridDecorationData != null && gridDecorationData.destroyable)
    {
      _goalObjectPool.Respawn(transform, gridDecorationData);
      _tileDespawnedSignal.Fire(gridDecorationData);
      SpawnExplosionEffect();

      // For a two-stage chain A then B, the first call leaves B showing and returns false. The
      // second call leaves null, schedules the object's destruction after two seconds and returns
      // true.
      SetGridDecorationData(gridDecorationData.nextGridDecoration);
      if(gridDecorationData == null)
      {
        Destroy(gameObject, 2f);
        return true;
      }
      
    }
    return false;
  }

  public void SpawnExplosionEffect()
  {
    // This uses the entity data's prefab rather than the current stage's, so
    // SetGridDecorationEntityData must have been called first.
    _dynamicPoolManager.SpawnObject(gridDecorationEntityData.ExplosionPrefab, transform.position);
  }

  public List<GameObject> GetAllPossibleExplosionEffect()
  {
    List<GameObject> allDesExplosion = new List<GameObject>();
    GridDecorationData currentData = gridDecorationData;
    // Walks the stage chain from the current stage to the last, collecting each stage's particle
    // explosion prefab in order.
    do
    {
      allDesExplosion.Add(currentData.particleExplosionPrefab);
      currentData = currentData.nextGridDecoration;
    } while (currentData != null);
    return allDesExplosion;
  }

  public virtual void MoveToTargetPosition(Vector3 targetPosition)
  {
    StartCoroutine(Coroutine_MoveToPosition(targetPosition));
  }

  protected virtual IEnumerator Coroutine_MoveToPosition(Vector3 targetPosition)
  {
    // Distance is measured in the XY plane only. Once within 0.1 units the loop ends and the
    // decoration snaps to the exact target, including its z.
    while (Vector2.Distance(transform.position, targetPosition) > 0.1f)
      {
        transform.position = Vector3.MoveTowards(transform.position, targetPosition, _matchThreeSetting.tileSpeed * Time.deltaTime);
        yield return null;
      }
      transform.position = targetPosition;
  }
}
