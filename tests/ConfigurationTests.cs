/*
 * Pins down the INI and key-value readers. Section and key lookups ignore case, only the first '='
 * splits a line, and decimal commas parse. A repeated key keeps its first value in IniFile but its
 * last in KeyValueFile. A missing file throws from IniFile.Load, while KeyValueFile.Load returns
 * an empty result.
 */
using System.IO;
using Xunit;
using ZWTraffic.Base.Configuration;

namespace ZWTraffic.Base.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void ReadsIniSectionsAndKeyValueLines()
        {
            // Mixes CRLF and LF line endings with a ';' comment line; only the two bracketed
            // headers count as sections.
            IniFile ini = IniFile.Parse("; comment\r\n[Pattern]\r\nDash = 1,5\r\nVisible=TAK\r\n[Axis]\nName=A=B\n");
            Assert.Equal(2, ini.Sections.Count);
            Assert.Equal(1.5, ini.Get("pattern").GetDouble("dash"));
            Assert.True(ini.Get("Pattern").GetBool("Visible"));
            Assert.Equal("A=B", ini.Get("Axis").Get("Name"));
            // The line without '=' is ignored and the key lookup ignores case.
            Assert.Equal("5", KeyValueFile.Parse(new[] { "Scale=5", "no equals" })["scale"]);
        }

        [Fact]
        public void DuplicateKeysAndKeysBeforeAnyHeader()
        {
            IniFile ini = IniFile.Parse("Loose=1\n[S]\nKey=first\nKey=second\n=empty key\n");
            // Keys that come before any header land in a first section whose name is empty.
            Assert.Equal(string.Empty, ini.Sections[0].Name);
            Assert.Equal("1", ini.Sections[0].Get("Loose"));
            Assert.Equal("first", ini.Get("S").Get("Key"));
            Assert.Equal(2, ini.Get("S").Entries.Count);
            Assert.Equal("second", KeyValueFile.Parse(new[] { "Key=first", "Key=second" })["Key"]);
        }

        [Fact]
        public void MissingFileThrowsForIniButIsEmptyForKeyValue()
        {
            string path = Path.Combine(Path.GetTempPath(), "zwtraffic-missing.ini");
            Assert.Throws<FileNotFoundException>(() => IniFile.Load(path));
            Assert.Empty(KeyValueFile.Load(path));
        }

        [Fact]
        public void ParsesYesNoWordsAndDecimalCommas()
        {
            Assert.True(IniValues.ParseBool(" tak "));
            Assert.False(IniValues.ParseBool("NIE", true));
            // An unrecognised word returns the supplied default rather than false.
            Assert.True(IniValues.ParseBool("maybe", true));
            Assert.Equal(2.25, IniValues.ParseDouble("2,25"));
            // A thousands separator next to a decimal point does not parse, so the fallback 7
            // comes back.
            Assert.Equal(7, IniValues.ParseDouble("1,234.5", 7));
        }
    }
}
