/*
 * Checks that GPU utilization sums the GPU Engine Utilization Percentage instances whose names
 * mark a 3D engine. The sum is capped at 100, and the result is NaN when the category is absent.
 */
using Xunit;

namespace BoostPC.Tests
{
    public class GpuMetricsTests
    {
        private static void Instances(string instances) =>
            MachineFile.Write("""{"counters":{"GPU Engine":{"Utilization Percentage":{""" + instances + "}}}}");

        /// <summary>
        /// Uses the same order as the example program: create, TryInitialize, read, dispose.
        /// </summary>
        private static double ReadOnce()
        {
            using var gpu = new GpuMetrics();
            gpu.TryInitialize();
            return gpu.GetGpuUtilizationPercent();
        }

        [Fact]
        public void GetGpuUtilizationPercent_SumsThe3DInstances_LeavingOtherEnginesOut()
        {
            Instances("""
                "pid_1204_luid_0x0_0xC3E4_phys_0_eng_0_engtype_3D": 37.5,
                "pid_5520_luid_0x0_0xC3E4_phys_0_eng_0_engtype_3D": 4.25,
                "pid_1204_luid_0x0_0xC3E4_phys_0_eng_3_engtype_VideoDecode": 12
                """);

            // 37.5 + 4.25 = 41.75; the VideoDecode instance's 12 is left out.
            Assert.Equal(41.75, ReadOnce());
        }

        [Fact]
        public void GetGpuUtilizationPercent_HoldsTheSumAt100()
        {
            Instances(""" "pid_1_eng_0_engtype_3D": 70, "pid_2_eng_0_engtype_3D": 60 """);

            // 70 + 60 = 130, held at 100.
            Assert.Equal(100, ReadOnce());
        }

        [Fact]
        public void GetGpuUtilizationPercent_IsNaNWithoutTheGpuEngineCategory()
        {
            MachineFile.Write("""{"counters":{}}""");

            Assert.Equal(double.NaN, ReadOnce());
        }
    }
}
