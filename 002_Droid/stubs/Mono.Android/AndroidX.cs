// Stand-in for AndroidX.Core's FileProvider: a content URI for a file, from the provider that the
// app's manifest declares and the paths of its FILE_PROVIDER_PATHS resource.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;

namespace AndroidX.Core.Content
{
    public class FileProvider
    {
        /// <summary>
        /// content://authority/name/relative-path, for a file under an external-path root of the
        /// provider's paths file.
        /// </summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            XElement provider = Application.Manifest.Descendants("provider")
                .FirstOrDefault(p => (string)p.Attribute(Application.AndroidNs + "authorities") == authority)
                ?? throw new ArgumentException("Couldn't find meta-data for provider with authority " + authority);
            string resource = (string)provider.Element("meta-data").Attribute(Application.AndroidNs + "resource");
            XDocument paths = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "xml", resource.Substring("@xml/".Length) + ".xml"));
            string filePath = Path.GetFullPath(file.ToString());
            foreach (XElement root in paths.Root.Elements("external-path"))
            {
                string rootPath = Path.GetFullPath(Path.Combine(Android.OS.Environment.ExternalStorageDirectory.ToString(), (string)root.Attribute("path")));
                string relative = Path.GetRelativePath(rootPath, filePath);
                if (!relative.StartsWith(".."))
                {
                    return Android.Net.Uri.Parse("content://" + authority + "/" + (string)root.Attribute("name") + "/" + relative);
                }
            }
            throw new ArgumentException("Failed to find configured root that contains " + filePath);
        }
    }
}
