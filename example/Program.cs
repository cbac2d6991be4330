/*
 * Prints the hardware profile, drive list, SMART status, refresh rate, gaming settings and GPU
 * load to the console, calling each detector once in turn. A value a detector could not determine
 * comes back as null or NaN. Such values go through Show rather than being printed as empty text.
 */
using System;

namespace BoostPC.Example
{
    /// <summary>
    /// Calls every detector once and prints what each returns; null or NaN prints as unknown.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The null-forgiving mark is there because object.ToString is typed as nullable. The
        /// double.NaN pattern matches a boxed NaN, so a GPU reading of NaN prints as unknown.
        /// </summary>
        private static string Show(object? value) => value is null or double.NaN ? "unknown" : value.ToString()!;

        private static void Main()
        {
            var hw = HardwareDetector.Detect();
            Console.WriteLine($"OS: {hw.OsCaption} {hw.OsVersion}");
            Console.WriteLine($"CPU: {hw.CpuName} ({hw.CpuManufacturer}), {hw.CpuCores} cores, {hw.CpuThreads} threads");
            Console.WriteLine($"GPU: {hw.GpuName} ({hw.GpuVideoProcessor}), driver {hw.GpuDriverVersion} of {hw.GpuDriverDate}, {hw.GpuAdapterRamBytes} bytes");
            Console.WriteLine($"Board: {hw.MotherboardProduct}");
            Console.WriteLine($"BIOS: {hw.BiosVersion}");
            foreach (var m in hw.MemoryModules)
                Console.WriteLine($"Memory module: {Show(m.Locator)}, {m.CapacityBytes} bytes, {Show(m.ConfiguredClockMHz)} MHz");
            Console.WriteLine($"Total memory: {hw.TotalPhysicalMemoryBytes} bytes");

            foreach (var d in DriveInfoDetector.GetDrivesSummary())
                Console.WriteLine($"Drive: {d.Name} · {d.Details}");
            // The verdict is a nullable bool, so an unavailable query prints unknown while the
            // detail text still says why.
            var (smartOk, smartDetail) = DriveHealthDetector.TryGetSmartStatus();
            Console.WriteLine($"SMART: {Show(smartOk)} ({smartDetail})");

            Console.WriteLine($"Refresh rate (Hz): {Show(DisplayDetector.TryGetPrimaryRefreshRateHz())}");
            Console.WriteLine($"HAGS: {Show(GamingSettingsDetector.TryGetHagsEnabled())}");
            Console.WriteLine($"Game Bar: {Show(GamingSettingsDetector.TryGetGameBarEnabled())}");
            Console.WriteLine($"Game DVR: {Show(GamingSettingsDetector.TryGetGameDvrEnabled())}");
            Console.WriteLine($"Game Mode: {Show(GamingSettingsDetector.TryGetGameModeEnabled())}");
            Console.WriteLine($"Memory Integrity: {Show(GamingSettingsDetector.TryGetMemoryIntegrityEnabled())}");

            // GpuMetrics is disposable and TryInitialize runs before the read. Its result is not
            // checked here: a machine without the GPU Engine counter category reads as NaN, which
            // Show prints as unknown.
            using var gpu = new GpuMetrics();
            gpu.TryInitialize();
            Console.WriteLine($"GPU utilization (%): {Show(gpu.GetGpuUtilizationPercent())}");
        }
    }
}
