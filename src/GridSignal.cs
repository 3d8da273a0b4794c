/*
 * A Zenject signal that hands each listener the fired GridTile.
 */
using Zenject;

public class GridSignal : Signal<GridSignal, GridTile>
{
}
