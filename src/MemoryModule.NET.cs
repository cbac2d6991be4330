namespace BoostPC
{
    /// <summary>Línea de memoria instalada (DIMM) vista por WMI Win32_PhysicalMemory.</summary>
    public sealed record MemoryModule(
        string? Locator,
        ulong CapacityBytes,
        uint? ConfiguredClockMHz
    );
}
