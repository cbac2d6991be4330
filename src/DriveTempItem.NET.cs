/*
 * Pairs a drive name with a temperature value in degrees Celsius.
 */
namespace BoostPC
{
    public sealed record DriveTempItem(string Name, double TempC);
}
