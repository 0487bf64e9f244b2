using System;
using System.Collections.Generic;
using System.Xml;
namespace Talsatec.Internationalisation
{
    class Country : IEquatable<Country>, IEquatable<string>
    {
        public static implicit operator Country(string src)
        {
            return new Country(src);
        }

        private string mCode;
        private Dictionary<string, string> mItems = new Dictionary<string, string>();

        public Country() { }

        public Country(string code)
        {
            mCode = code;
        }

        public string this[string key]
        {
            get
            {
                // Throws KeyNotFoundException for a missing key.
                return mItems[key];
            }
        }

        public bool Contains(string key)
        {
            return mItems.ContainsKey(key);
        }

        public void Load(XmlTextReader reader)
        {
            mItems.Clear();
            mCode = reader.GetAttribute("code");
            // ReadElementContentAsString returns the item's text and moves the reader past that
            // element, so the loop goes on only while the next node is another item. Whitespace is
            // dropped by the reader settings, so items must be adjacent.
            if (reader.ReadToDescendant("item"))
            {
                do
                {
                    string key = reader.GetAttribute("key");
                    // The value is the item's text, with entities such as &amp; resolved.
                    string value = reader.ReadElementContentAsString();
                    // A key repeated within one country makes Add throw and halts loading.
                    mItems.Add(key, value);
                }
                while (reader.Name == "item");
            }
        }

        #region IEquatable<Country> Members

        public bool Equals(Country other)
        {
            return this.mCode.Equals(other.mCode);
        }

        public bool Equals(string other)
        {
            return mCode.Equals(other);
        }

        #endregion
    }
}
