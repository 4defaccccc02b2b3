/*
 * Describes one MSI package by parsing its filename. The first part names the product; the second
 * holds a primary language code and an optional secondary one. The constructor sets the codes, a
 * display language from LanguageFromCode, a product name and the IsTalsatecRead flag, which the
 * language windows use to group and choose packages. Both language codes are kept upper-case.
 */
using System;
using System.IO;

namespace SybeRel
{
	class MSIFile
	{
		public string Path {get;set;}
		public string Language {get;set;}
		private string mLanguageCode;
		public string LanguageCode
		{
			get
			{
				return mLanguageCode;
			}
		}


		private string mSecondLanguageCode;
		public string SecondLanguageCode
		{
			get
			{
				return mSecondLanguageCode;
			}
		}


		private string mProductName;
		public string ProductName
		{
			get
			{
				return mProductName;
			}
		}

		private bool mIsTalsatecRead;
		public bool IsTalsatecRead
		{
			get
			{
				return mIsTalsatecRead;
			}
		}

		

		/// <summary>
		/// Lists show the display language, e.g. Deutsch for the code DE.
		/// </summary>
		public override string ToString()
		{
			if (Language == null)
			{
				Logging.Log("Got null in this.Language");
			}
			return Language;
		}

		/// <summary>
		/// Matching is exact and case-sensitive against upper-case codes, e.g. FRCA gives Français
		/// (Canada). Any other code, including an empty secondary code, is logged and yields
		/// Default, never an empty string.
		/// </summary>
		public static string LanguageFromCode(string code)
		{
			switch (code)
			{

				case ("AR"):
					{
						return "العربية";
					}
				case ("CA"):
					{
						return "català";
					}
				case ("CZ"):
					{
						return "Čeština";
					}
				case ("DA"):
					{
						return "Dansk";
					}
				case ("DE"):
					{
						return "Deutsch";
					}
				case ("EN"):
					{
						return "English";
					}
				case ("ENGB"):
					{
						return "English (UK)";
					}
				case ("ENUS"):
					{
						return "English (US)";
					}
				

				case ("ES"):
					{
						return "Español (España)";
					}
				
				case ("ESMX"):
					{
						return "Español (México)";
					}
				
				case ("EU"):
					{
						return "Euskal";
					}
				case ("FI"):
					{
						return "suomi";
					}
				case ("FR"):
					{
						return "Français (France)";
					}
				
				case ("FRCA"):
					{
						return "Français (Canada)";
					}
				
				case ("IT"):
					{
						return "Italiano";
					}
				case ("KO"):
					{
						return "한국어";
					}
				case ("NL"):
					{
						return "Nederlands";
					}
				case ("NLBE"):
					{
						return "Belgisch-Nederlands";
					}
				case ("NO"):
					{
						return "norsk";
					}
				case ("PL"):
					{
						return "Polski";
					}
				case ("PT"):
					{
						return "Português";
					}
				
				case ("SV"):
					{
						return "svenska";
					}
				

				default:
                    {
						Logging.Log("Switch doesn't account for language code found: update setup.exe. Or filename isn't in pattern expected (which is productname_language_version). LanguageCode=" + code);
						return "Default";
                    }
                
            
            
            }
			

		}




        public MSIFile(FileInfo f)
        {
            Path = f.FullName;
            string filename = f.Name;

           
            // Part 0 (split on App.HYPHEN) names the product, and part 1, split on App.UNDERSCORE,
            // gives the codes. For example, FR and CA joined by App.UNDERSCORE yield LanguageCode
            // FR and SecondLanguageCode CA.
            string[] filenameParts = filename.ToUpperInvariant().Split(App.HYPHEN);
            string[] filenamePartsLang = filenameParts[1].Split(App.UNDERSCORE);

           

            mLanguageCode = filenamePartsLang[0];

            // An empty code comes from a part 1 that begins with the App.UNDERSCORE separator. It
            // is only logged, and LanguageFromCode then returns Default.
            if (mLanguageCode.Length == 0)
            {
                Logging.Log("Could not parse MSI filename in InstallerFile constructor: " + filename);
            }

            Language = LanguageFromCode(mLanguageCode);
            
            if (Language.Length==0)
			{
				Logging.Log("Failed to work out Language for LanguageCode:"  + mLanguageCode);
			}



			// Only the second sub-part becomes the secondary code; any further sub-parts are
			// ignored.
			if (filenamePartsLang.Length>1)
			{
				mSecondLanguageCode = filenamePartsLang[1];
			}
			else
			{
				mSecondLanguageCode = "";
			}

            // Matched upper-case against known product prefixes; five of them set IsTalsatecRead.
            switch (filename.ToUpperInvariant().Split(App.HYPHEN)[0])
            {
				
				


				// IsTalsatecRead decides whether the language windows skip the licence step.
				case ("CLAROREADPRO"):
                    {
                        mProductName = "TalsatecRead Pro";
						mIsTalsatecRead=true;
                        break;
                    }

				case ("CLAROREADPLUS"):
					{
						mProductName = "TalsatecRead Plus";
						mIsTalsatecRead=true;
						break;
					}
				case ("CLAROREAD"):
					{
						mProductName = "TalsatecRead Standard";
						mIsTalsatecRead=true;
						break;
					}
				
				case ("CLAROREADSE"):
					{
						mProductName = "TalsatecRead SE";
						mIsTalsatecRead=true;
						break;
					}
				case ("WORDREADPLUS"):
					{
						mProductName = "WordRead Plus";
						mIsTalsatecRead=true;
						break;
					}
				case ("AUDIONOTE"):
					{
						mProductName = "Talsatec AudioNote";
						mIsTalsatecRead=false;
						break;
					}
				
				case ("CLAROCAPTURE"):
					{
						mProductName = "TalsatecCapture";
						mIsTalsatecRead=false;
						break;
					}
				case ("CLAROVOICESETUP"):
					{
						mProductName = "Talsatec Voice Setup";
						mIsTalsatecRead=false;
						break;
					}
				
				case ("SCREENRULER"):
					{
						mProductName = "ScreenRuler";
						mIsTalsatecRead=false;
						break;
					}
				
				case ("SAVETOVIDEO"):
					{
						mProductName = "Save to Video";
						mIsTalsatecRead=false;
						break;
					}
				
				default:
					{
						
						// Unknown products keep the first part in its original case, because it is
						// split from filename and not from the upper-cased copy.
						mProductName = filename.Split(App.HYPHEN)[0];
						mIsTalsatecRead=false;
						break;
					}
				
				
				


             }

           

        }



    }

}
