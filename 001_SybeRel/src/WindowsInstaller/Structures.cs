/*
 * Declares Windows Installer enums and a FILETIME struct. FILETIME keeps a 64-bit value as two
 * 32-bit halves, low half first.
 */
using System.Runtime.InteropServices;

namespace WindowsInstaller
{
    internal enum MsiColInfoType
    {
        Names,
        Types
    }

    internal struct FILETIME
    {
        public uint LowDateTime;
        public uint HighDateTime;
    }

    internal enum MsiAssemblyInfo : uint
    {
        NetAssembly = 0,
        Win32Assembly = 1
    }



 

    internal enum MsiCondition : int
    {
    False = 0,
    True = 1,
    None = 2,
    Error = 3
    }

    internal enum MsiAdvertismentOptions : uint
    {

    None =        0,
    Instance =    1

    }

}
