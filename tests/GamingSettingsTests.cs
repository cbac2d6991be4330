/*
 * Checks how the gaming settings are read from the registry. Key describes a machine whose
 * registry holds one key with at most one value, and each test asserts the bool or null the
 * matching GamingSettingsDetector method returns. HAGS has its own mapping of HwSchMode, while the
 * other four share a zero-off, nonzero-on rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace BoostPC.Tests
{
    public class GamingSettingsTests
    {
        private const string Hags = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\GraphicsDrivers";

        /// <summary>The four settings that read a DWORD as off when 0 and on otherwise.</summary>
        private static readonly (string Key, string Value, Func<bool?> Read)[] OnOff =
        {
            (@"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Windows\CurrentVersion\GameDVR", "AppCaptureEnabled", GamingSettingsDetector.TryGetGameBarEnabled),
            (@"HKEY_CURRENT_USER\System\GameConfigStore", "GameDVR_Enabled", GamingSettingsDetector.TryGetGameDvrEnabled),
            (@"HKEY_CURRENT_USER\SOFTWARE\Microsoft\GameBar", "AutoGameModeEnabled", GamingSettingsDetector.TryGetGameModeEnabled),
            (@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\DeviceGuard\Scenarios\HypervisorEnforcedCodeIntegrity", "Enabled",
             GamingSettingsDetector.TryGetMemoryIntegrityEnabled)
        };

        /// <summary>A machine whose registry holds this one key, with this one value unless it is null.</summary>
        private static void Key(string key, string name, object? value) =>
            MachineFile.Write(JsonSerializer.Serialize(new
            {
                registry = new Dictionary<string, object>
                {
                    [key] = value is null ? new Dictionary<string, object>() : new Dictionary<string, object> { [name] = value }
                }
            }));

        /// <summary>
        /// Only the numbers 2 and 1 are understood. The number 0, the string "2" and a missing
        /// value all give null, so a string is never parsed.
        /// </summary>
        [Theory]
        [InlineData(2, true)]
        [InlineData(1, false)]
        [InlineData(0, null)]
        [InlineData("2", null)]
        [InlineData(null, null)]
        public void TryGetHagsEnabled_TwoIsOn_OneIsOff_AnyOtherOrMissingValueIsUnknown(object? hwSchMode, bool? expected)
        {
            Key(Hags, "HwSchMode", hwSchMode);

            Assert.Equal(expected, GamingSettingsDetector.TryGetHagsEnabled());
        }

        /// <summary>
        /// Any nonzero number, here 7, counts as on; the string "1" is not converted.
        /// </summary>
        [Theory]
        [InlineData(0, false)]
        [InlineData(7, true)]
        [InlineData("1", null)]
        [InlineData(null, null)]
        public void TheOtherSettings_ZeroIsOff_NonZeroIsOn_AnotherTypeOrMissingValueIsUnknown(object? value, bool? expected)
        {
            // Each pass rebuilds the machine with only that setting's key, so one setting's value
            // cannot reach another's read.
            foreach (var (key, name, read) in OnOff)
            {
                Key(key, name, value);

                Assert.Equal(expected, read());
            }
        }

        [Fact]
        public void EverySetting_IsUnknownWhereItsKeyIsMissing()
        {
            // HwSchMode holding 2 sits under an unrelated key, so a matching name and value
            // elsewhere must not count.
            Key(@"HKEY_CURRENT_USER\Other", "HwSchMode", 2);

            Assert.All(OnOff.Select(s => s.Read).Append(GamingSettingsDetector.TryGetHagsEnabled), read => Assert.Null(read()));
        }
    }
}
