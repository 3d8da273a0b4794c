// Stand-in for UnityEngine.GameObject (shell; the Unity stand-in fills it).
namespace UnityEngine
{
    public class GameObject
    {
    }
}
