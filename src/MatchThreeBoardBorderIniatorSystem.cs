/*
 * Sets each cell's GridBorder flags from the level layout. Every cell gets outer borders on all
 * four sides. Cells that are not none also get outer corners, inner borders between differing grid
 * data, and inner corners. The board is read as grids[col][row], with row -1 as up. Stepping off
 * the board counts as a border whenever the cell itself exists.
 */
using Zenject;
using UnityEngine;
using Fentaza.Dreamscapes;

[System.Serializable]
public class MatchThreeBoardBorderIniatorSystem : BaseSystem
{
	[Inject]
	private LevelData _newLevelData;
	[Inject]
	private MatchThreeBoard grids;
	public MatchThreeBoardBorderIniatorSystem()
	{
	}

	protected override void ExecuteSystem()
	{
		InitBorders();
	}

	/// <summary>
	/// Cells without a GridBorder are skipped, and none cells get only the outer border flags.
	/// </summary>
	private void InitBorders()
	{
		for(int col = 0; col < _newLevelData.Column; col++)
		{
			for(int row = 0; row < _newLevelData.Row; row++)
			{
				GridBorder gridBorder = grids[col][row].GetComponent<GridBorder>();
				if(gridBorder != null)
				{
					bool isBorderUp = CheckBorder(col, row, 0, -1);
					bool isBorderBottom = CheckBorder(col, row, 0, 1);
					bool isBorderLeft = CheckBorder(col, row, -1, 0);
					bool isBorderRight = CheckBorder(col, row, 1, 0);
					gridBorder.AssignBorder(isBorderUp, isBorderBottom, isBorderLeft, isBorderRight);

					if(!grids[col][row].IsNone())
					{
						// An outer corner needs both of its sides bordered. It is then kept only
						// if the diagonal neighbour is off the board, none or unbordered.
						bool isEdgeTopLeft = isBorderUp ? isBorderLeft : false;
						bool isEdgeTopRight = isBorderUp ? isBorderRight : false;
						bool isEdgeBottomLeft = isBorderBottom ? isBorderLeft : false;
						bool isEdgeBottomRight = isBorderBottom ? isBorderRight : false;
						bool isInnerBorderTop = CheckEdge(col, row, 0, -1);
						bool isInnerBorderBottom = CheckEdge(col, row, 0, 1);
						bool isInnerBorderLeft = CheckEdge(col, row, -1, 0);
						bool isInnerBorderRight = CheckEdge(col, row, 1, 0);

						if(row > 0)
						{
							if(col > 0)
							{
								isEdgeTopLeft = isEdgeTopLeft && (grids[col - 1][row - 1].IsNone() || !grids[col - 1][row - 1].gridData.isBordered);
							}
							if(col < _newLevelData.Column - 1)
							{
								isEdgeTopRight = isEdgeTopRight && (grids[col + 1][row - 1].IsNone() || !grids[col + 1][row - 1].gridData.isBordered);
							}
						}
						if(row < _newLevelData.Row - 1)
						{
							if(col > 0)
							{
								isEdgeBottomLeft = isEdgeBottomLeft && (grids[col - 1][row + 1].IsNone() || !grids[col - 1][row + 1].gridData.isBordered);
							}
							if(col < _newLevelData.Column - 1)
							{
								isEdgeBottomRight = isEdgeBottomRight && (grids[col + 1][row + 1].IsNone() || !grids[col + 1][row + 1].gridData.isBordered);
							}
						}

						gridBorder.AssignEdge(isEdgeTopLeft, isEdgeTopRight, isEdgeBottomLeft, isEdgeBottomRight);
						gridBorder.AssignInnerBorder(isInnerBorderTop, isInnerBorderBottom, isInnerBorderLeft, isInnerBorderRight);

						bool isInnerEdgeTopLeft = CheckEdge(col, row, -1, -1);
						bool isInnerEdgeTopRight = CheckEdge(col, row, 1, -1);
						bool isInnerEdgeBottomLeft = CheckEdge(col, row, -1, 1);
						bool isInnerEdgeBottomRight = CheckEdge(col, row, 1, 1);
						gridBorder.AssignInnerEdge(isInnerEdgeTopLeft, isInnerEdgeTopRight, isInnerEdgeBottomLeft, isInnerEdgeBottomRight, isInnerBorderTop, isInnerBorderBottom, isInnerBorderLeft, isInnerBorderRight);
					}
				}
			}
		}
	}


	/// <summary>
	/// Inside the board, a none cell gets a border facing a real, bordered neighbour, and a real
	/// cell gets one facing a none or unbordered neighbour. Example: a real cell at row 0 checked
	/// with addRow -1 returns true, because its own isBordered is never consulted at the board
	/// edge.
	/// </summary>
	private bool CheckBorder(int col, int row, int addCol, int addRow)
	{
		bool check = false;
		if(row == 0 && addRow < 0 || row == _newLevelData.Row - 1 && addRow > 0 || col == 0 && addCol < 0 || col == _newLevelData.Column - 1 && addCol > 0)
		{
			check = true;
		}

		if(check)
		{
			check = !grids[col][row].IsNone();
		}
		else 
		{
			if(grids[col][row].IsNone())
			{
				check = !grids[col + addCol][row + addRow].IsNone() && grids[col + addCol][row + addRow].gridData.isBordered;
			}
			else
			{
				check = grids[col + addCol][row + addRow].IsNone() || !grids[col + addCol][row + addRow].gridData.isBordered;
			}
		}

		return check;
	}

	/// <summary>
	/// Inside the board, this returns true when the neighbour's gridData differs by !=. It is used
	/// for both straight and diagonal neighbours.
	/// </summary>
	private bool CheckEdge(int col, int row, int addCol, int addRow)
	{
		bool check = false;
		if(row == 0 && addRow < 0 || row == _newLevelData.Row - 1 && addRow > 0 || col == 0 && addCol < 0 || col == _newLevelData.Column - 1 && addCol > 0)
		{
			check = true;
		}

		if(check)
		{
			check = !grids[col][row].IsNone();
		}
		else
		{
			check = grids[col][row].gridData != grids[col + addCol][row + addRow].gridData;
		}

		return check;
	}
}
