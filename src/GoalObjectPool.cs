/*
 * Spawns the flying goal icon when a goal entity is collected, but only while that entity's goal
 * panel exists and is not yet complete. It picks the pop prefab and sprite from the map data and
 * falls back to the defaults. It then takes an instance from the shared explosion pool and hands
 * it the target panel to fly to.
 */
using UnityEngine;
using Zenject;

public class GoalObjectPool : MonoBehaviour
{

    [Inject]
    private DiContainer _container;

    [Inject]
    private GoalSpriteMapData _goalSpriteMapData;

    [Inject]
    private GoalObjectMapData _goalObjectMapData;

    [Inject(Id = "DynamicPoolExplosion")]
    protected DynamicPoolManager _dynamicPoolManager;

    /// <summary>
    /// Resolved on every access rather than injected, so the canvas is looked up at the moment it
    /// is needed.
    /// </summary>
    private CanvasGUIGame _canvasGame
    {
        get { return _container.Resolve<CanvasGUIGame>(); }
    }


    public GameObject goalObjectPopPrefab;

    public int initSize = 10;


    private void Start()
    {
        Init();
    }

    private void Init()
    {
        // Registers the pop prefab with 15 starting instances, and the pool doubles when it runs
        // out.
        _dynamicPoolManager.AddNewPool(goalObjectPopPrefab, 15, PoolExpandMethods.DOUBLE);
    }

    public void Respawn(Transform trans, AbstractAssetData entityData)
    {
        GUIPanelGoal target = _canvasGame.GetPanelGoal(entityData);

        if (target != null && !target.goalProgress.IsCompleted)
        {
            GoalObjectData goalObjectData = _goalObjectMapData.GetGoalObjectData(entityData);
            GoalObjectSpriteData goalObjectSpriteData = _goalSpriteMapData.GetGoalObjectData(entityData);

            GameObject pop = _goalObjectMapData.defaultGoalObjectData.popObjectPrefab;
            Sprite sprite = entityData.Sprite;

            if (goalObjectData != null)
            {
                if (goalObjectData.popObjectPrefab != null)
                {
                    pop = goalObjectData.popObjectPrefab;
                }

                // The sprite override is only checked when object data exists for the entity.
                if (goalObjectSpriteData != null && goalObjectSpriteData.overideGoalIcon != null)
                {
                    sprite = goalObjectSpriteData.overideGoalIcon;
                }
            }

            GameObject go = _dynamicPoolManager.SpawnObject(pop, trans.position);

            GoalObjectPop goalObjectPop = go.GetComponent<GoalObjectPop>();

            if (goalObjectData != null)
            {
                // Animators are swapped only when object data exists; otherwise the pooled
                // instance keeps whatever controllers it already had.
                goalObjectPop.SetAnimator(goalObjectData.basePopAnimator, goalObjectData.additionalAnimator);
            }
            goalObjectPop.Respawn(trans, sprite, target);
        }
    }
}
