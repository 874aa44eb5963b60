using System;

namespace Zenvitor.CommUtilities
{
    /// <summary>
    /// Writes each message as one timestamped line to standard error.
    /// </summary>
    public static class Logger
    {
        public static void Error(string message)
        {
            Console.Error.WriteLine("{0:yyyy-MM-dd HH:mm:ss.fff} ERROR {1}", DateTime.Now, message);
        }

        public static void ErrorFormat(string format, params object[] args)
        {
            Error(string.Format(format, args));
        }
    }
}
