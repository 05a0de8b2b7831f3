// Stand-ins for the localization asset: Language reads a language's strings from an XML file such as
// lang.xml (<languages><English><string name="key">text</string>...), MultiLanguage tells the
// language the machine is set to.
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

public class Language
{
    readonly XElement strings;

    public Language(string path, string language, bool web) => strings = XDocument.Load(path).Root.Element(language);

    public string getString(string name) => strings?.Elements("string").FirstOrDefault(e => (string)e.Attribute("name") == name)?.Value;
}

public class MultiLanguage
{
    public static MultiLanguage instance = new();

    // The UI culture's English name without its region, e.g. "Arabic" under LANG=ar_EG.UTF-8.
    public string currentLang
    {
        get
        {
            var c = CultureInfo.CurrentUICulture;
            if (!c.IsNeutralCulture)
                c = c.Parent;
            return c.Equals(CultureInfo.InvariantCulture) ? "English" : c.EnglishName;
        }
    }
}
