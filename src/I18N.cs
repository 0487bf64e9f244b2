using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Globalization;

namespace Talsatec.Internationalisation
{
    /// <summary>
    /// Class providing an easy way to implement internationlisation within an application.
    /// </summary>
    public class I18N
    {
        public string Locale
        {
            get
            {
                return mLocale;
            }
            set
            {
                mLocale = value;
            }
        }

        private string mLocale;

        private List<Language> mLanguages = new List<Language>();

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="languageFile">The XML language file.</param>
        public I18N(Stream languageFile)
        {
            mLocale = CultureInfo.CurrentUICulture.Name;
            this.LoadLanguageFile(languageFile);

        }

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="languageFile">The XML language file.</param>
        /// <param name="locale">The locale to use, e.g. "en-GB".</param>
        public I18N(Stream languageFile, string locale)
        {
            mLocale = locale;
            this.LoadLanguageFile(languageFile);
        }

        /// <summary>
        /// Indexer to find the translation for a given key
        /// </summary>
        /// <param name="key">The key of the translation.</param>
        /// <returns>The translated text.</returns>
        public string this[string key]
        {
            get
            {
                Country c;
                // A locale with a hyphen is split into language and country, e.g. "en-GB" gives
                // "en" and "GB"; a bare "en" uses the language's default country. A locale with
                // more hyphens uses only the first two parts.
                if (mLocale.Contains("-"))
                {
                    string[] parts = mLocale.Split('-');
                    // IndexOf matches the string through the implicit conversion to Language and
                    // IEquatable<Language>; an unlisted language gives -1 and so an empty country,
                    // which holds no keys.
                    int index = mLanguages.IndexOf(parts[0]);
                    c = index < 0 ? new Country() : mLanguages[index][parts[1]];
                }
                else
                {
                    int index = mLanguages.IndexOf(mLocale);
                    c = index < 0 ? new Country() : mLanguages[index].DefaultCountry;
                }
                // Throws when the key is absent; call Contains first to avoid that.
                return c[key];
            }
        }

        /// <summary>
        /// Determines if a given key is used within the language file.
        /// </summary>
        /// <param name="key">The key to look for.</param>
        /// <returns>True if the key is present for the selected locale.</returns>
        public bool Contains(string key)
        {
            Country c;
            if (mLocale.Contains("-"))
            {
                string[] parts = mLocale.Split('-');
                int index = mLanguages.IndexOf(parts[0]);
                c = index < 0 ? new Country() : mLanguages[index][parts[1]];
            }
            else
            {
                int index = mLanguages.IndexOf(mLocale);
                c = index < 0 ? new Country() : mLanguages[index].DefaultCountry;
            }
            return c.Contains(key);
        }

        /// <summary>
        /// Applies the selected locale to the control and all it's children.
        /// </summary>
        /// <param name="control">The control to translate.</param>
        public void Apply(Control control)
        {
            this.Apply(control, true);
        }

        /// <summary>
        /// Applies the selected locale to the control and, optionally, to all it's children.
        /// </summary>
        /// <param name="control">The control to translate.</param>
        /// <param name="applyToChildren">Whether child controls are translated as well.</param>
        public void Apply(Control control, bool applyToChildren)
        {
            Country c;
            if (mLocale.Contains("-"))
            {
                string[] parts = mLocale.Split('-');
                int index = mLanguages.IndexOf(parts[0]);
                c = index < 0 ? new Country() : mLanguages[index][parts[1]];
            }
            else
            {
                int index = mLanguages.IndexOf(mLocale);
                c = index < 0 ? new Country() : mLanguages[index].DefaultCountry;
            }
            Apply(control, applyToChildren, c);
        }

        private void Apply(Control control, bool applyToChildren, Country country)
        {

            // Controls are matched by Name, so only controls whose name appears as a key are
            // changed; the others keep their text.
            if (country.Contains(control.Name))
            {
                control.Text = country[control.Name];
            }
            if (applyToChildren)
            {
                // Recurses through the whole control tree with the same country, so a nested
                // container and its children are translated in one call.
                foreach (Control child in control.Controls)
                {
                    this.Apply(child, true, country);
                }
            }
        }

        private void LoadLanguageFile(Stream languageFile)
        {
            XmlTextReader reader = new XmlTextReader(languageFile);
            // No external entities or DTDs are fetched while the file is read.
            reader.XmlResolver = null;
            reader.WhitespaceHandling = WhitespaceHandling.None;
            // Anything before the root element is skipped; if it is missing, the loop below finds
            // no languages.
            reader.ReadToFollowing("internationalisation");
            // Reloading replaces the previous languages rather than adding to them.
            mLanguages.Clear();
            // Every language element after the root is read in document order; Language.Load
            // leaves the reader inside that element.
            while (reader.ReadToFollowing("language"))
            {
                Language l = new Language();
                l.Load(reader);
                mLanguages.Add(l);
            }

        }
    }
}
