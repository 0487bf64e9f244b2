using System;
using System.IO;
using System.Windows.Forms;
using Talsatec.Internationalisation;

namespace Talsatec.Internationalisation.Example
{
    /// <summary>
    /// Shows a small form translated from a language file.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Usage: Example.exe languageFile [locale]
        /// </summary>
        /// <param name="args">The path of the language file and, optionally, a locale such as "de-DE".</param>
        [STAThread]
        static void Main(string[] args)
        {
            I18N i18n;
            using (Stream languageFile = File.OpenRead(args[0]))
            {
                // Without a locale the current UI culture is used.
                i18n = args.Length > 1 ? new I18N(languageFile, args[1]) : new I18N(languageFile);
            }

            Form form = new Form();
            form.Name = "MainForm";
            form.Text = "MainForm";

            Label label = new Label();
            label.Name = "welcomeLabel";
            label.Text = "welcomeLabel";
            label.SetBounds(12, 12, 260, 24);

            Panel panel = new Panel();
            panel.SetBounds(12, 48, 260, 40);
            Button button = new Button();
            button.Name = "closeButton";
            button.Text = "closeButton";
            button.SetBounds(0, 0, 120, 30);
            button.Click += delegate { form.Close(); };
            panel.Controls.Add(button);

            form.Controls.Add(label);
            form.Controls.Add(panel);

            i18n.Apply(form);
            Application.Run(form);
        }
    }
}
