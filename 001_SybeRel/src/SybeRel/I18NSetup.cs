/*
 * Looks up the wizard's user-visible strings in an XML resource embedded in the assembly, by item
 * key and by the current language code. GetText loads the document lazily through Init on first
 * use, maps the language code onto a child element name, and falls back to the default child when
 * that language has no entry. Any exception is logged and the item's enum name is returned, so
 * every path of GetText returns a string.
 */
using System;
using System.Globalization;

namespace SybeRel
{
        public enum I18NItems { NextButton, BackButton, EULACheckbox, PleaseSelectLanguage, PleaseSelectSecondaryLanguage, InstallationComplete, PleaseWait, FinishButton};

	class I18NSetup
	{
		
		private bool Loaded=false;
		private System.Xml.XmlDocument doc;
	

		public string LanguageCode
		{
			get
			{
				// Before a language set is picked, the OS UI culture's two-letter name is used
				// (e.g. fr). After that, the set's primary code parsed from the MSI filename is
				// used (e.g. FRCA).
				if (App.PrimaryInstallers.SelectedInstallerLanguageSet==null)
					return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToLowerInvariant();
				return App.PrimaryInstallers.SelectedInstallerLanguageSet.PrimaryLanguageCode;
			}
		}

		private void Init()
		{
			
			bool found=false;
			
			try
			{	
				Logging.Log("LanguageCode initialised to: " + LanguageCode);
				doc=new System.Xml.XmlDocument();

				
				foreach (string item in GetType().Assembly.GetManifestResourceNames())
					{
						// A match at position 0 is rejected, so the resource name must have some
						// prefix before setup.language.xml.
						if (item.IndexOf("setup.language.xml")>0)
						{
						doc.Load(GetType().Assembly.GetManifestResourceStream(item));
							found=true;
							break;
						}
						
					}
				

				
			}
			catch (Exception ex)
			{
				Logging.Log("Error loading language XML file from resources: " +  ex.Message  );
			}

			if (!found)
			{
				Logging.Log("Did not find setup.language.xml!");
			}

			// Set even when loading failed, so Init runs only once. A document that never loaded
			// has no root element, so GetText then ends in its catch and returns the item name.
			Loaded=true;

		}




		public string GetText(I18NItems item)
		{
			if (!Loaded)
				Init();

			try
			{
				
				string langcode=LanguageCode.ToLowerInvariant();

				if (langcode=="engb" || langcode=="enus")
                {
					if (langcode=="engb")
					{
						langcode="default";
					}
                }
				else if (langcode=="en")
				{
						langcode="default";
				}
				else
				{
					// Other codes keep only their first two letters, so FRCA becomes fr. The ar
					// and eu codes are then redirected to engb and es.
					langcode=langcode.Substring(0,2);

					if (langcode=="ar")
					{
						langcode="engb";
					}
					else if (langcode=="eu")
					{
						langcode="es";
					}
				}
			
				

				

				

				// Selects item elements under the root whose key child equals the enum name, e.g.
				// item[key='NextButton']. Only the first match is used.
				string xpath="item[key='" + item.ToString() + "']";
				System.Xml.XmlNodeList nodes=doc.DocumentElement.SelectNodes(xpath);


				if (nodes.Count==0)
				{
					return ""; // key isn't found
				}

				System.Xml.XmlNodeList textnodes=nodes[0].SelectNodes(langcode);
				if (textnodes.Count==0)
				{ // the current language (e.g. 'fr') isn't supported, so fall back to english
					langcode="default";
					textnodes=nodes[0].SelectNodes(langcode);

				}

				if (textnodes.Count==0)
				{
					Logging.Log("No default entry found for: " + item.ToString());
					return item.ToString(); //the English string wasn't found -- should always be English.
				}

				return textnodes[0].InnerText;
			}
			catch (Exception ex)
			{
				Logging.Log("Error in I18N: Item=" + item.ToString() + " " + ex.Message);
				return item.ToString();
			}
			

			
		}

	}



}
