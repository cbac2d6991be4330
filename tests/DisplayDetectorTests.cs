/*
 * Checks that the primary refresh rate is the reported DisplayFrequency, and that a frequency of 0
 * or 1, or no display entry at all, gives null.
 */
using Xunit;

namespace BoostPC.Tests
{
    public class DisplayDetectorTests
    {
        [Theory]
        [InlineData("""{"wmi":{"root\\cimv2":{}},"display":{"DisplayFrequency":144}}""", 144)]
        [InlineData("""{"display":{"DisplayFrequency":1}}""", null)]
        [InlineData("""{"display":{"DisplayFrequency":0}}""", null)]
        [InlineData("""{"wmi":{}}""", null)]
        public void TryGetPrimaryRefreshRateHz_GivesARealRate_AndNullForTheHardwareDefaultOrNoDisplay(string machine, int? hz)
        {
            MachineFile.Write(machine);

            Assert.Equal(hz, DisplayDetector.TryGetPrimaryRefreshRateHz());
        }
    }
}
