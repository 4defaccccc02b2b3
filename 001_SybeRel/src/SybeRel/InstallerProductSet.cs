using System.Collections.Generic;

namespace SybeRel
{
	/// <summary>
	/// The packages of one product, with one InstallerLanguageSet per primary language code.
	/// </summary>
	class InstallerProductSet
	{
		public List<InstallerLanguageSet> LanguageSets {get;} = new List<InstallerLanguageSet>();

		public void AddInstallerFile(MSIFile msi)
		{
			foreach (InstallerLanguageSet set in LanguageSets)
			{
				if (set.PrimaryLanguageCode == msi.LanguageCode)
				{
					set.AddInstallerFile(msi);
					return;
				}
			}
			LanguageSets.Add(new InstallerLanguageSet(msi));
		}
	}
}
