using System.Runtime.InteropServices;

namespace WindowsInstaller
{
    /// <summary>
    /// The values that MsiQueryProductState returns; Default means installed for this user.
    /// </summary>
    internal enum MsiInstallState : int
    {
    Unknown = -1,
    Advertised = 1,
    Absent = 2,
    Default = 5
    }

    internal static class MsiInterop
    {
        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        internal static extern MsiInstallState MsiQueryProductState(string product);
    }
}
