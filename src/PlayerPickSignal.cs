/*
 * A Zenject signal that carries one Tile each time it fires.
 */
using Zenject;

public class PlayerPickSignal : Signal<PlayerPickSignal, Tile>
{
}
