using System.Collections.Generic;
using UnityEngine;

namespace Fentaza.Dreamscapes.Tutorial
{
	/// <summary>
	/// A swap step of a level's tutorial: the two cells to swap and the cells the swap matches or
	/// highlights, as (column, row) on the board.
	/// </summary>
	[CreateAssetMenu(menuName = "Dreamscapes/Tutorial Data/Swap Tutorial Data", fileName = "Swap Tutorial Data")]
	public class SwapTutorialData : TutorialData
	{
		public bool useSwap = true;
		public Vector2 swapTile1;
		public Vector2 swapTile2;
		public List<Vector2> matchCandidates = new List<Vector2>();
		public List<Vector2> additionalHighlight = new List<Vector2>();
	}
}
