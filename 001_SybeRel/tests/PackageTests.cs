/*
 * Checks how packages are read from their file names. Each test writes empty files with chosen
 * names into a temporary folder of its own, so only the names can drive the results. The tests
 * cover grouping a folder into language sets, the codes and product names taken from a name, and
 * the display names of language codes. They also cover the fallback order when picking a file for
 * a language, the action list built with setup.xml and the default texts of the embedded language
 * file.
 */
using System;
using System.IO;
using System.Linq;
using SybeRel;
using Xunit;

public class PackageTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new class instance for every test, so each test gets a fresh folder, which
    /// Dispose deletes with its contents.
    /// </summary>
    private readonly string folder = Directory.CreateTempSubdirectory("syberel").FullName;

    public void Dispose() => Directory.Delete(folder, true);

    private MSIFile Msi(string name)
    {
        string path = Path.Combine(folder, name);
        File.WriteAllText(path, "");
        return new MSIFile(new FileInfo(path));
    }

    [Fact]
    public void FolderIsReadIntoOneLanguageSetPerPrimaryCode()
    {
        Msi("Reader-ENGB-1.0.msi");
        Msi("Reader-FR-1.0.msi");
        Msi("Reader-FR_DE-1.0.msi");
        // This name has no language code, so the assertions below expect FromFolder to leave it
        // out; readme.txt is never matched by the *.msi search.
        File.WriteAllText(Path.Combine(folder, "Reader.msi"), "");
        File.WriteAllText(Path.Combine(folder, "readme.txt"), "");

        Installers installers = Installers.FromFolder(folder);

        var sets = installers.MainInstallerProductSet.LanguageSets;
        // FR and FR_DE share the primary code FR and form one set; sets keep the order in which
        // their first file is read, which is by name ignoring case.
        Assert.Equal(new[] { "ENGB", "FR" }, sets.Select(s => s.PrimaryLanguageCode));
        Assert.Equal("English (UK)", sets[0].ToString());
        Assert.Equal(new[] { "", "DE" }, sets[1].InstallerFiles.Select(f => f.SecondLanguageCode));
        Assert.Equal("Reader", installers.InstallationName);
    }

    [Fact]
    public void FileNameGivesCodesAndProductName()
    {
        MSIFile audio = Msi("AudioNote-FRCA_ENUS-2.1.msi");
        Assert.Equal("FRCA", audio.LanguageCode);
        Assert.Equal("ENUS", audio.SecondLanguageCode);
        Assert.Equal("Français (Canada)", audio.Language);
        Assert.Equal("Talsatec AudioNote", audio.ProductName);
        Assert.False(audio.IsTalsatecRead);

        // The lower-case code in the name is expected back in upper case, and this product name is
        // expected without the prefix that AudioNote gets.
        MSIFile other = Msi("MyTool-de-3.msi");
        Assert.Equal("DE", other.LanguageCode);
        Assert.Equal("MyTool", other.ProductName);
        Assert.True(Msi("WordReadPlus-EN-1.msi").IsTalsatecRead);
    }

    [Fact]
    public void LanguageFromCodeNamesKnownCodesOnly()
    {
        Assert.Equal("Deutsch", MSIFile.LanguageFromCode("DE"));
        Assert.Equal("English (US)", MSIFile.LanguageFromCode("ENUS"));
        Assert.Equal("Default", MSIFile.LanguageFromCode(""));
        // The lookup is case-sensitive: "de" falls back to Default although "DE" names a language.
        Assert.Equal("Default", MSIFile.LanguageFromCode("de"));
    }

    [Fact]
    public void BestMatchingMSIFileFallsBackInOrder()
    {
        // Each added file must win over the previous best: a lone file wins even without a match,
        // ENUS beats another language, INT beats ENUS, FR beats INT for the request frca, the
        // exact FRCA beats FR, and FRCA_DE, which also matches the second code, beats FRCA.
        // Request codes are in lower case yet still match upper-case file codes.
        MSIFile first = Msi("Tool-DA-1.msi");
        var set = new InstallerLanguageSet(first);
        Assert.Same(first, set.BestMatchingMSIFile("sv", ""));

        MSIFile en = Msi("Tool-ENUS-1.msi");
        set.AddInstallerFile(en);
        Assert.Same(en, set.BestMatchingMSIFile("sv", ""));

        MSIFile international = Msi("Tool-INT-1.msi");
        set.AddInstallerFile(international);
        Assert.Same(international, set.BestMatchingMSIFile("sv", ""));

        MSIFile fr = Msi("Tool-FR-1.msi");
        set.AddInstallerFile(fr);
        Assert.Same(fr, set.BestMatchingMSIFile("frca", "de"));

        MSIFile frca = Msi("Tool-FRCA-1.msi");
        set.AddInstallerFile(frca);
        Assert.Same(frca, set.BestMatchingMSIFile("frca", "de"));

        MSIFile frcaDe = Msi("Tool-FRCA_DE-1.msi");
        set.AddInstallerFile(frcaDe);
        Assert.Same(frcaDe, set.BestMatchingMSIFile("frca", "de"));
    }

    [Fact]
    public void SetupXmlActionsFollowTheChosenPackage()
    {
        MSIFile chosen = Msi("Reader-ENGB-1.0.msi");
        File.WriteAllText(Path.Combine(folder, "setup.xml"),
            "<setup><action type=\"UninstallMSI\" name=\"Old reader\">{1234}</action>" +
            "<action type=\"MSIBasic\" name=\"Voices\">voices.msi</action>" +
            "<action type=\"OpenURL\" name=\"Register\">http://localhost/register</action></setup>");

        var actions = InstallAction.ListFor(chosen, folder);

        Assert.Equal(new[] { InstallActionType.MSIPassive, InstallActionType.UninstallMSI, InstallActionType.MSIBasic, InstallActionType.OpenURL }, actions.Select(a => a.Type));
        // UninstallMSI and OpenURL text is kept as written, while the MSIBasic path is joined to
        // the folder.
        Assert.Equal(new[] { chosen.Path, "{1234}", Path.Combine(folder, "voices.msi"), "http://localhost/register" }, actions.Select(a => a.CommandLine));
        Assert.Equal(new[] { "Reader", "Old reader", "Voices", "Register" }, actions.Select(a => a.DisplayName));

        File.Delete(Path.Combine(folder, "setup.xml"));
        Assert.Single(InstallAction.ListFor(chosen, folder));
    }

    [Fact]
    public void LanguageFileHasADefaultTextForEveryItem()
    {
        var assembly = typeof(MSIFile).Assembly;
        // Exactly one resource name must contain setup.language.xml, and it must not begin with
        // it.
        string name = assembly.GetManifestResourceNames().Single(n => n.IndexOf("setup.language.xml") > 0);
        var doc = new System.Xml.XmlDocument();
        doc.Load(assembly.GetManifestResourceStream(name));

        foreach (I18NItems item in Enum.GetValues(typeof(I18NItems)))
        {
            var node = doc.DocumentElement.SelectSingleNode("item[key='" + item + "']/default");
            Assert.False(string.IsNullOrEmpty(node?.InnerText), item + " has no default text");
        }
        Assert.Equal("I accept the terms of the license agreement", doc.DocumentElement.SelectSingleNode("item[key='EULACheckbox']/enus").InnerText);
    }
}
