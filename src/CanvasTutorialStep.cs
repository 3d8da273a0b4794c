/*
 * Builds a tutorial overlay on a Canvas. For swap-type tutorial data it places a transparent mask
 * prefab over each referenced board tile, then adds an optional scaled extra graphic and an
 * optional extra mask prefab under their own containers. SetTutorial stores the data, clears the
 * containers' children and rebuilds the overlay; HideTutorial clears them and disables the canvas.
 * The SIMULATION region repeats the same build as an editor preview: it positions masks from a
 * computed grid instead of the live board and uses plain Instantiate instead of the DI container.
 * ShowTutorial relies on Awake having cached the Canvas.
 */
using AdvancedInspector;
using UnityEngine;
using Fentaza.Dreamscapes;
using DG.Tweening;
using Zenject;
using Fentaza.Dreamscapes.Tutorial;

public class CanvasTutorialStep : MonoBehaviour
{
	/// <summary>
	/// Used at runtime to instantiate every spawned prefab, so that its injected fields get filled.
	/// </summary>
	[Inject] DiContainer _container = null;
	/// <summary>
	/// Indexed as _board[x][y] to get each tile's world position, so ShowTutorial with swap data
	/// needs a board bound in the container.
	/// </summary>
	[InjectOptional] MatchThreeBoard _board = null; 

	Canvas _canvas = null;
	public TutorialData tutorialData;
	public Transform transparentMaskContainer;
	public GameObject transparentMaskPrefab;
	public Transform additionalGraphicsContainer;
	public Transform additionalMaskContainer;

	[Header("Simulation")]
	public Vector2 centerGridPos;
	public Vector2 gridGap;
	public int col = 9;
	public int row = 9;

	//-----------------------------------------
	void Awake() 
	{
		_canvas = GetComponent<Canvas>();
	}

	void Start ()
	{
		
	}

	/// <summary>
	/// Destroys every child of the mask and graphics containers. The extra mask container may be
	/// unassigned, so it is null-checked.
	/// </summary>
	public void ClearTutorial()
	{		
		TransformExtensionMethods.DestroyChildren(transparentMaskContainer);
		TransformExtensionMethods.DestroyChildren(additionalGraphicsContainer);
		if (additionalMaskContainer != null)
		{
			TransformExtensionMethods.DestroyChildren(additionalMaskContainer);
		}
	}

	/// <summary>
	/// The field is assigned first because ShowTutorial reads it. Clearing before showing keeps
	/// repeated calls from stacking masks.
	/// </summary>
	public void SetTutorial(TutorialData tutorialData)
	{
		this.tutorialData = tutorialData;
		ClearTutorial();
		ShowTutorial();
	}

	void ShowTutorial()
	{
		_canvas.enabled = true;
		// Only SwapTutorialData gets per-tile masks; any other TutorialData gets just the extra
		// graphic and the extra mask.
		if (this.tutorialData is SwapTutorialData)
		{
			SwapTutorialData myTutorial = (SwapTutorialData)this.tutorialData;

			// add transparent mask to the swap tile
			if (myTutorial.useSwap)
			{
                // Tile coordinates are stored as Vector2 and truncated to int for indexing; x
                // selects the outer index.
                SpawnTransparentMask(_board[(int)myTutorial.swapTile1.x][(int)myTutorial.swapTile1.y].transform.position);
                SpawnTransparentMask(_board[(int)myTutorial.swapTile2.x][(int)myTutorial.swapTile2.y].transform.position);
			}

			// add transparent mask to the match candidate tiles
			int matchCandidateCount = myTutorial.matchCandidates.Count;
			for (int i = 0; i < matchCandidateCount; ++i)
			{
				SpawnTransparentMask(_board[(int)myTutorial.matchCandidates[i].x][(int)myTutorial.matchCandidates[i].y].transform.position);
			}

			// add transparent mask to the additional tiles for highlight
			int additionalHighlight = myTutorial.additionalHighlight.Count;
			for (int i = 0; i < additionalHighlight; ++i)
			{
                SpawnTransparentMask(_board[(int)myTutorial.additionalHighlight[i].x][(int)myTutorial.additionalHighlight[i].y].transform.position);
			}
		}

		// create additional Graphics
		if (this.tutorialData.additionalGraphicPrefabScaled != null)
		{
			SpawnAdditionalGraphics(tutorialData.additionalGraphicPrefabScaled);
		}

		// create additional Mask
		SpawnAdditionalMask(false);
	}

	public void HideTutorial()
	{
		ClearTutorial();
		_canvas.enabled = false;
	}

