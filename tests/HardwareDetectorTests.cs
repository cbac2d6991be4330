/*
 * Checks how HardwareDetector.Detect builds a HardwareProfile from the root\cimv2 classes of a
 * described machine. Strings come from the first instance, trimmed. Numbers pass over zero or
 * missing values to later instances, and every field has a default when its class is absent.
 */
using System;
using Xunit;

namespace BoostPC.Tests
{
    public class HardwareDetectorTests
    {
        private static void Cimv2(string classes) => MachineFile.Write("""{"wmi":{"root\\cimv2":{""" + classes + "}}}");

        [Fact]
        public void Detect_ReadsTheWholeProfile()
        {
            Cimv2("""
                "Win32_OperatingSystem": [ { "Caption": "Windows 11 Pro", "Version": "10.0.22631" } ],
                "Win32_Processor": [ { "Name": " Ryzen 7 ", "Manufacturer": "AuthenticAMD", "NumberOfCores": 8, "NumberOfLogicalProcessors": 16 } ],
                "Win32_VideoController": [ { "Name": "RTX 3070", "DriverVersion": "31.0", "DriverDate": "20240315", "VideoProcessor": "GA104", "AdapterRAM": 4293918720 } ],
                "Win32_BaseBoard": [ { "Manufacturer": "ASUS", "Product": "B550-F" } ],
                "Win32_BIOS": [ { "SMBIOSBIOSVersion": "3002" } ],
                "Win32_PhysicalMemory": [ { "DeviceLocator": "DIMM_A2", "Capacity": 17179869184, "ConfiguredClockSpeed": 3600 },
                                          { "DeviceLocator": "DIMM_B2", "Capacity": "unreadable" } ],
                "Win32_ComputerSystem": [ { "TotalPhysicalMemory": 34282172416 } ]
                """);

            var hw = HardwareDetector.Detect();

            // The board's Manufacturer and Product are joined with a space. hw.MemoryModules is
            // passed back in because record equality compares the list by reference, so the
            // modules are checked separately below.
            Assert.Equal(new HardwareProfile("Windows 11 Pro", "10.0.22631", "Ryzen 7", "AuthenticAMD", 8, 16, "RTX 3070", "31.0",
                "20240315", "GA104", 4293918720, "ASUS B550-F", "3002", hw.MemoryModules, 34282172416), hw);
            // A Capacity that is not a number becomes 0 and a missing ConfiguredClockSpeed becomes
            // null.
            Assert.Equal(new[] { new MemoryModule("DIMM_A2", 17179869184, 3600), new MemoryModule("DIMM_B2", 0, null) }, hw.MemoryModules);
        }

        [Fact]
        public void Detect_GivesTheDefaultsWhenWmiHasNothing()
        {
            MachineFile.Write("{}");

            var hw = HardwareDetector.Detect();

            // Without WMI data the caption falls back to Windows and the version to the runtime's
            // OS version. The names fall back to CPU and GPU, other strings to empty, and numbers
            // to 0.
            Assert.Equal(new HardwareProfile("Windows", Environment.OSVersion.Version.ToString(), "CPU", "", 0, 0, "GPU", "", "", "", 0,
                "", "", hw.MemoryModules, 0), hw);
            Assert.Empty(hw.MemoryModules);
        }

        [Fact]
        public void Detect_NumbersPassOverZeroOrMissingValuesToTheNextInstance_StringsDoNot()
        {
            Cimv2("""
                "Win32_Processor": [ { "Name": " " }, { "Name": "Second", "NumberOfCores": 6, "NumberOfLogicalProcessors": 12 } ],
                "Win32_VideoController": [ { "AdapterRAM": 0 }, { "AdapterRAM": 2147483648 } ],
                "Win32_ComputerSystem": [ { "TotalPhysicalMemory": 0 } ]
                """);

            var hw = HardwareDetector.Detect();

            // The first processor's blank name gives the CPU default rather than Second, while
            // cores and threads come from the second instance. AdapterRAM passes over 0 to reach
            // 2147483648, and a lone 0 for total memory stays 0.
            Assert.Equal(("CPU", 6u, 12u, 2147483648ul, 0ul),
                (hw.CpuName, hw.CpuCores, hw.CpuThreads, hw.GpuAdapterRamBytes, hw.TotalPhysicalMemoryBytes));
        }
    }
}
