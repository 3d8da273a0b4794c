/*
 * Drives a producer tile that takes several hits and may carry a produced tile. Static tables
 * group live producers by tile data. When the last producer of a kind expected from the level
 * board starts, RandomFillProducer fills randomly chosen RANDOM producers until the goal for the
 * produced tile is met. Each Despawn removes a decoration or one HP, and FireDespawnSignal reports
 * the producer and, when filled, its produced tile.
 */
using UnityEngine;
using Fentaza.Dreamscapes;
using System.Collections.Generic;
using Zenject;

public class TileProducerEntityBehaviour : Tile
{
	/// <summary>
	/// These static fields are shared by every producer instance. Init resets the flags and empties
	/// allProducers but leaves expectedCountByData in place.
	/// </summary>
	public static bool shouldFill = false;
	public static int expectedProducerCount = 0;

	public static Dictionary<TileData, List<TileProducerEntityBehaviour>> allProducers;

	/// <summary>
	/// Number of board cells holding each producer kind, written by the first producer of that kind
	/// to start.
	/// </summary>
	private static Dictionary<TileData, int> expectedCountByData = new Dictionary<TileData, int> ();

	[Inject]
	BookKeepingMatchThreeData bookKeepingMatchThreeData;

    private Goal targetedGoal;

	public SpriteRenderer producedSprite;
	[HideInInspector]
	public UnityEngine.Events.UnityEvent OnCompleteDespawnEvent;
	public UnityEngine.Events.UnityEvent OnHpChanged;
	public bool useTileDataSprite = true;

	public static void Init() {
		shouldFill = false;
		expectedProducerCount = 0;
		if (allProducers != null) {
			allProducers.Clear ();
		}
	}

	public TileProducerData TileProducerData {
		get {
			if (tileData != null) {
				return tileData as TileProducerData;
			} else {
				return null;
			}
		}
	}
	
	public TileProducerEntityData TileProducerEntityData {
		get {
			if (entityBehaviourData != null) {
				return entityBehaviourData as TileProducerEntityData;
			} else {
				return null;
			}
		}
	}
	
	public int Hp
	{
		get;
		private set;
	}
	
	public bool isFilled {
		get;
		private set;
	}


	public override GameObject ExplosionEffectPrefab
	{
		get {
			if (this.TileProducerData != null) {
				return this.TileProducerData.GetExplosionPrefabForHp (Hp);
			} else {
				return null;
			}
		}
	}
	
	private void Start()
	{
		isFilled = false;

		if (allProducers == null) {
			allProducers = new Dictionary<TileData, List<TileProducerEntityBehaviour>> ();

		}

		// The first producer of its kind finds no list for its tile data. It counts the cells holding
		// this producer's tile data, so the producer that later completes that count can run the
		// random fill.
		if (allProducers.ContainsKey (tileData) == false) {
			// The static counter is reset for each new kind, and the per-kind table keeps the
			// result. Example: three cells with this data give 3, so random filling waits for the
			// third producer.
			expectedProducerCount = 0;
			for (int x = 0; x < _matchThreeSetting.Column; x++) {
				for (int y = 0; y < _matchThreeSetting.Row; y++) {
					if (_matchThreeSetting.levelData.TilePropertiesArray [x, y].TileData.Equals (TileProducerData)) {
						expectedProducerCount += 1;
					}
				}
			}
			expectedCountByData [tileData] = expectedProducerCount;
			shouldFill = true;
		}



		if (allProducers.ContainsKey (tileData) == false) {
			allProducers.Add (tileData, new List<TileProducerEntityBehaviour> ());
		}

		allProducers [tileData].Add (this);

		// FILLED and NOT_FILLED fix the state here. Other fill types stay unfilled until
		// RandomFillProducer picks them.
		if (TileProducerEntityData != null) {
			if (TileProducerEntityData.fillType == TileProducerEntityData.ProducerFillType.FILLED) {
				SetFilled (true);		
			} else if (TileProducerEntityData.fillType == TileProducerEntityData.ProducerFillType.NOT_FILLED) {
				SetFilled (false);		
			}
		}

		RefreshSprite ();

		// The counts are equal only when the last expected producer of this kind registers, and
		// that is when the random fill runs.
		if (allProducers [tileData].Count == expectedCountByData [tileData]) {
			RandomFillProducer ();
		}
	}

	/// <summary>
	/// Empty lists are dropped, so a producer started later finds no list for its kind and counts
	/// the board again.
	/// </summary>
	private void OnDestroy() {
		if (tileData != null && allProducers.ContainsKey (tileData)) {
			allProducers [tileData].Remove (this);

			if (allProducers [tileData].Count == 0) {
				allProducers.Remove (tileData);
			}

			if (allProducers.Count == 0) {
				allProducers.Clear ();
			}
		}
	}
	private void SetFilled(bool filled) {
	
			isFilled = filled;

		RefreshSprite ();
	}

	/// <summary>
	/// HP at zero or below shows no tile sprite. The produced sprite shows exactly while the
	/// producer is filled.
	/// </summary>
	private void RefreshSprite() {
		if (Hp > 0) {
			spriteRenderer.sprite = TileProducerData.GetSpriteForHp (Hp);
		} else {
			spriteRenderer.sprite = null;
		}

		producedSprite.enabled = isFilled;
	}

