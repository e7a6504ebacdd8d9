using System;
using System.Collections.Generic;

namespace ZWTraffic.Base.Descriptions
{
    /// <summary>Rola atrybutu opisu; User to zwykly tekst uzytkownika.</summary>
    public enum AttributeRole
    {
        User,
        State,
        Length,
        Area,
        Symbol,
        AreaPerMeter
    }

    /// <summary>Dostawca wartosci atrybutu dla jednej roli.</summary>
    public interface IAttributeValueProvider
    {
        AttributeRole Role { get; }

        string GetValue(DescriptionField attribute);
    }

    /// <summary>
    /// Rozpoznaje rolę atrybutu opisu w dwóch kanałach:
    /// * tokeny @ w prompcie atrybutu (@State, @Length, ...) - sprawdzane najpierw;
    /// * tag atrybutu bloku zarejestrowany przez MapTag.
    /// Atrybut niesklasyfikowany w żadnym kanale to zwykły tekst (User).
    /// </summary>
    public class AttributeRoleResolver
    {
        public const string StateToken = "@State";
        public const string LengthToken = "@Length";
        public const string AreaToken = "@Area";
        public const string SymbolToken = "@Symbol";
        public const string AreaPerMeterToken = "@AreaPerMeter";

        /// <summary>
        /// Tokens match anywhere in the prompt, ignoring case.
        /// They are checked in this order, so @AreaPerMeter stands before @Area, which it contains.
        /// </summary>
        private readonly Dictionary<string, AttributeRole> _tokens = new Dictionary<string, AttributeRole>(StringComparer.OrdinalIgnoreCase)
        {
            { StateToken, AttributeRole.State },
            { LengthToken, AttributeRole.Length },
            { AreaPerMeterToken, AttributeRole.AreaPerMeter },
            { AreaToken, AttributeRole.Area },
            { SymbolToken, AttributeRole.Symbol }
        };

        /// <summary>
        /// Tags are compared ignoring case under the current culture, which also covers Polish
        /// letters such as those in "DŁUGOŚĆ".
        /// </summary>
        private readonly Dictionary<string, AttributeRole> _tags = new Dictionary<string, AttributeRole>(StringComparer.CurrentCultureIgnoreCase);

        /// <summary>
        /// Mapowanie tagow atrybutow oznaczenia poziomego. Tagi domyslne mozna nadpisac
        /// wartosciami ze slownika defaults.
        /// </summary>
        public static AttributeRoleResolver Horizontal(IDictionary<string, string> defaults = null)
        {
            AttributeRoleResolver resolver = new AttributeRoleResolver();
            resolver.MapTag(Value(defaults, "AHorizontalName", "SYMBOL"), AttributeRole.Symbol);
            resolver.MapTag(Value(defaults, "AHorizontalState", "STAN"), AttributeRole.State);
            resolver.MapTag(Value(defaults, "AHorizontalLength", "DŁUGOŚĆ"), AttributeRole.Length);
            resolver.MapTag(Value(defaults, "AHorizontalArea", "POWIERZCHNIA"), AttributeRole.Area);
            resolver.MapTag(Value(defaults, "AHorizontalAreaRunMeter", "POWIERZCHNIA_NA_MB"), AttributeRole.AreaPerMeter);
            return resolver;
        }

        private static string Value(IDictionary<string, string> d, string key, string def)
        {
            string v;
            // A null dictionary, a missing key or a blank value all give def.
            return d != null && d.TryGetValue(key, out v) && !string.IsNullOrWhiteSpace(v) ? v : def;
        }

        /// <summary>Rejestruje tag atrybutu bloku (np. "NAZWA") jako rolę.</summary>
        public void MapTag(string tag, AttributeRole role)
        {
            // Blank tags are ignored. Mapping the same tag again replaces the earlier role.
            if (!string.IsNullOrWhiteSpace(tag))
            {
                _tags[tag.Trim()] = role;
            }
        }

