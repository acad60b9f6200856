// Stand-in for ReflectionStudio.Core's Tracer: writes the error to the standard error stream.
using System;

namespace ReflectionStudio.Core.Events
{
    public static class Tracer
    {
        public static void Error(string message, Exception ex)
        {
            Console.Error.WriteLine(ex.Message + Environment.NewLine + message);
        }
    }
}
