/*
 * Marks whether the game is still downloading or already installed.
 */
namespace launcher.Core.Enums
{
    internal enum E_ApplicationStatus
    {
        eGameDownloading,
        eGameInstalled
    }
}
