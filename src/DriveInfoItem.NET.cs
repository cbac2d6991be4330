/*
 * Name plus one formatted description line for a single drive.
 */
namespace BoostPC
{
    public sealed record DriveInfoItem(string Name, string Details);
}
