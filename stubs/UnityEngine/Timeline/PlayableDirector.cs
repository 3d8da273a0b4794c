// Stand-in for UnityEngine.Playables.PlayableDirector: the type track assets' GatherProperties names.
namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour
    {
    }
}