	private void RandomFillProducer() {
        // find the goals needed based on this
        // check for current producer
        // if not enough, randomize

        targetedGoal =  bookKeepingMatchThreeData.GetGoal(TileProducerData.tileToBeProduced);
        if(targetedGoal != null){
            int filled = GetFilledProducerCount(tileData);
            List<TileProducerEntityBehaviour> producers = allProducers[tileData];
            // Producers whose fill type is RANDOM; FILLED and NOT_FILLED ones were already settled
            // in Start.
            List<TileProducerEntityBehaviour> emptyProducers = producers.FindAll((x) => {
                return x.TileProducerEntityData.fillType == TileProducerEntityData.ProducerFillType.RANDOM;
            });

            // Example: goal target 5 with 2 filled gives a need of 3. With 4 RANDOM producers,
            // three distinct ones are picked because each pick is removed from the list. With only
            // 2 RANDOM producers the message is logged and none are filled. A need of zero or less
            // fills none.
            int needed = targetedGoal.target - filled;

            if(emptyProducers.Count > 0){
                if (emptyProducers.Count >= needed) {
                    for (int i = 0; i < needed; i++) {
                        int index = Random.Range(0, emptyProducers.Count);
                        emptyProducers[index].SetFilled(true);
                        emptyProducers.RemoveAt(index);
                    }
                } else {
                    Debug.Log("More Random Fill Tile Producer Needed. Level Not Valid");
                }
            }


        }


	}

	/// <summary>
	/// Counts the filled producers of one kind; 0 when the kind has no registered list.
	/// </summary>
	private static int GetFilledProducerCount(TileData td) {
		if(allProducers.ContainsKey(td)){
			List<TileProducerEntityBehaviour> producers = allProducers[td];
			List<TileProducerEntityBehaviour> filledProducers = producers.FindAll((x) => {
				return x.isFilled;
			});

			return filledProducers.Count;
		} else {
			return 0;
		}
	}

	/// <summary>
	/// Set the tile using specified Tile Data.
	/// </summary>
	/// <param name="tileData">Tile data.</param>
	/// <param name="spriteOnly">If set to <c>true</c> sprite only.</param>
	public override void SetTileData(TileData tileData, bool spriteOnly = false)
	{
		base.SetTileData(tileData, spriteOnly);

        if(useTileDataSprite){
			producedSprite.sprite = TileProducerEntityData.TileProducerData.tileToBeProduced.Sprite;
		}
		
		// New data resets HP from the entity data and notifies listeners before the sprite is
		// redrawn.
		Hp = TileProducerEntityData.Hp;
		
		if (OnHpChanged != null) {
			OnHpChanged.Invoke();
		}

		RefreshSprite ();
	}
	
	protected override void ReadjustDecorationsSortingIndex()
	{
		base.ReadjustDecorationsSortingIndex();
		
		// Keeps the produced sprite one sorting order above the producer's own sprite.
		producedSprite.sortingOrder = spriteRenderer.sortingOrder + 1;
	}
	
	public override void Despawn(TileEntityData despawner, bool selfOnly, bool force = false, bool disappear = true, NeighbourDirection matchDirection = NeighbourDirection.SELF, Tile swapPair = null)
	{
		// A decoration takes the hit and no HP is lost. Otherwise each call removes one HP. With 3
		// HP, the third call reaches zero, runs the base despawn and raises
		// OnCompleteDespawnEvent; earlier calls raise only OnDespawnEvent.
		if (HasDecoration()) {
			RemoveDecoration(despawner);
		} else {
			Hp -= 1;
			
			if (OnHpChanged != null) {
				OnHpChanged.Invoke();
			}
			
			RefreshSprite();
			
			if (Hp <= 0) {
				base.Despawn(despawner, selfOnly, force, disappear, NeighbourDirection.SELF, null);
				
				OnCompleteDespawnEvent.Invoke();
				
			} else {
				OnDespawnEvent.Invoke();
			}
		}
	}
	
	protected override void FireDespawnSignal() {
		//Respawn this tile's entity.
		_goalObjectPool.Respawn(transform, tileData);
		_tileDespawnedSignal.Fire (tileData);
		
		//Respawn the tile produced.
		if (isFilled && tileData.Equals(this.TileProducerData.tileToBeProduced) == false) {
			_goalObjectPool.Respawn(transform, this.TileProducerData.tileToBeProduced);
			_tileDespawnedSignal.Fire (this.TileProducerData.tileToBeProduced);
		}
	}
	
	/// <summary>
	/// True when any goal targets either the producer's data or the tile it produces.
	/// </summary>
	public override bool IsInGoal(List<GoalProgress> progress) {
		int count = progress.Count;
		for (int i = 0; i < count; i++) {
			if (progress [i].goal.dataTarget.Equals (tileData) || progress [i].goal.dataTarget.Equals (this.TileProducerData.tileToBeProduced)) {
				return true;
			}
		}
		
		return false;
	}
}
