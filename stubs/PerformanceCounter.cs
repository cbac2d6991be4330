// Stand-in for Windows on machines without it: performance counters (System.Diagnostics) answered
// from the machine file's "counters" part, by category, counter and instance.
using System.Linq;
using WindowsStandIn;

namespace System.Diagnostics
{
    public sealed class PerformanceCounterCategory
    {
        private readonly string _name;

        public PerformanceCounterCategory(string categoryName) => _name = categoryName;

        /// <summary>The instances of all the category's counters; a category that the file lacks throws, as Windows does.</summary>
        public string[] GetInstanceNames()
        {
            var category = Machine.Find("counters", _name) ?? throw new InvalidOperationException($"Category {_name} does not exist.");
            return category.EnumerateObject().SelectMany(c => c.Value.EnumerateObject().Select(i => i.Name)).Distinct().ToArray();
        }
    }

    public sealed class PerformanceCounter : IDisposable
    {
        private readonly string _category, _counter, _instance;

        public PerformanceCounter(string categoryName, string counterName, string instanceName, bool readOnly)
        {
            _category = categoryName;
            _counter = counterName;
            _instance = instanceName;
        }

        /// <summary>The instance's value in the file now; one that the file lacks throws.</summary>
        public float NextValue() => Machine.Find("counters", _category, _counter, _instance)?.GetSingle()
                                    ?? throw new InvalidOperationException($"Instance {_instance} does not exist in category {_category}.");

        public void Dispose() { }
    }
}
