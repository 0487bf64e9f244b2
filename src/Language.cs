/*
 * Holds one language read from the XML file: its code, its default country code and a list of
 * countries that each carry translated items. Load reads the attributes of the current language
 * element, then loads each child country element in turn. Countries are looked up by code through
 * the indexer, which falls back to the default country.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Talsatec.Internationalisation
{
    class Language : IEquatable<Language>, IEquatable<string>
    {
        #region Definition and Implementation of the implicit conversion from the string type

        /// <summary>
        /// Lets a bare code stand in for a Language, so List.IndexOf can take a string and compare
        /// codes through Equals(Language).
        /// </summary>
        public static implicit operator Language(string src)
        {
            return new Language(src);
        }

        #endregion
        public Country this[string code]
        {
            get
            {
                // The code converts to a Country holding only that code, and IndexOf matches it
                // through Country.Equals(Country).
                int index = mCountries.IndexOf(code);
                if (index < 0)
                {
                    // An unknown country falls back to the default country; if the default itself
                    // is not listed, the result is an empty country, which holds no keys. The
                    // recursion stops after one step because the second call is made with the
                    // default code.
                    if (!string.Equals(code, mDefaultCountry))
                    {
                        return this[mDefaultCountry];
                    }
                    else
                    {
                        return new Country();
                    }
                }
                return mCountries[index];
            }
        }

        public Country DefaultCountry
        {
            get
            {
                // Goes through the indexer, so a default code that is not listed yields an empty
                // country.
                return this[mDefaultCountry];
            }
        }

        private List<Country> mCountries = new List<Country>();

        private string mCode;
        public string Code
        {
            get
            {
                return mCode;
            }
        }

        private string mDefaultCountry;

        public Language() { }

        public Language(string code)
        {
            mCode = code;
        }

        public void Load(XmlTextReader reader)
        {
            mCountries.Clear();
            mCode = reader.GetAttribute("code");
            mDefaultCountry = reader.GetAttribute("defaultcountry");
            if (reader.ReadToDescendant("country"))
            {
                do
                {
                    Country c = new Country();
                    // Country.Load moves the reader through that country's items, so the sibling
                    // search resumes from where it stopped.
                    c.Load(reader);
                    mCountries.Add(c);
                }
                while (reader.ReadToNextSibling("country"));
            }
        }

        #region IEquatable<Language> Members

        public bool Equals(string other)
        {
            return mCode.Equals(other);
        }

        public bool Equals(Language other)
        {
            // Equality looks only at the code, so two languages with the same code match whatever
            // their countries hold.
            return mCode.Equals(other.mCode);
        }

        #endregion
    }
}
