/*
 * Checks how AttributeRoleResolver maps a description field to a role and how
 * AttributeValuesRegistry fills a template. An @token in the field's prompt text decides the role
 * ahead of the field's tag, and the longest matching token wins. Built-in tags can be replaced
 * through a settings dictionary. In Fill, a typed user value beats a provider, which beats the
 * field's default. The State role is the exception: its provider beats a typed value. AutoValue
 * asks for the provider, and a null user value yields an empty string.
 */
using System.Collections.Generic;
using Xunit;
using ZWTraffic.Base.Descriptions;

namespace ZWTraffic.Base.Tests
{
    public class DescriptionTests
    {
        [Fact]
        public void ResolvesRoleFromTokenOrTag()
        {
            AttributeRoleResolver resolver = AttributeRoleResolver.Horizontal();
            // The tag is matched regardless of case.
            Assert.Equal(AttributeRole.Length, resolver.Resolve(new DescriptionField("długość", "Długość", "")));
            Assert.Equal(AttributeRole.User, resolver.Resolve(new DescriptionField("NAZWA", "Nazwa", "")));
        }

        [Fact]
        public void TokenWinsOverTagAndLongerTokenOverShorter()
        {
            AttributeRoleResolver resolver = AttributeRoleResolver.Horizontal();
            // The tag alone would resolve to State, but the @length token in the prompt decides.
            // TokenOf returns the token in its canonical casing, @Length.
            DescriptionField stateTagLengthToken = new DescriptionField("STAN", "Dlugosc @length", "");
            Assert.Equal(AttributeRole.Length, resolver.Resolve(stateTagLengthToken));
            Assert.Equal("@Length", resolver.TokenOf(stateTagLengthToken));
            // @Area is a prefix of @AreaPerMeter, so the resolver must prefer the longer match.
            DescriptionField perMeter = new DescriptionField("X", "Powierzchnia na mb @AreaPerMeter", "");
            Assert.Equal(AttributeRole.AreaPerMeter, resolver.Resolve(perMeter));
            Assert.Equal("@AreaPerMeter", resolver.TokenOf(perMeter));
            DescriptionField area = new DescriptionField("X", "Powierzchnia @Area", "");
            Assert.Equal(AttributeRole.Area, resolver.Resolve(area));
            Assert.Equal("@Area", resolver.TokenOf(area));
            // Without a token in the prompt, TokenOf returns null even though the tag resolves to
            // a role.
            Assert.Null(resolver.TokenOf(new DescriptionField("STAN", "Stan", "")));
        }

        [Fact]
        public void OverriddenDefaultTagReplacesBuiltInOne()
        {
            // A non-blank override replaces the built-in length tag, so the old tag falls back to
            // User. The blank area override leaves the built-in area tag working.
            AttributeRoleResolver resolver = AttributeRoleResolver.Horizontal(new Dictionary<string, string> { { "AHorizontalLength", "DL" }, { "AHorizontalArea", " " } });
            Assert.Equal(AttributeRole.Length, resolver.Resolve(new DescriptionField("DL", "", "")));
            Assert.Equal(AttributeRole.User, resolver.Resolve(new DescriptionField("DŁUGOŚĆ", "", "")));
            Assert.Equal(AttributeRole.Area, resolver.Resolve(new DescriptionField("POWIERZCHNIA", "", "")));
        }

        [Fact]
        public void FillsTemplateFromProvidersUserValuesAndDefaults()
        {
            AttributeValuesRegistry registry = new AttributeValuesRegistry(AttributeRoleResolver.Horizontal());
            registry.Register(AttributeRole.Length, a => "12.50");
            // StateValue puts the given text in place of the @State token inside the prompt, which
            // gives the expected "Kierunek P-1 goraco".
            registry.Register(AttributeRole.State, a => AttributeValuesRegistry.StateValue(a, "P-1"));
            DescriptionTemplate template = new DescriptionTemplate("OPIS", new[]
            {
                new DescriptionField("DŁUGOŚĆ", "Dlugosc", "0"),
                new DescriptionField("STAN", "Kierunek @State goraco", "?"),
                new DescriptionField("NAZWA", "Nazwa", "brak"),
                new DescriptionField("POWIERZCHNIA", "Pole", "0m2")
            });

            Dictionary<string, string> filled = registry.Fill(template, null);

            Assert.Equal("12.50", filled["DŁUGOŚĆ"]);
            Assert.Equal("Kierunek P-1 goraco", filled["STAN"]);
            Assert.Equal("brak", filled["NAZWA"]);
            // The Area role has no registered provider here, so the field keeps its default.
            Assert.Equal("0m2", filled["POWIERZCHNIA"]);
        }

        [Fact]
        public void ExplicitValueWinsExceptForStateAndAutoAsksForProvider()
        {
            AttributeValuesRegistry registry = new AttributeValuesRegistry(AttributeRoleResolver.Horizontal());
            registry.Register(AttributeRole.Length, a => "12.50");
            registry.Register(AttributeRole.State, a => "P-1");
            DescriptionTemplate template = new DescriptionTemplate("OPIS", new[]
            {
                new DescriptionField("DŁUGOŚĆ", "", "0"),
                new DescriptionField("STAN", "", "?"),
                new DescriptionField("NAZWA", "", "brak"),
                new DescriptionField("POWIERZCHNIA", "", "0m2")
            });
            Dictionary<string, string> user = new Dictionary<string, string>
            {
                { "DŁUGOŚĆ", "99" }, { "STAN", "typed" }, { "NAZWA", null }, { "POWIERZCHNIA", AttributeValuesRegistry.AutoValue }
            };

            Dictionary<string, string> filled = registry.Fill(template, user);

            Assert.Equal("99", filled["DŁUGOŚĆ"]);
            // The typed "typed" is ignored for the State field and the provider's value is used.
            Assert.Equal("P-1", filled["STAN"]);
            Assert.Equal(string.Empty, filled["NAZWA"]);
            // AutoValue with no provider for the role falls back to the default.
            Assert.Equal("0m2", filled["POWIERZCHNIA"]);
            user["DŁUGOŚĆ"] = AttributeValuesRegistry.AutoValue;
            Assert.Equal("12.50", registry.Fill(template, user)["DŁUGOŚĆ"]);
            // The Length field counts as computed, while the State field does not, even though it
            // has a provider.
            Assert.True(registry.IsComputed(template.Attributes[0]));
            Assert.False(registry.IsComputed(template.Attributes[1]));
        }
    }
}
