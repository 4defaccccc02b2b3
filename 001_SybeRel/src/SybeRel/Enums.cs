/*
 * Lists the shared choices: Windows version bands, install action kinds and the wizard steps.
 */
namespace SybeRel
{
	public enum WindowsVersions { WindowsXPOrEarlier, WindowsVista, Windows7, Windows8OrLater};

	public enum InstallActionType { MSIPassive, MSIFullUI , MSIBasic, MSIRequiringNoRestart, UninstallMSI, OpenURL };

	public enum Steps { LanguageSelect, SecondaryLanguageSelect, EULA, Install };


}
