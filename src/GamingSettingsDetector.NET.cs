/*
 * Reads Windows gaming and security switches straight from the registry, each in its own method
 * with no shared state. A method returns true or false only when the value exists as a DWORD,
 * which arrives as int. A missing key or value, another value type, or any exception gives null,
 * so callers can tell unknown from off.
 */
using Microsoft.Win32;

namespace BoostPC
{
    /// <summary>
    /// Detecta configuraciones de gaming del sistema (HAGS, Game Bar, DVR, etc.)
    /// </summary>
    public static class GamingSettingsDetector
    {
        /// <summary>
        /// Detecta si Hardware Accelerated GPU Scheduling está habilitado
        /// </summary>
        public static bool? TryGetHagsEnabled()
        {
            try
            {
                using var key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\GraphicsDrivers");
                // The null-conditional call keeps a missing key from throwing and leaves value
                // null.
                var value = key?.GetValue("HwSchMode");
                
                // Only 2 and 1 are mapped. Any other number falls through to null rather than
                // being read as on or off.
                if (value is int intValue)
                {
                    if (intValue == 2) return true; // 2 = enabled, 1 = disabled
                    if (intValue == 1) return false;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Detecta si Xbox Game Bar está habilitado
        /// </summary>
        public static bool? TryGetGameBarEnabled()
        {
            try
            {
                // Read from the current user's hive, so this result is per user, unlike the
                // machine-wide keys read by the HAGS and Memory Integrity methods.
                using var key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\GameDVR");
                var value = key?.GetValue("AppCaptureEnabled");
                
                if (value is int intValue)
                {
                    // Any nonzero number counts as enabled, and 0 as disabled.
                    return intValue != 0;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Detecta si Game DVR está habilitado
        /// </summary>
        public static bool? TryGetGameDvrEnabled()
        {
            try
            {
                using var key = Registry.CurrentUser.OpenSubKey(@"System\GameConfigStore");
                var value = key?.GetValue("GameDVR_Enabled");
                
                if (value is int intValue)
                {
                    return intValue != 0;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Detecta si Game Mode está habilitado
        /// </summary>
        public static bool? TryGetGameModeEnabled()
        {
            try
            {
                // Returns null when the value was never written, rather than assuming a default
                // state.
                using var key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\GameBar");
                var value = key?.GetValue("AutoGameModeEnabled");
                
                if (value is int intValue)
                {
                    return intValue != 0;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Detecta si Memory Integrity está habilitado (puede afectar performance)
        /// </summary>
        public static bool? TryGetMemoryIntegrityEnabled()
        {
            try
            {
                // A machine-wide key. An access error on opening it lands in the catch and returns
                // null.
                using var key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\DeviceGuard\Scenarios\HypervisorEnforcedCodeIntegrity");
                var value = key?.GetValue("Enabled");
                
                if (value is int intValue)
                {
                    return intValue != 0;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }
    }
}
