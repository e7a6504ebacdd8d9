using System;
using System.Collections.Generic;
using System.Linq;

namespace ZWTraffic.Base
{
    /// <summary>Szablon opisu: atrybuty bloku opisu.</summary>
    public interface IDescriptionTemplate
    {
        IReadOnlyList<DescriptionField> Attributes { get; }
    }

    /// <summary>
    /// Pole opisu: tag atrybutu, prompt dialogu i wartosc domyslna.
    /// Prompt moze zawierac tokeny rozpoczynajace sie od "@".
    /// </summary>
    public class DescriptionField
    {
        /// <summary>
        /// Null arguments become empty strings, so Tag, Prompt and DefaultValue are never null.
        /// </summary>
        public DescriptionField(string tag, string prompt, string defaultValue)
        {
            Tag = tag ?? string.Empty;
            Prompt = prompt ?? string.Empty;
            DefaultValue = defaultValue ?? string.Empty;
        }

        /// <summary>Tag atrybutu bloku (np. "NAZWA").</summary>
        public string Tag { get; }

        public string Prompt { get; }

        public string DefaultValue { get; }

        /// <summary>
        /// True for any "@", not only for the tokens that the resolver knows.
        /// </summary>
        public bool HasToken => Prompt.Contains("@");
    }

    public class DescriptionTemplate : IDescriptionTemplate
    {
        public DescriptionTemplate(string blockName, IEnumerable<DescriptionField> attributes)
        {
            BlockName = blockName ?? string.Empty;
            // The attributes are copied, so later changes to the source sequence do not reach the
            // template.
            Attributes = (attributes ?? Enumerable.Empty<DescriptionField>()).ToList().AsReadOnly();
        }

        public string BlockName { get; }

        public IReadOnlyList<DescriptionField> Attributes { get; }
    }
}
