/*
 * Builds display lines for the physical disks, one per Win32_DiskDrive row, showing the model,
 * guessed type, interface, size and SMART verdict. The SMART check runs once, before the disk
 * query. Its text is attached to every drive because it is not per disk. If the disk query fails,
 * the rows already added are kept, and the list is capped at six.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace BoostPC
{
    public static class DriveInfoDetector
    {
        public static IReadOnlyList<DriveInfoItem> GetDrivesSummary()
        {
            // Obtener estado SMART una vez (feature-detected)
            var (smartOk, smartDetailFromDetector) = DriveHealthDetector.TryGetSmartStatus();

            // Known verdicts get fixed labels. When the verdict is null, the detector's own reason
            // text is shown instead.
            string estadoHealth = smartOk switch
            {
                true => "SMART OK",
                false => "SMART FAIL",
                _ => smartDetailFromDetector
            };

            var lista = new List<DriveInfoItem>();

            try
            {
                // Win32_DiskDrive: modelo, interfaz y tipo de medio
                var scope = new ManagementScope(@"root\cimv2") { Options = { Timeout = TimeSpan.FromSeconds(2) } };
                var query = new ObjectQuery("SELECT Model, InterfaceType, MediaType, Size FROM Win32_DiskDrive");
                using var s = new ManagementObjectSearcher(scope, query)
                {
                    Options = new EnumerationOptions { ReturnImmediately = true, Timeout = TimeSpan.FromSeconds(2) }
                };

                using var results = s.Get();
                foreach (ManagementObject d in results)
                {
                    using var _ = d;
                    string model = (d["Model"] as string)?.Trim();
                    string iface = (d["InterfaceType"] as string)?.Trim();
                    string media = (d["MediaType"] as string)?.Trim();

                    ulong sizeBytes = 0;
                    // A missing or unconvertible size is swallowed and stays 0, which later prints
                    // as N/D.
                    try { if (d["Size"] != null) sizeBytes = Convert.ToUInt64(d["Size"]); } catch { }

                    string tipo = GuessType(model, media);
                    string sizeStr = sizeBytes > 0 ? FormatBytes(sizeBytes) : "N/D";
                    string name = string.IsNullOrWhiteSpace(model) ? "Drive" : model;
                    // Example: an NVMe model on SCSI with 512110190592 bytes gives "NVMe · SCSI ·
                    // 476.9 GB · SMART OK". A blank interface drops its separator.
                    string details = tipo +
                                     (string.IsNullOrWhiteSpace(iface) ? "" : $" · {iface}") +
                                     $" · {sizeStr} · {estadoHealth}";
                    lista.Add(new DriveInfoItem(name, details));
                }
            }
            catch
            {
                // si falla, devolvemos lo que tengamos (posiblemente vacío)
            }

            return lista.Take(6).ToList();
        }

        // ---------------- helpers ----------------
        private static string GuessType(string? model, string? mediaType)
        {
            string m = model ?? string.Empty;
            string mt = mediaType ?? string.Empty;

            // Checks run in order, so NVMe in the model wins over an SSD media type. Matching
            // ignores case, and null inputs become empty strings.
            if (m.Contains("NVME", StringComparison.OrdinalIgnoreCase) ||
                mt.Contains("NVME", StringComparison.OrdinalIgnoreCase))
                return "NVMe";

            if (mt.Contains("SSD", StringComparison.OrdinalIgnoreCase) ||
                m.Contains("SSD", StringComparison.OrdinalIgnoreCase))
                return "SSD";

            if (mt.Contains("HDD", StringComparison.OrdinalIgnoreCase))
                return "HDD";

            if (mt.Contains("Fixed", StringComparison.OrdinalIgnoreCase))
                return "Fixed";

            return "Drive";
        }

        private static string FormatBytes(ulong bytes)
        {
            string[] sizes = { "B", "KB", "MB", "GB", "TB" };
            double len = bytes;
            int order = 0;
            // Divides by 1024 until the value is below 1024 or the unit is TB. For example, 1536
            // bytes gives 1.5 KB, and 1024 gives "1 KB" because the format drops a zero decimal.
            while (len >= 1024 && order < sizes.Length - 1)
            {
                order++;
                len /= 1024.0;
            }
            return $"{len:0.#} {sizes[order]}";
        }
    }
}
