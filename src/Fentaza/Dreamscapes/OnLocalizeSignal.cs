/*
 * Zenject signal carrying the current I2 language, fired by LocalizationSystem on each relocalize.
 */
namespace Fentaza.Dreamscapes
{
	public class OnLocalizeSignal : Zenject.Signal<OnLocalizeSignal, string>
	{ }
}
