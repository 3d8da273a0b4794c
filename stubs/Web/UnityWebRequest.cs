// Stand-in for UnityEngine.Networking: a placeholder; the game imports the namespace but calls none of it (its downloads go through WWW).
namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
    }
}
