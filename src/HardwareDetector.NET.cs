/*
 * Collects OS, CPU, GPU, board, BIOS and memory facts through WMI and returns them in one
 * HardwareProfile. Each value comes from its own query through helpers that swallow every error,
 * so Detect sees null or zero and substitutes a default. Single-value fields come from the first
 * usable row, so on machines with several processors or video controllers only one is reported.
 * Memory modules are listed one per row.
 */
using System;
using System.Collections.Generic;
using System.Management;

namespace BoostPC
{
    public static class HardwareDetector
    {
        /// <summary>
        /// Attempts to detect common hardware properties using WMI/CIM.
        /// This is best-effort and should never throw; missing values remain null.
        /// </summary>
        public static HardwareProfile Detect()
        {
            // Windows info
            var osCaption = QueryFirstString("SELECT Caption FROM Win32_OperatingSystem", "Caption") ?? "Windows";
            // Falls back to the runtime's own OS version when WMI gives nothing.
            var osVersion = QueryFirstString("SELECT Version FROM Win32_OperatingSystem", "Version") ?? Environment.OSVersion.Version.ToString();

            // CPU
            var cpuName = QueryFirstString("SELECT Name FROM Win32_Processor", "Name") ?? "CPU";
            var cpuManufacturer = QueryFirstString("SELECT Manufacturer FROM Win32_Processor", "Manufacturer") ?? "";
            // Missing counts become 0, so a profile with 0 cores means the query gave nothing, not
            // a real count.
            var cpuCores = QueryFirstUInt("SELECT NumberOfCores FROM Win32_Processor", "NumberOfCores") ?? 0;
            var cpuThreads = QueryFirstUInt("SELECT NumberOfLogicalProcessors FROM Win32_Processor", "NumberOfLogicalProcessors") ?? 0;

            // GPU
            var gpuName = QueryFirstString("SELECT Name FROM Win32_VideoController", "Name") ?? "GPU";
            var gpuDriver = QueryFirstString("SELECT DriverVersion FROM Win32_VideoController", "DriverVersion") ?? "";
            var gpuDriverDate = QueryFirstString("SELECT DriverDate FROM Win32_VideoController", "DriverDate") ?? "";
            var gpuVideoProc = QueryFirstString("SELECT VideoProcessor FROM Win32_VideoController", "VideoProcessor") ?? "";
            // QueryFirstULong skips rows whose value is 0, so the first controller reporting
            // nonzero memory is used.
            var gpuVram = QueryFirstULong("SELECT AdapterRAM FROM Win32_VideoController", "AdapterRAM") ?? 0;

            // Motherboard
            var boardProduct = QueryFirstString("SELECT Manufacturer, Product FROM Win32_BaseBoard", "Manufacturer", "Product") ?? "";
            var biosVersion = QueryFirstString("SELECT SMBIOSBIOSVersion FROM Win32_BIOS", "SMBIOSBIOSVersion") ?? "";

            // RAM
            var modules = QueryMemoryModules();
            var totalMem = QueryFirstULong("SELECT TotalPhysicalMemory FROM Win32_ComputerSystem", "TotalPhysicalMemory") ?? 0;

            return new HardwareProfile(
                OsCaption: osCaption,
                OsVersion: osVersion,
                CpuName: cpuName,
                CpuManufacturer: cpuManufacturer,
                CpuCores: cpuCores,
                CpuThreads: cpuThreads,
                GpuName: gpuName,
                GpuDriverVersion: gpuDriver,
                GpuDriverDate: gpuDriverDate,
                GpuVideoProcessor: gpuVideoProc,
                GpuAdapterRamBytes: gpuVram,
                MotherboardProduct: boardProduct,
                BiosVersion: biosVersion,
                MemoryModules: modules,
                TotalPhysicalMemoryBytes: totalMem
            );
        }

        /// <summary>
        /// Lists every memory module row. A missing or unconvertible capacity becomes 0, while a
        /// missing clock stays null. On an error, the rows added before it are returned.
        /// </summary>
        private static IReadOnlyList<MemoryModule> QueryMemoryModules()
        {
            var list = new List<MemoryModule>();
            try
            {
                using var s = new ManagementObjectSearcher("SELECT DeviceLocator, Capacity, ConfiguredClockSpeed FROM Win32_PhysicalMemory");
                using var results = s.Get();
                foreach (ManagementObject o in results)
                {
                    using var _ = o;
                    var loc = o["DeviceLocator"] as string;
                    var cap = TryToULong(o["Capacity"]);
                    uint? clock = TryToUInt(o["ConfiguredClockSpeed"]);
                    list.Add(new MemoryModule(loc, cap, clock));
                }
            }
            catch { }
            return list;
        }

        /// <summary>
        /// Uses only the first row: non-blank properties are trimmed and joined with a space. If
        /// all of them are blank, it returns null without looking at later rows.
        /// </summary>
        private static string? QueryFirstString(string query, params string[] properties)
        {
            try
            {
                using var s = new ManagementObjectSearcher(query);
                using var results = s.Get();
                foreach (ManagementObject o in results)
                {
                    using var _ = o;
                    var parts = new List<string>();
                    foreach (var p in properties)
                    {
                        var v = o[p] as string;
                        if (!string.IsNullOrWhiteSpace(v)) parts.Add(v.Trim());
                    }
                    if (parts.Count == 0) return null;
                    return string.Join(" ", parts);
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Unlike the string helper, it moves on to later rows until one converts.
        /// </summary>
        private static uint? QueryFirstUInt(string query, string property)
        {
            try
            {
                using var s = new ManagementObjectSearcher(query);
                using var results = s.Get();
                foreach (ManagementObject o in results)
                {
                    using var _ = o;
                    var v = TryToUInt(o[property]);
                    if (v.HasValue) return v.Value;
                }
            }
            catch { }
            return null;
        }

        private static ulong? QueryFirstULong(string query, string property)
        {
            try
            {
                using var s = new ManagementObjectSearcher(query);
                using var results = s.Get();
                foreach (ManagementObject o in results)
                {
                    using var _ = o;
                    var v = TryToULong(o[property]);
                    // A value of 0 counts as absent, because TryToULong also returns 0 for null or
                    // failed conversions.
                    if (v > 0) return v;
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Returns null for a missing value or one that Convert.ToUInt32 rejects, such as a
        /// negative or out-of-range number.
        /// </summary>
        private static uint? TryToUInt(object? v)
        {
            try
            {
                if (v is null) return null;
                return Convert.ToUInt32(v);
            }
            catch { return null; }
        }

        /// <summary>
        /// Returns 0 instead of null, so callers cannot tell a real zero from a missing value.
        /// </summary>
        private static ulong TryToULong(object? v)
        {
            try
            {
                if (v is null) return 0;
                return Convert.ToUInt64(v);
            }
            catch { return 0; }
        }
    }
}
