/*
 * Declares a Zenject signal that carries no data when fired.
 */
using Zenject;

/// <summary>
/// Naming itself as the type argument makes Fire take no parameters.
/// </summary>
public class EndTurnSignal : Signal<EndTurnSignal>
{
}
