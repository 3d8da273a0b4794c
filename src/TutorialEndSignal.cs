/*
 * A Zenject signal with no parameters; listeners receive no data.
 */
using Zenject;

public class TutorialEndSignal : Signal<TutorialEndSignal>
{
}
