/*
 * Turns a string such as "a;1;b;2" into a SerializableStringDictionary holding a=1 and b=2, taking
 * tokens in key, value order. Other source types go to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace TeachBench.Base.Behaviors
{
    public class SerializableStringDictionaryConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string)) return true;
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string str = value as string;
            if (str != null)
            {
                string[] keyValues = str.Split(';');
                // An odd token count fails; an empty string splits into one token and fails as
                // well.
                if (keyValues.Length % 2 == 0)
                {
                    var dictionary = new SerializableStringDictionary();
                    for (int i = 0; i < keyValues.Length - 1; i += 2)
                    {
                        // Add throws on a key already present, and StringDictionary compares keys
                        // case-insensitively, so "a;1;A;2" fails too.
                        dictionary.Add(keyValues[i], keyValues[i + 1]);
                    }
                    return dictionary;
                }

                throw new FormatException("StringDictionary could not be parsed: Invalid format");
            }

            return base.ConvertFrom(context, culture, value);
        }
    }
}
