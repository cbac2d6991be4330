/*
 * Checks how each Win32_DiskDrive instance becomes one entry whose details join type, interface,
 * size and SMART health with a middle dot. The SMART verdict comes from
 * MSStorageDriver_FailurePredictStatus under root\WMI. Disks writes both namespaces, with one
 * healthy status unless told otherwise.
 */
using System.Linq;
using System.Text.Json;
using Xunit;

namespace BoostPC.Tests
{
    public class DriveTests
    {
        private const string Healthy = """ "MSStorageDriver_FailurePredictStatus": [ { "PredictFailure": false } ] """;

        /// <summary>A machine with these Win32_DiskDrive instances and this content of root\WMI.</summary>
        private static void Disks(string disks, string smart = Healthy) =>
            MachineFile.Write($$"""{"wmi":{"root\\cimv2":{"Win32_DiskDrive":{{disks}}},"root\\WMI":{""" + smart + "}}}");

        [Fact]
        public void GetDrivesSummary_ListsEachDiskWithTypeInterfaceSizeAndSmart()
        {
            // Sizes use binary units with one decimal: 1000202273280 / 1024^3 gives 931.5 GB and
            // 500107862016 gives 465.8 GB. The model's surrounding spaces are trimmed for the
            // name.
            Disks("""
                [ { "Model": " Samsung SSD 980 PRO 1TB ", "InterfaceType": "SCSI", "MediaType": "Fixed hard disk media", "Size": 1000202273280 },
                  { "Model": "WDC WD5000", "InterfaceType": "IDE", "MediaType": "Fixed hard disk media", "Size": 500107862016 } ]
                """);

            Assert.Equal(new[]
            {
                new DriveInfoItem("Samsung SSD 980 PRO 1TB", "SSD · SCSI · 931.5 GB · SMART OK"),
                new DriveInfoItem("WDC WD5000", "Fixed · IDE · 465.8 GB · SMART OK")
            }, DriveInfoDetector.GetDrivesSummary());
        }

        /// <summary>
        /// NVMe in the model outranks SSD in the media, and SSD in model or media gives SSD. Media
        /// HDD gives HDD, fixed hard disk media gives Fixed, and with neither known the type is
        /// Drive.
        /// </summary>
        [Theory]
        [InlineData("Samsung SSD 970 EVO Plus NVMe", "SSD", "NVMe")]
        [InlineData("Crucial MX500", "External SSD media", "SSD")]
        [InlineData("ST2000DM008", "HDD", "HDD")]
        [InlineData("ST2000DM008", "Fixed hard disk media", "Fixed")]
        [InlineData(null, null, "Drive")]
        public void GetDrivesSummary_GuessesTheTypeFromModelAndMedia(string? model, string? media, string type)
        {
            Disks($$"""[ { "Model": {{JsonSerializer.Serialize(model)}}, "MediaType": {{JsonSerializer.Serialize(media)}}, "Size": 1024 } ]""");

            // No InterfaceType is given, so that part is left out of the details, and 1024 bytes
            // shows as 1 KB.
            Assert.Equal($"{type} · 1 KB · SMART OK", DriveInfoDetector.GetDrivesSummary().Single().Details);
        }

        [Fact]
        public void GetDrivesSummary_ShowsTheSizeUpToTerabytes_AndNDWhereItIsMissingOrUnreadable()
        {
            // 5629499534213120 is exactly 5120 × 1024^4, so the scale stops at TB rather than
            // going higher. An absent or non-numeric Size shows N/D.
            Disks("""[ { "Size": 3000592982016 }, { "Size": 5629499534213120 }, { }, { "Size": "unreadable" } ]""");

            Assert.Equal(new[] { "2.7 TB", "5120 TB", "N/D", "N/D" },
                DriveInfoDetector.GetDrivesSummary().Select(d => d.Details.Split(" · ")[1]));
        }

        [Fact]
        public void GetDrivesSummary_StopsAtSixDrives()
        {
            // Eight disks go in and six entries are expected back.
            Disks("[" + string.Join(",", Enumerable.Repeat("""{ "Model": "Disk" }""", 8)) + "]");

            Assert.Equal(6, DriveInfoDetector.GetDrivesSummary().Count);
        }

        /// <summary>
        /// One instance predicting failure makes the verdict false, while a non-bool PredictFailure
        /// is ignored. An empty class reads as not available and an absent class as blocked, both
        /// null. The drive list shortens failure to SMART FAIL.
        /// </summary>
        [Theory]
        [InlineData(Healthy, true, "SMART OK", "SMART OK")]
        [InlineData(""" "MSStorageDriver_FailurePredictStatus": [ { "PredictFailure": false }, { "PredictFailure": true } ] """, false, "SMART predicts failure", "SMART FAIL")]
        [InlineData(""" "MSStorageDriver_FailurePredictStatus": [ { "PredictFailure": "yes" } ] """, true, "SMART OK", "SMART OK")]
        [InlineData(""" "MSStorageDriver_FailurePredictStatus": [] """, null, "SMART status not available", "SMART status not available")]
        [InlineData("", null, "SMART query blocked/unavailable", "SMART query blocked/unavailable")]
        public void TryGetSmartStatus_AndTheDriveListShowIt(string smart, bool? ok, string detail, string driveHealth)
        {
            Disks("""[ { "Model": "Disk" } ]""", smart);

            Assert.Equal((ok, detail), DriveHealthDetector.TryGetSmartStatus());
            Assert.EndsWith(" · " + driveHealth, DriveInfoDetector.GetDrivesSummary().Single().Details);
        }
    }
}
