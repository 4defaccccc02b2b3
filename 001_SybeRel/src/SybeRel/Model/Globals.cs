/*
 * Static state shared by the windows: the action queue, the closing and success flags, and the
 * string lookup.
 */
using SybeRel;
using System.Collections.Generic;

namespace SybeRel.Model
{

    public class Globals
    {
        public static bool Closing { get; internal set;  } = false;

        public static List<InstallAction> InstallActions;

        public static bool InstallationCompletedSuccessfully { get; internal set; } = false;
        
        internal static I18NSetup i18n;
    }
}
