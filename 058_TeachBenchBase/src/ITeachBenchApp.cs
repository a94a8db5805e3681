using System;
using System.Windows;
using System.Globalization;

namespace TeachBench.Base {
    public interface ITeachBenchApp {
        /// <summary>
        /// Raised after the language changes so views can refresh strings that were not bound to
        /// the swapped dictionaries.
        /// </summary>
        event EventHandler LanguageChangedEvent;

        /// <summary>
        /// Registers the resource dictionary that holds the default language strings.
        /// </summary>
        /// <param name="dict">The default language dictionary.</param>
        void RegisterDefaultLanguageDictionary(ResourceDictionary dict);

        /// <summary>
        /// Switches a language using a culture name as defined by the rules set forwards by 
        /// http://www.ietf.org/rfc/rfc1766.txt. Examples are nl-be, en-US, and it.
        /// </summary>
        void SwitchLanguage(string cultureName);

        /// <summary>
        /// Switches the language using a separately guaranteed valid culture name.
        /// </summary>
        /// <param name="culture">The culture to use when switching the languages.</param>
        void SwitchLanguage(CultureInfo culture);

        /// <summary>
        /// Raised when the clipboard content changes, letting commands such as paste re-evaluate
        /// whether they can run.
        /// </summary>
        event EventHandler ClipboardUpdated;
    }
}
