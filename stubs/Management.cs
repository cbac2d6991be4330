// Stand-in for Windows on machines without it: WMI (System.Management) answered from the machine
// file's "wmi" part, by namespace and class.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using WindowsStandIn;

namespace System.Management
{
    public class ConnectionOptions
    {
        public TimeSpan Timeout { get; set; }
    }

    public class EnumerationOptions
    {
        public bool ReturnImmediately { get; set; }
        public TimeSpan Timeout { get; set; }
    }

    public class ManagementScope
    {
        public ManagementScope(string path) => Path = path;
        internal string Path { get; }
        public ConnectionOptions Options { get; set; } = new();
    }

    public class ObjectQuery
    {
        public ObjectQuery(string query) => QueryString = query;
        internal string QueryString { get; }
    }

    public class ManagementObject : IDisposable
    {
        private readonly Dictionary<string, object?> _properties;
        internal ManagementObject(Dictionary<string, object?> properties) => _properties = properties;

        /// <summary>A property that the query did not ask for throws, as WMI does.</summary>
        public object? this[string propertyName] => _properties[propertyName];

        public void Dispose() { }
    }

    /// <summary>The instances that a query returned.</summary>
    public class ManagementObjectCollection : List<ManagementObject>, IDisposable
    {
        internal ManagementObjectCollection(IEnumerable<ManagementObject> objects) : base(objects) { }

        public void Dispose() { }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private readonly ManagementScope _scope;
        private readonly ObjectQuery _query;

        public ManagementObjectSearcher(string query) : this(new ManagementScope(@"root\cimv2"), new ObjectQuery(query)) { }

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
        {
            _scope = scope;
            _query = query;
        }

        public EnumerationOptions Options { get; set; } = new();

        /// <summary>
        /// "SELECT a, b FROM Class" yields the class's instances with those properties; a namespace
        /// or class that the file lacks throws, as WMI does for an invalid class.
        /// </summary>
        public ManagementObjectCollection Get()
        {
            var m = Regex.Match(_query.QueryString, @"^\s*SELECT\s+(.+?)\s+FROM\s+(\w+)\s*$", RegexOptions.IgnoreCase);
            var names = m.Groups[1].Value.Split(',', StringSplitOptions.TrimEntries);
            var instances = Machine.Find("wmi", _scope.Path, m.Groups[2].Value)
                            ?? throw new InvalidOperationException($"Invalid class {m.Groups[2].Value} in {_scope.Path}");
            return new ManagementObjectCollection(instances.EnumerateArray()
                .Select(o => new ManagementObject(names.ToDictionary(n => n, n => Machine.Value(Machine.Child(o, n)), StringComparer.OrdinalIgnoreCase))));
        }

        public void Dispose() { }
    }
}
