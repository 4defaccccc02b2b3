using System.Collections.Generic;

namespace SybeRel
{
	/// <summary>
	/// Groups the packages that share one primary language code. The first file added supplies the
	/// set's code and its display name.
	/// </summary>
	class InstallerLanguageSet
	{
		private List<MSIFile> mInstallerFiles;


		public InstallerLanguageSet(MSIFile msi)
		{
			// A null msi is only logged and is still added, so later members that read it throw.
			if (msi == null)
			{
				Logging.Log("Can't create an InstallerLanguageSet with a null InstallerFile");
			}

			mInstallerFiles = new List<MSIFile>();

			mInstallerFiles.Add(msi);
		}


		/// <summary>
		/// Preference order: both codes match, then the primary code, then its first two letters
		/// (FRCA finds FR), then "INT", then any code starting "EN", then the first file. Both
		/// arguments must be non-null.
		/// </summary>
		public MSIFile BestMatchingMSIFile(string languageCode, string secondLanguageCode)
		{
			languageCode=languageCode.ToUpperInvariant();
			secondLanguageCode=secondLanguageCode.ToUpperInvariant();
			

			foreach (MSIFile msi in mInstallerFiles)
			{
				if ((msi.LanguageCode.ToUpperInvariant() == languageCode) && (msi.SecondLanguageCode.ToUpperInvariant()==secondLanguageCode))
				{
					return msi; //exact match of both language codes
				}

			}

			foreach (MSIFile msi in mInstallerFiles)
			{
				if (msi.LanguageCode.ToUpperInvariant() == languageCode)
				{
					return msi; //best-guess, first language code matches and not the second (secondary language not listed in msi name, so may well not be what the user was wanting)
				}
			}

			
			{
				//(e.g. FRCA versus FR)
				languageCode=languageCode.Substring(0,2);

				foreach (MSIFile msi in mInstallerFiles)
				{
					if ((msi.LanguageCode.ToUpperInvariant() == languageCode))
					{
						return msi; //best-guess, first two chars of language code match and not the second (secondary language not listed in msi name, so may well not be what the user was wanting)
					}
				}
			}
			

			





			//we don't have the language, fall back to 'Int':
			foreach (MSIFile msi in mInstallerFiles)
			{
				if ((msi.LanguageCode.ToUpperInvariant() == "INT"))
				{
					return msi;
				}
			}

			//we don't have 'Int', fall back to english:

			foreach (MSIFile msi in mInstallerFiles)
			{
				if ((msi.LanguageCode.ToUpperInvariant().Substring(0,2) == "EN"))
				{
					return msi;
				}
			}



			//we don't have english, we'll just have to pick any old language:
			return mInstallerFiles[0];
			
		}

		public List<MSIFile> InstallerFiles
		{
			get
			{
				return mInstallerFiles;
			}
		}

		public void AddInstallerFile(MSIFile msi)
		{
			// Duplicates and mixed languages are only logged; the file is still added.
			foreach (MSIFile item in mInstallerFiles)
			{
				if (item.Path == msi.Path)
				{
					Logging.Log("Can't add an InstallerFile to a InstallerLanguageSet that already exists in the set!");
				}
				if (item.LanguageCode != msi.LanguageCode)
				{
					Logging.Log("All the MSI files in an InstallerLanguageSet must have the same primary language: you added " + msi.LanguageCode + " to " + item.LanguageCode);
				}
			}



			mInstallerFiles.Add(msi);
		}
		public string PrimaryLanguageCode
		{
			get
			{
				return mInstallerFiles[0].LanguageCode;
			}
		}




		public override string ToString()
		{
			return mInstallerFiles[0].Language;
		}


	}
}
