/*
 * Reads the current refresh rate of the display that the calling thread runs on. It calls the
 * Win32 EnumDisplaySettings function with a managed copy of the DEVMODE structure, sized before
 * the call. A failed call, an exception or a placeholder rate gives null instead of a number.
 */
using System.Runtime.InteropServices;

namespace BoostPC
{
    public static class DisplayDetector
    {
        /// <summary>
        /// Mode number that asks EnumDisplaySettings for the settings in effect now, instead of a
        /// numbered entry from the mode list.
        /// </summary>
        private const int ENUM_CURRENT_SETTINGS = -1;

        /// <summary>
        /// Managed copy of the Win32 device mode record. Fields are declared in native order
        /// because marshaling copies them by position. Only dmSize is set going in, and only
        /// dmDisplayFrequency is read back here.
        /// </summary>
        private struct DEVMODE
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmDeviceName;
            public short dmSpecVersion;
            public short dmDriverVersion;
            public short dmSize;
            public short dmDriverExtra;
            public int dmFields;
            public int dmPositionX;
            public int dmPositionY;
            public int dmDisplayOrientation;
            public int dmDisplayFixedOutput;
            public short dmColor;
            public short dmDuplex;
            public short dmYResolution;
            public short dmTTOption;
            public short dmCollate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmFormName;
            public short dmLogPixels;
            public int dmBitsPerPel;
            public int dmPelsWidth;
            public int dmPelsHeight;
            public int dmDisplayFlags;
            public int dmDisplayFrequency;
            public int dmICMMethod;
            public int dmICMIntent;
            public int dmMediaType;
            public int dmDitherType;
            public int dmReserved1;
            public int dmReserved2;
            public int dmPanningWidth;
            public int dmPanningHeight;
        }

        [DllImport("user32.dll", CharSet = CharSet.Ansi)]
        private static extern bool EnumDisplaySettings(string deviceName, int modeNum, ref DEVMODE devMode);

        public static int? TryGetPrimaryRefreshRateHz()
        {
            try
            {
                var mode = new DEVMODE();
                // Sets dmSize to the marshaled size of this layout. The API reads it to tell which
                // version of the structure it was handed.
                mode.dmSize = (short)Marshal.SizeOf(typeof(DEVMODE));

                // A null device name selects the display of the calling thread. A false return
                // means nothing was filled in, so null is returned.
                if (!EnumDisplaySettings(null, ENUM_CURRENT_SETTINGS, ref mode))
                    return null;

                var hz = mode.dmDisplayFrequency;
                // A frequency of 0 or 1 means hardware default, not a real rate, so only values
                // above 1 are returned.
                return hz > 1 ? hz : null;
            }
            catch
            {
                return null;
            }
        }
    }
}