	/// <summary>
	/// isInEditor switches to plain Instantiate without injection and strips the "(Clone)" suffix
	/// from the name. The mask is parented without keeping its world position, then SetWorldPos
	/// places it over the tile.
	/// </summary>
	void SpawnTransparentMask(Vector2 pos, bool isInEditor = false)
	{
		MaskPositionAdjuster newMask = null;
		if (!isInEditor)
		{
			newMask = _container.InstantiatePrefab(transparentMaskPrefab).GetComponent<MaskPositionAdjuster>();
		}
		else
		{
			newMask = Instantiate<GameObject>(transparentMaskPrefab).GetComponent<MaskPositionAdjuster>();
			newMask.gameObject.name = newMask.gameObject.name.Replace("(Clone)", string.Empty);
		}

		newMask.transform.SetParent(transparentMaskContainer, false);
		newMask.SetWorldPos(pos);
	}

	/// <summary>
	/// Same editor and runtime split as SpawnTransparentMask. A null prefab spawns nothing.
	/// </summary>
	void SpawnAdditionalGraphics(GameObject ag, bool isInEditor = false)
	{
		if (ag != null)
		{
			GameObject newAG = null;
			if (!isInEditor)
			{
				newAG = _container.InstantiatePrefab(ag);
			}
			else
			{
				newAG = Instantiate<GameObject>(ag);
				newAG.name = newAG.name.Replace("(Clone)", string.Empty);
			}

			newAG.transform.SetParent(additionalGraphicsContainer, false);
		}
	}

	/// <summary>
	/// Reads its prefab from tutorialData rather than from a parameter, and spawns nothing when the
	/// prefab is null.
	/// </summary>
	void SpawnAdditionalMask(bool isInEditor)
	{
		if (this.tutorialData.additionalMaskPrefabScaled != null)
		{
			GameObject newAG = null;
			if (!isInEditor)
			{
				newAG = _container.InstantiatePrefab(this.tutorialData.additionalMaskPrefabScaled);
			}
			else
			{
				newAG = Instantiate<GameObject>(this.tutorialData.additionalMaskPrefabScaled);
				newAG.name = newAG.name.Replace("(Clone)", string.Empty);
			}

			newAG.transform.SetParent(additionalMaskContainer, false);
		}
	}

	#region SIMULATION

	/// <summary>
	/// Inspector button for previewing the overlay without a running board.
	/// </summary>
	[Inspect(10)]
	public void SimulateTutorialData()
	{
		if (tutorialData != null)
		{
			ClearSimulation();

			// Awake may not have run in edit mode, so the Canvas is fetched here when missing.
			if (_canvas == null)
			{
				_canvas = GetComponent<Canvas>();
			}
			_canvas.enabled = true;

			Vector2 pos = Vector2.zero;
			if (this.tutorialData is SwapTutorialData)
			{
				SwapTutorialData myTutorial = (SwapTutorialData)this.tutorialData;

				// add transparent mask to the swap tile
				if (myTutorial.useSwap)
				{
					pos = GetSpawnPos(myTutorial.swapTile1);
					SpawnTransparentMask(pos, true);

					pos = GetSpawnPos(myTutorial.swapTile2);
					SpawnTransparentMask(pos, true);
				}

				// add transparent mask to the match candidate tiles
				int matchCandidateCount = myTutorial.matchCandidates.Count;
				for (int i = 0; i < matchCandidateCount; ++i)
				{
					pos = GetSpawnPos(myTutorial.matchCandidates[i]);
					SpawnTransparentMask(pos, true);
				}

				// add transparent mask to the additional tiles for highlight
				int additionalHighlight = myTutorial.additionalHighlight.Count;
				for (int i = 0; i < additionalHighlight; ++i)
				{
					pos = GetSpawnPos(myTutorial.additionalHighlight[i]);
					SpawnTransparentMask(pos, true);
				}
			}

			// create additional Graphics
			if (this.tutorialData.additionalGraphicPrefabScaled != null)
			{
				SpawnAdditionalGraphics(tutorialData.additionalGraphicPrefabScaled, true);
			}

			// create additional Mask
			SpawnAdditionalMask(true);
		}
	}

	/// <summary>
	/// Spreads columns evenly around centerGridPos.x. With col 9, gridGap.x 1 and centre 0: x = 0 -
	/// 4 + tile.x, so tile 0 sits at -4 and tile 8 at 4. For y, half the grid height is added as an
	/// absolute value. With row 9 and gridGap.y -1: y = 4 - tile.y, so row 0 is on top.
	/// </summary>
	Vector2 GetSpawnPos(Vector2 tilePos)
	{
		Vector2 pos = Vector2.zero;
		pos.x = centerGridPos.x - gridGap.x * (col - 1) / 2 + gridGap.x * tilePos.x;
		pos.y = centerGridPos.y + Mathf.Abs(gridGap.y * (row - 1) / 2) + gridGap.y * tilePos.y;

		return pos;
	}

	/// <summary>
	/// Only clears the spawned children; the canvas stays enabled.
	/// </summary>
	[Inspect(11)]
	public void ClearSimulation()
	{
		ClearTutorial();
	}

	#endregion
}
