using Vellaro.Utilities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Runtime.Serialization;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// Level information for each level
    /// </summary>
    [Serializable]
    [DataContract()]
    public class LevelData
    {
        #region constructors

        /// <summary>
        /// New levels default to a 20-move limit.
        /// </summary>
        public LevelData()
        {
			Rule = RuleType.LIMITED_MOVE;
			RuleLimit = 20;
        }

        #endregion constructors

        #region properties

        /// <summary>
        /// The name of the level
        /// </summary>
        [DataMember]
        public string LevelName {
            get { return levelName; }
            set { levelName = value; }
        }
        private string levelName = "DefaultLevel";

        /// <summary>
        /// The board that will be played on
        /// </summary>
        [JsonProperty("TilePropertiesArray"), DataMember]
        public TileProperties[,] TilePropertiesArray { get; set; }

        /// <summary>
        /// The type of rule being used, such as <see cref="RuleType.LIMITED_MOVE"/> and <see cref="RuleType.LIMITED_TIME"/>
        /// </summary>
        [JsonProperty("RuleType"), DataMember]
        public RuleType Rule { get; set; }

        /// <summary>
        /// The type of goal being used, such as <see cref="GoalType.MATCH_GOAL"/> and <see cref="GoalType.ORDER_DISPATCH"/>
        /// </summary>
        [JsonProperty("GoalType"), DataMember]
        public GoalType Goal { get; set; }

        /// <summary>
        /// The number of columns of this level
        /// </summary>
        public int Column {
            // The board is indexed [column, row]; both accessors throw while TilePropertiesArray
            // is null.
            get {
                return TilePropertiesArray.GetLength(0);
            }
        }

        /// <summary>
        /// The number of rows of this level
        /// </summary>
        public int Row {
            get {
                return TilePropertiesArray.GetLength(1);
            }
        }

        /// <summary>
        /// Get list of <see cref="Goal"/> of the level
        /// </summary>
        /// <returns>List of goal</returns>
        public List<Goal> GetGoals() {
            // One goal per key in toMatchTileIdDict, resolved through TileDataCenter; the
            // dictionary value becomes the target count. Goal order follows dictionary
            // enumeration.
            List<Goal> tempList = new List<Goal>();
			List<string> tempKeyList = new List<string> (toMatchTileIdDict.Keys);
			foreach (string td in tempKeyList) {
				AbstractAssetData tileData = TileDataCenter.Instance.GetData<AbstractAssetData>(td, false);
                Goal tempGoal = new Goal();
                tempGoal.dataTarget = tileData;
                tempGoal.target = toMatchTileIdDict[td];
                tempGoal.goalIcon = tileData.Sprite;
                tempGoal.goalType = tileData.goalType;
                tempList.Add(tempGoal);
            }
            return tempList;
        }

        /// <summary>
        /// List of tiles that will appear in the level.
        /// </summary>
        public List<RandomTileData> RandomTilesList {
            get {
                return randomTileDatas;
            }
        }

        /// <summary>
        /// List of tiles to match in the level for level completion.
        /// When the goal type is <see cref="GoalType.TOTAL_MATCH"/>, the key is used for matching
        /// </summary>
        [JsonProperty("ToMatchTileIds"), DataMember]
        private Dictionary<string, int> toMatchTileIdDict = new Dictionary<string, int>();

        /// <summary>
        /// Returns the live dictionary, so edits change the level's goals.
        /// </summary>
        public Dictionary<string, int> ToMatchTileIdDict {
            get {
                return toMatchTileIdDict;
            }
        }

        public List<AbstractAssetData> TilesToMatch {
            get {
                // Builds a new list on every read, one lookup per goal key.
                List<string> tempKey = toMatchTileIdDict.Keys.ToList();
				List<AbstractAssetData> tempList = new List<AbstractAssetData>();
                for (int i = 0; i < tempKey.Count; i++) {
					tempList.Add(TileDataCenter.Instance.GetData<AbstractAssetData>(tempKey[i], false));
                }
                return tempList;
            }
        }

        /// <summary>
        /// The list of tiles that will appears in the level
        /// </summary>
        [JsonProperty("RandomTileDatas"), DataMember]
        private List<RandomTileData> randomTileDatas = new List<RandomTileData>();

        /// <summary>
        /// Limit for <see cref="RuleType.LIMITED_MOVE"/> or <see cref="RuleType.LIMITED_TIME"/>
        /// </summary>
        [DataMember]
        public int RuleLimit { get; set; }

		/// <summary>
		/// Level threat, it affects monster movement
		/// </summary>
		[JsonProperty("Threat"), DataMember]
		public float threatLevel = 1f;

        /// <summary>
        /// Collection of <see cref="EntityBehaviourData"/> that will be spawned in the level
        /// </summary>
        [DataMember]
        [JsonProperty("SpecialEntities")]
        public List<EntityBehaviourData> specialEntities;

        [DataMember]
        public bool IsHardLevel { get; set; }

        [DataMember]
        public string Description { get; set; }

        #endregion properties

        #region methods
		/// <summary>
		/// Builds the pool to draw from. Unlimited (-1) entries always qualify; limited ones only
		/// when init is false and the limit is above 0, so initial fills never use limited tiles.
		/// SugarRushOnly entries need isWin. Throws on an empty pool.
		/// </summary>
		public List<RandomTileData> GetRandomTileDataList(bool init = false, List<TileData> excludedTile = null, bool isWin = false, bool includeNotMatchable = true) {
			if (randomTileDatas.Count == 0) {
				throw new Exception("No TileData available to get");
			}
			List<RandomTileData> tempList = new List<RandomTileData>();
			int count = randomTileDatas.Count;
			for (int i = 0; i < count; i++) {
				// The limit comes from the first pool entry holding the same TileData, so
				// duplicate entries share that entry's limit.
				int limit = GetTileDataLimit(randomTileDatas[i].TileData);
				if (!isWin && randomTileDatas[i].SugarRushOnly) {
					continue;
				}
				if (limit == -1) {
					tempList.Add(randomTileDatas[i]);
				} else if (!init) {
					if (limit > 0) {
						tempList.Add(randomTileDatas[i]);
					}
				}
			}
			// removing last used tile
			if (excludedTile != null) {
				// Each excluded tile removes at most one entry, matched by dataName.
				int excludedCount = excludedTile.Count;
				for (int h = 0; h < excludedCount; h++) {
					for (int k = 0; k < tempList.Count; k++) {
						if (tempList [k].TileData.Equals (excludedTile [h])) {
							tempList.RemoveAt (k);
							break;
						}
					}
				}
			}
			// removing with matchable property
			if (!includeNotMatchable) {
				// Every non-matchable entry is removed here, as GetRandomMatchableTileData
				// also does.
				for (int k = 0; k < tempList.Count; k++) {
					if (!tempList [k].TileData.matchable) {
						tempList.RemoveAt (k);
						k--;
					}
				}
			}
			return tempList;
		}

		/// <summary>
		/// Get random tile data
		/// </summary>
		/// <returns>The random tile data for now</returns>
		public TileData GetRandomTileData(bool init = false, List<TileData> excludedTile = null, bool isWin = false, bool includeNotMatchable = true) {
			// Returns null when filtering leaves nothing; throws if the chosen entry has no
			// TileData.
			List<RandomTileData> tempList = GetRandomTileDataList (init, excludedTile, isWin, includeNotMatchable);
			int count = tempList.Count;
			if (count > 0) {
				int randomize = MathUtils.RandomRange(0, tempList.Count - 1);
				TileData temp = tempList[randomize].TileData;
				if (!temp) {
					throw new Exception ("No TileData available to get");
				}
				return temp;
			}
			return null;
		}

		/// <summary>
		/// Get random tile that canbe matchable
		/// </summary>
		/// <returns>The random tile data for now</returns>
		public TileData GetRandomMatchableTileData(bool init = false, List<TileData> excludedTile = null, bool isWin = false, bool includeNotMatchable = true) {
			List<RandomTileData> tempList = GetRandomTileDataList (init, excludedTile, isWin, includeNotMatchable);
			int ind = 0;
			// Filters in place, advancing the index only when an entry is kept, so no entry is
			// skipped after a removal.
			while (ind < tempList.Count) {
				if (tempList [ind].TileData.matchable == false) {
					tempList.RemoveAt (ind);
				} else {
					ind++;
				}
			}
			int count = tempList.Count;
			if (count > 0) {
				int randomize = MathUtils.RandomRange(0, tempList.Count - 1);
				TileData temp = tempList[randomize].TileData;
				if (!temp) {
					throw new Exception ("No TileData available to get");
				}
				return temp;
			}
			return null;
		}

		/// <summary>
		/// Get all random tile data limit
		/// </summary>
		/// <returns>The tile data limit.</returns>
		public List<RandomTileData> GetAllTileDataLimit () {
			// Returns the live pool, not a copy; limit edits through it change later draws.
			return randomTileDatas;
		}

        /// <summary>
		/// Get limit how much this tile can be used to be made in a level
        /// </summary>
        /// <param name="tileData">Tile data that will be compared</param>
        /// <returns>-1 will represent infinite limit</returns>
		public int GetTileDataLimit (TileData tileData) {
			// Compared by instance here, unlike the dataName comparison used for excluded tiles. A
			// tile absent from the pool reads as unlimited (-1).
			RandomTileData temp = randomTileDatas.Find (td => td.TileData == tileData);
			if (temp != null) {
				return temp.Limit;
			}
			return -1;
        }

        /// <summary>
		/// Whether the level's random pool holds this tile (by dataName), so more of it can fall in.
        /// </summary>
		public bool RandomContainTileData(TileData tileData) {
			return randomTileDatas.Exists (td => td.TileData != null && td.TileData.Equals (tileData));
        }

        /// <summary>
		/// Set this tile data limit for level play
        /// </summary>
        /// <param name="tileData">Tile data that will be compared</param>
        /// <param name="dataLimit">New Limit</param>
		public void SetTileDataLimit(TileData tileData, int dataLimit) {
			// tileData must be in the pool; otherwise temp is null and this throws.
			RandomTileData temp = randomTileDatas.Find (td => td.TileData == tileData);
			temp.Limit = dataLimit;
        }

        /// <summary>
        /// Add this tile limit for level play
        /// </summary>
        /// <param name="tileData">Tile data that will be compared</param>
        /// <param name="addition">THe new addition of this tile</param>
        public void AddTileDataLimit(TileData tileData, int addition) {
			// Tiles not in the pool are ignored. A negative addition applies only while the limit
			// is above 0 and a positive one only when it is not -1, so unlimited stays unlimited;
			// e.g. 3 + 2 gives 5, while 0 - 1 stays 0.
			RandomTileData temp = randomTileDatas.Find (td => td.TileData == tileData);
			if (temp != null) {
				int preLimit = temp.Limit;
				if (addition < 0) {
					// deduct
					if (preLimit > 0) {
						temp.Limit += addition;
					}
				} else {
					if (preLimit != -1) {
						temp.Limit += addition;
					}
				}
			}
        }

        /// <summary>
        /// Generating new board which always filled with a tile
        /// </summary>
        /// <param name="columns">How many columns this board has</param>
        /// <param name="rows">How many rows this board has</param>
        public void GenerateNewBoard(int columns, int rows, TileData defaultTileData, GridData defaultGridData) {
            // Replaces any existing board.
            TilePropertiesArray = new TileProperties[columns, rows];
            int column = TilePropertiesArray.GetLength(0);
            int row = TilePropertiesArray.GetLength(1);
            for (int i = 0; i < column; i++) {
                for (int j = 0; j < row; j++) {
                    TileEntityData ted = new TileEntityData(defaultTileData);
					ted.Init (defaultTileData);
					ted.col = i;
                    ted.row = j;
                    ted.width = 1;
                    ted.height = 1;

                    GridEntityData ged = new GridEntityData(defaultGridData);
					ged.Init (defaultGridData);
					ged.col = i;
                    ged.row = j;
                    ged.width = 1;
                    ged.height = 1;
                    // Every cell starts random, holding the default tile and grid at 1x1.
                    TilePropertiesArray[i, j] = new TileProperties { Position = new Vector2Int(i, j), TileEntityData = ted, GridEntityData = ged, IsRandom = true };
					// Row 0 cells are the spawners.
					if (j == 0) {
						TilePropertiesArray [i, j].IsSpawner = true;
					}
                }
            }
        }

        /// <summary>
        /// Do clear and fixed up list of <see cref="SpecialEntities"/>
        /// </summary>
        public void InitSpecialTiles() {
            // Discards any existing special entities.
            specialEntities = new List<EntityBehaviourData>();
        }

		/// <summary>
		/// Get Initial Count.
		/// </summary>
		public int GetInitialCount(AbstractAssetData aad) {
			// Counts occurrences on the starting board: one per cell for tiles and grids, one per
			// matching layer for decorations. Any other asset kind stops the scan at the first
			// cell and counts matching specialEntities instead.
			int tempI = 0;
			// loop through tile props
			bool outterBreak = false;
			// With zero columns or rows this loop never runs, so the specialEntities count is
			// never reached.
			for (int i = 0; i < Column; i++) {
				for (int j = 0; j < Row; j++) {
					if (aad is TileData) {
						if (TilePropertiesArray [i, j].TileData.Equals (aad)) {
							tempI++;
						}
					} else if (aad is GridData) {
						if (TilePropertiesArray [i, j].GridData.Equals (aad)) {
							tempI++;
						}
					} else if (aad is TileDecorationData) {
						int tileDecoCount = TilePropertiesArray [i, j].TileDecorationDatas.Count;
						for (int k = 0; k < tileDecoCount; k++) {
							if (TilePropertiesArray[i, j].TileDecorationDatas[k].TileDecorationData.Equals(aad)) {
								tempI++;
							}
						}
					} else if (aad is GridDecorationData) {
						int gridDecoIndex = TilePropertiesArray [i, j].GridDecorationDatas.Count;
						for (int k = 0; k < gridDecoIndex; k++) {
							if (TilePropertiesArray [i, j].GridDecorationDatas [k].GridDecorationData.Equals (aad)) {
								tempI++;
							}
						}
					} else {
						outterBreak = true;
						break;
					}
				}
				if (outterBreak) {
					break;
				}
			}
			if (outterBreak) {
				int specEntCount = specialEntities.Count;
				for (int i = 0; i < specEntCount; i++) {
					if (specialEntities [i].entityData.Equals (aad)) {
						tempI++;
					}
				}
			}
			return tempI;
		}

        #endregion methods
    }
}
