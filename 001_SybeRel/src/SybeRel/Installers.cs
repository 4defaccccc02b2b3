using System;
using System.IO;
using System.Linq;

namespace SybeRel
{
	/// <summary>
	/// The packages found beside setup.exe and the user's choice among them.
	/// </summary>
	class Installers
	{
		public InstallerProductSet MainInstallerProductSet {get;} = new InstallerProductSet();
		public InstallerLanguageSet SelectedInstallerLanguageSet {get;set;}
		public MSIFile SelectedInstaller {get;set;}

		/// <summary>
		/// The main product's name, shown as the windows' titles.
		/// </summary>
		public string InstallationName
		{
			get
			{
				return MainInstallerProductSet.LanguageSets[0].InstallerFiles[0].ProductName;
			}
		}

		/// <summary>
		/// Reads every *.msi file in the folder; a file whose name is not in the expected pattern
		/// is logged and skipped.
		/// </summary>
		public static Installers FromFolder(string folder)
		{
			Installers installers = new Installers();
			foreach (FileInfo f in new DirectoryInfo(folder).GetFiles("*.msi").OrderBy(f => f.Name, StringComparer.OrdinalIgnoreCase))
			{
				MSIFile msi;
				try
				{
					msi = new MSIFile(f);
				}
				catch (Exception ex)
				{
					Logging.Log("Skipping MSI file whose name isn't in the expected pattern: " + f.Name + " " + ex.Message);
					continue;
				}
				installers.MainInstallerProductSet.AddInstallerFile(msi);
			}
			return installers;
		}
	}
}
