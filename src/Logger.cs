using System.Diagnostics;

namespace Logging
{
    /// <summary>
    /// Writes each message through Trace, so that the host's listeners decide where it goes.
    /// </summary>
    public static class Logger
    {
        public static void Log(int aMessageNumber, string aText)
        {
            Trace.WriteLine(aMessageNumber + " " + aText);
        }
    }
}
