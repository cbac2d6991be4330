/*
 * Measures GPU load by summing the Utilization Percentage counters of every GPU Engine instance
 * whose name marks a 3D engine. Setup runs once: the flag is set before any work, so a failed
 * attempt is not retried. The first NextValue on each counter is discarded because rate counters
 * need two samples. The instance owns the counters and releases them in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace BoostPC
{
    public sealed class GpuMetrics : IDisposable
    {
        private readonly List<PerformanceCounter> _counters = new();
        private bool _initialized;

        public bool TryInitialize()
        {
            // Repeat calls only report whether counters exist; they do not rescan instances.
            if (_initialized) return _counters.Count > 0;
            _initialized = true;

            try
            {
                // Windows 10+: GPU Engine counters
                var cat = new PerformanceCounterCategory("GPU Engine");
                var names = cat.GetInstanceNames();

                // Elegimos instancias 3D de los GPUs
                foreach (var n in names)
                {
                    if (n.Contains("engtype_3D", StringComparison.OrdinalIgnoreCase))
                    {
                        try
                        {
                            var c = new PerformanceCounter("GPU Engine", "Utilization Percentage", n, true);
                            _counters.Add(c);
                        }
                        catch { }
                    }
                }

                // Warm-up
                foreach (var c in _counters)
                {
                    try { c.NextValue(); } catch { }
                }

                return _counters.Count > 0;
            }
            catch
            {
                return false;
            }
        }

        public double GetGpuUtilizationPercent() // devuelve 0..100 o Double.NaN
        {
            if (!_initialized) TryInitialize();
            if (_counters.Count == 0) return double.NaN;

            double sum = 0;
            foreach (var c in _counters)
            {
                // A failing counter is skipped. The sum across engines is clamped, so 60 plus 70
                // reports 100.
                try { sum += c.NextValue(); } catch { }
            }
            return Math.Clamp(sum, 0, 100);
        }

        public void Dispose()
        {
            foreach (var c in _counters)
            {
                try { c.Dispose(); } catch { }
            }
            _counters.Clear();
        }
    }
}
