/*
 * Exposes a read-only integer health value for anything that has one.
 */
namespace Fentaza.Dreamscapes
{
    public interface IHealth
    {
        int Health { get; }
    }
}
