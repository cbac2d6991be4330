// Stand-in for Windows on machines without it: the registry (Microsoft.Win32) answered from the
// machine file's "registry" part, whose names are whole key paths such as
// HKEY_CURRENT_USER\System\GameConfigStore.
using System;
using System.Text.Json;
using WindowsStandIn;

namespace Microsoft.Win32
{
    public static class Registry
    {
        public static readonly RegistryKey LocalMachine = new("HKEY_LOCAL_MACHINE");
        public static readonly RegistryKey CurrentUser = new("HKEY_CURRENT_USER");
    }

    public sealed class RegistryKey : IDisposable
    {
        private readonly string _name;

        internal RegistryKey(string name) => _name = name;

        /// <summary>A key that the file lacks gives null.</summary>
        public RegistryKey? OpenSubKey(string name)
        {
            var path = _name + @"\" + name;
            return Machine.Find("registry", path)?.ValueKind == JsonValueKind.Object ? new RegistryKey(path) : null;
        }

        /// <summary>A value that the file lacks gives null; DWORDs come back as int.</summary>
        public object? GetValue(string name) => Machine.Value(Machine.Find("registry", _name, name));

        public void Dispose() { }
    }
}
