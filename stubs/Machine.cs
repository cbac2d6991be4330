// Stand-in for Windows on machines without it: the machine file that every other part answers from.
using System;
using System.IO;
using System.Text.Json;

namespace WindowsStandIn
{
    /// <summary>
    /// The machine file (BOOSTPC_MACHINE, else machine.json in the current directory), read afresh
    /// on every call; names match whatever their case, as on Windows.
    /// </summary>
    internal static class Machine
    {
        /// <summary>Follows the names down from the file's root; null where one is missing.</summary>
        public static JsonElement? Find(params string[] path)
        {
            var file = Environment.GetEnvironmentVariable("BOOSTPC_MACHINE") ?? "machine.json";
            JsonElement? e = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
            foreach (var name in path) e = Child(e, name);
            return e;
        }

        public static JsonElement? Child(JsonElement? e, string name)
        {
            if (e?.ValueKind != JsonValueKind.Object) return null;
            foreach (var p in e.Value.EnumerateObject())
                if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)) return p.Value;
            return null;
        }

        /// <summary>true/false as bool, whole numbers as int where they fit and long where not, other numbers as double.</summary>
        public static object? Value(JsonElement? e) => e?.ValueKind switch
        {
            JsonValueKind.True => true,
            JsonValueKind.False => false,
            JsonValueKind.String => e.Value.GetString(),
            JsonValueKind.Number when e.Value.TryGetInt32(out var i) => i,
            JsonValueKind.Number when e.Value.TryGetInt64(out var l) => l,
            JsonValueKind.Number => e.Value.GetDouble(),
            _ => null
        };
    }
}
