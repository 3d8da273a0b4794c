/*
 * Callback shape that reports success as a flag plus an error string.
 */
namespace Fentaza.Dreamscapes
{
    public delegate void GenericCallback(bool isSuccess, string error);
}
