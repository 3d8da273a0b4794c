/*
 * Zenject signal that carries ExplosionForceData from ExplosionForce to its listeners.
 */
using Zenject;

public class ExplosionForceSignal : Signal<ExplosionForceSignal, ExplosionForceData>
{

}
