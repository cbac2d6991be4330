using System.IO;

// Every test rewrites the one machine file, so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace BoostPC.Tests
{
    /// <summary>
    /// Writes machine.json in the current directory, which the Windows stand-in reads on every call.
    /// </summary>
    internal static class MachineFile
    {
        public static void Write(string json) => File.WriteAllText("machine.json", json);
    }
}
