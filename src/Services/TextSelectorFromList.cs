/*
 * Supplies editable text with optional choices: TextSelectorFromList offers a fixed list of
 * values, while UserInputText offers none and holds only free text.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZWTraffic.Base.Services
{
    /// <summary>Dostawca tekstu: biezacy tekst i wartosci do wyboru.</summary>
    public interface ITextsProvider
    {
        string Text { get; set; }

        IEnumerable<string> GetAvailableValues();
    }

    public class TextSelectorFromList : ITextsProvider
    {
        public TextSelectorFromList(List<string> values)
        {
            // AsReadOnly wraps the caller's list, so later changes to it show through Values.
            Values = values.AsReadOnly();
        }

        public TextSelectorFromList(List<string> values, string initialValue) : this(values)
        {
            // The one-argument constructor leaves Text null; this one sets it without checking
            // that it is in the list.
            Text = initialValue;
        }

        public IReadOnlyList<string> Values { get; }

        public string Text { get; set; }

        public IEnumerable<string> GetAvailableValues() => Values;
    }

    public class UserInputText : ITextsProvider
    {
        public UserInputText(string defaultValue = "")
        {
            Text = defaultValue;
        }

        public string Text { get; set; }

        public IEnumerable<string> GetAvailableValues() => Enumerable.Empty<string>();
    }
}
