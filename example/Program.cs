using System;

namespace Tools
{
    /// <summary>
    /// Prints whether the local shared assembly (first argument) still matches the remote one (second argument).
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Entry point: Example.exe LOCAL.dll REMOTE.dll
        /// </summary>
        public static void Main(string[] args)
        {
            Console.WriteLine(InterfaceHelper.CompareSharedAssemblies(args[0], args[1]));
        }
    }
}
