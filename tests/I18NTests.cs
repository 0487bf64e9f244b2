/*
 * Tests with xUnit how I18N picks text for a locale out of an XML language file and copies that
 * text onto Windows Forms controls by their names. Each test builds its own I18N from a new
 * in-memory copy of the file, so a locale change in one test never reaches another. The expected
 * results show a missing or unknown country falling back to the language's default country, an
 * absent language or key throwing on lookup, and a locale change carrying through to Contains and
 * Apply.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Talsatec.Internationalisation;
using Xunit;

namespace Talsatec.Internationalisation.Tests
{
    public class I18NTests
    {
        /// <summary>
        /// English has two countries with GB as default, and only German has helpButton, so tests
        /// can tell country text, default-country fallback and keys missing from one locale apart.
        /// </summary>
        private const string LanguageFile =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
            "<internationalisation>\n" +
            "  <language code=\"en\" defaultcountry=\"GB\">\n" +
            "    <country code=\"GB\">\n" +
            "      <item key=\"MainForm\">Colour</item>\n" +
            "      <item key=\"okButton\">OK</item>\n" +
            "    </country>\n" +
            "    <country code=\"US\">\n" +
            "      <item key=\"MainForm\">Color</item>\n" +
            "      <item key=\"okButton\">Okay</item>\n" +
            "    </country>\n" +
            "  </language>\n" +
            "  <language code=\"de\" defaultcountry=\"DE\">\n" +
            "    <country code=\"DE\">\n" +
            "      <item key=\"MainForm\">Farbe</item>\n" +
            "      <item key=\"okButton\">Gut</item>\n" +
            "      <item key=\"helpButton\">Hilfe</item>\n" +
            "    </country>\n" +
            "  </language>\n" +
            "</internationalisation>\n";

        /// <summary>
        /// Inside this class the name hides System.IO.File; each call gives a new UTF-8 stream,
        /// matching the declared encoding.
        /// </summary>
        private static Stream File(string xml)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(xml));
        }

        [Fact]
        public void IndexerFindsTheTextOfTheLocale()
        {
            Assert.Equal("Color", new I18N(File(LanguageFile), "en-US")["MainForm"]);
            // "en" names no country and the file has no AU, so both are expected to take the GB
            // text from defaultcountry.
            Assert.Equal("Colour", new I18N(File(LanguageFile), "en")["MainForm"]);
            Assert.Equal("Colour", new I18N(File(LanguageFile), "en-AU")["MainForm"]);
            Assert.Equal("Farbe", new I18N(File(LanguageFile), "de")["MainForm"]);
        }

        [Fact]
        public void LocaleDefaultsToTheCurrentUICulture()
        {
            // The UI culture is thread state, so it is saved and restored in finally to keep it
            // from leaking into other tests on the same thread.
            CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                I18N i18n = new I18N(File(LanguageFile));
                Assert.Equal("en-US", i18n.Locale);
                Assert.Equal("Okay", i18n["okButton"]);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = saved;
            }
        }

        [Fact]
        public void ContainsTellsWhetherTheLocaleHasTheKey()
        {
            I18N i18n = new I18N(File(LanguageFile), "en-GB");
            Assert.True(i18n.Contains("okButton"));
            Assert.False(i18n.Contains("helpButton"));
        }

        [Fact]
        public void ChangingLocaleChangesLookupsContainsAndApply()
        {
            I18N i18n = new I18N(File(LanguageFile), "en-GB");
            i18n.Locale = "de-DE";
            Assert.Equal("Gut", i18n["okButton"]);
            Assert.True(i18n.Contains("helpButton"));
            using (Form form = new Form())
            {
                form.Name = "MainForm";
                i18n.Apply(form);
                Assert.Equal("Farbe", form.Text);
            }
        }

        [Fact]
        public void ApplySetsTextByNameThroughTheControlTree()
        {
            I18N i18n = new I18N(File(LanguageFile), "en-GB");
            using (Form form = new Form())
            {
                form.Name = "MainForm";
                Panel panel = new Panel();
                panel.Name = "panel";
                panel.Text = "unchanged";
                Button button = new Button();
                button.Name = "okButton";
                button.Text = "placeholder";
                panel.Controls.Add(button);
                form.Controls.Add(panel);

                // With false only the form itself is expected to change, so the nested button
                // keeps its placeholder until the default call below walks through the panel.
                i18n.Apply(form, false);
                Assert.Equal("Colour", form.Text);
                Assert.Equal("placeholder", button.Text);

                i18n.Apply(form);
                Assert.Equal("OK", button.Text);
                // No item has the key "panel", so its text is left alone.
                Assert.Equal("unchanged", panel.Text);
            }
        }

        [Fact]
        public void ItemTextHasItsEntitiesResolved()
        {
            // An unescaped ">" is legal in XML text, while "&amp;" must decode to a single "&".
            I18N i18n = new I18N(File(
                "<internationalisation><language code=\"en\" defaultcountry=\"GB\"><country code=\"GB\">" +
                "<item key=\"next\">Next ></item><item key=\"fish\">Fish &amp; Chips</item>" +
                "<item key=\"okButton\">&amp;OK</item>" +
                "</country></language></internationalisation>"), "en-GB");
            Assert.Equal("Next >", i18n["next"]);
            Assert.Equal("Fish & Chips", i18n["fish"]);
            Assert.Equal("&OK", i18n["okButton"]);
        }

        [Fact]
        public void LookupsThrowForAnAbsentKeyOrLanguage()
        {
            Assert.Throws<KeyNotFoundException>(() => new I18N(File(LanguageFile), "en-GB")["helpButton"]);
            // A language missing from the file makes lookups throw, yet Contains returns false and
            // Apply leaves text as it was.
            Assert.Throws<KeyNotFoundException>(() => new I18N(File(LanguageFile), "fr-FR")["okButton"]);
            Assert.False(new I18N(File(LanguageFile), "fr").Contains("okButton"));
            using (Form form = new Form())
            {
                form.Name = "MainForm";
                form.Text = "unchanged";
                new I18N(File(LanguageFile), "fr-FR").Apply(form);
                Assert.Equal("unchanged", form.Text);
            }
        }
    }
}