        public AttributeRole Resolve(DescriptionField attribute)
        {
            // A null attribute counts as plain user text.
            if (attribute == null)
            {
                return AttributeRole.User;
            }

            // A token in the prompt wins over a mapped tag. The tag is checked only when no token
            // is found.
            foreach (var token in _tokens)
            {
                if (attribute.Prompt.IndexOf(token.Key, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return token.Value;
                }
            }

            AttributeRole role;
            // The tag is looked up exactly as stored on the attribute.
            return _tags.TryGetValue(attribute.Tag, out role) ? role : AttributeRole.User;
        }

        /// <summary>Token roli obecny w prompcie atrybutu, null gdy atrybut sklasyfikowany samym tagiem bloku.</summary>
        public string TokenOf(DescriptionField attribute)
        {
            // Returns the first token found. It returns null both for attributes classified by tag
            // and for unclassified ones.
            foreach (var token in _tokens)
            {
                if (attribute.Prompt.IndexOf(token.Key, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return token.Key;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Dostawca wartości atrybutu dla danej roli, wyliczanej przez przekazaną funkcję.
    /// </summary>
    public class DelegateAttributeValueProvider : IAttributeValueProvider
    {
        private readonly Func<DescriptionField, string> _getter;

        public DelegateAttributeValueProvider(AttributeRole role, Func<DescriptionField, string> getter)
        {
            Role = role;
            _getter = getter;
        }

        public AttributeRole Role { get; }

        public string GetValue(DescriptionField attribute)
        {
            return _getter(attribute);
        }
    }

    /// <summary>
    /// Rejestr dostawcow wartosci atrybutow wedlug rol; wypelnia atrybuty szablonu opisu.
    /// </summary>
    public class AttributeValuesRegistry
    {
        /// <summary>
        /// A user value equal to this marker asks for the computed value instead of being stored as
        /// text.
        /// </summary>
        public const string AutoValue = "<auto>";
        private readonly Dictionary<AttributeRole, IAttributeValueProvider> _providers = new Dictionary<AttributeRole, IAttributeValueProvider>();

        public AttributeValuesRegistry(AttributeRoleResolver resolver)
        {
            Resolver = resolver ?? throw new ArgumentNullException("resolver");
        }

        public AttributeRoleResolver Resolver { get; }

        public void Register(IAttributeValueProvider provider)
        {
            // One provider per role; registering the same role again replaces the earlier
            // provider.
            _providers[provider.Role] = provider;
        }

        public void Register(AttributeRole role, Func<DescriptionField, string> getter)
        {
            Register(new DelegateAttributeValueProvider(role, getter));
        }

        /// <summary>
        /// Czy atrybut jest wyliczany - wszystko poza tekstem użytkownika i stanem.
        /// </summary>
        public bool IsComputed(DescriptionField attribute)
        {
            AttributeRole role = Resolver.Resolve(attribute);
            return role != AttributeRole.User && role != AttributeRole.State;
        }

        /// <summary>
        /// Wypełnia wartości atrybutów szablonu: rola z dostawcą jest wyliczana, gdy użytkownik
        /// nie podał wartości jawnej lub podał "&lt;auto&gt;" (rola State zawsze), reszta z userValues,
        /// w ostateczności wartość domyślna.
        /// </summary>
        public Dictionary<string, string> Fill(IDescriptionTemplate template, IDictionary<string, string> userValues)
        {
            // Results are keyed by tag, ignoring case. For attributes with the same tag, the last
            // one wins.
            Dictionary<string, string> filled = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
            foreach (DescriptionField attribute in template.Attributes)
            {
                string value = null;
                // typed is true even when the user entry is null.
                bool typed = userValues != null && userValues.TryGetValue(attribute.Tag, out value);
                bool explicitValue = typed && value != null && value != AutoValue;
                AttributeRole role = Resolver.Resolve(attribute);
                IAttributeValueProvider provider;
                // A provider is used for a classified role when there is no explicit user value.
                // For State it is used even when there is one.
                if (role != AttributeRole.User && _providers.TryGetValue(role, out provider) && (!explicitValue || role == AttributeRole.State))
                {
                    filled[attribute.Tag] = provider.GetValue(attribute) ?? string.Empty;
                }
                else if (typed && value != AutoValue)
                {
                    filled[attribute.Tag] = value ?? string.Empty;
                }
                else
                {
                    // Reached when nothing was typed, or "<auto>" was typed but no provider
                    // exists.
                    filled[attribute.Tag] = attribute.DefaultValue;
                }
            }
            return filled;
        }

        /// <summary>
        /// Wartość roli State dla prompta atrybutu - prompt może zawierać dodatkowe elementy,
        /// tokenem State oznaczony jest tylko fragment do wstawienia (np. "Kierunek @State goraco").
        /// </summary>
        public static string StateValue(DescriptionField attribute, string shortcut)
        {
            int index = attribute.Prompt.IndexOf(AttributeRoleResolver.StateToken, StringComparison.OrdinalIgnoreCase);
            // Only the first token is replaced. Example: prompt "Kierunek @State goraco" with
            // shortcut "P-1" gives "Kierunek P-1 goraco". A prompt without the token gives the
            // shortcut alone.
            return index < 0 ? shortcut : attribute.Prompt.Substring(0, index) + shortcut + attribute.Prompt.Substring(index + AttributeRoleResolver.StateToken.Length);
        }
    }
}
