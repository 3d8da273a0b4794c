// The start's input and screen commands: click, tap, drag, key, dump.
namespace Host
{
    public static class InputCommands
    {
        /// <summary>Runs the command if it is one of these; false when the verb is not known here.</summary>
        public static bool TryRun(string verb, string rest)
        {
            return false;
        }
    }
}
