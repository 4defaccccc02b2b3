using System;
using System.Collections.Generic;
using System.IO;

namespace SybeRel
{
	/// <summary>
	/// One step of the install: an MSI path, a product code to uninstall or a URL to open, as
	/// InstallingWindow runs it.
	/// </summary>
	public class InstallAction
	{
		public InstallActionType Type {get;set;}
		public string CommandLine {get;set;}
		public string DisplayName {get;set;}

		/// <summary>
		/// The chosen package first, then the actions of setup.xml in the folder, if there is one.
		/// An MSI path in setup.xml is relative to the folder.
		/// </summary>
		internal static List<InstallAction> ListFor(MSIFile chosen, string folder)
		{
			List<InstallAction> actions = new List<InstallAction>();
			actions.Add(new InstallAction { Type = InstallActionType.MSIPassive, CommandLine = chosen.Path, DisplayName = chosen.ProductName });

			string setupXml = Path.Combine(folder, "setup.xml");
			if (!File.Exists(setupXml))
			{
				return actions;
			}

			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			doc.Load(setupXml);
			foreach (System.Xml.XmlElement node in doc.DocumentElement.SelectNodes("action"))
			{
				InstallActionType type = (InstallActionType)Enum.Parse(typeof(InstallActionType), node.GetAttribute("type"));
				string commandLine = node.InnerText.Trim();
				if (type != InstallActionType.UninstallMSI && type != InstallActionType.OpenURL)
				{
					commandLine = Path.Combine(folder, commandLine);
				}
				actions.Add(new InstallAction { Type = type, CommandLine = commandLine, DisplayName = node.GetAttribute("name") });
			}
			return actions;
		}
	}
}
