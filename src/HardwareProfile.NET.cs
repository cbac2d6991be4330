using System.Collections.Generic;

namespace BoostPC
{
    /// <summary>Perfil de hardware de la máquina tal como lo arma HardwareDetector.Detect().</summary>
    public sealed record HardwareProfile(
        string OsCaption,
        string OsVersion,
        string CpuName,
        string CpuManufacturer,
        uint CpuCores,
        uint CpuThreads,
        string GpuName,
        string GpuDriverVersion,
        string GpuDriverDate,
        string GpuVideoProcessor,
        ulong GpuAdapterRamBytes,
        string MotherboardProduct,
        string BiosVersion,
        IReadOnlyList<MemoryModule> MemoryModules,
        ulong TotalPhysicalMemoryBytes
    );
}
