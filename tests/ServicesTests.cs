/*
 * Covers the text providers, the drawing scale read through a settings file, help texts loaded
 * from a tab-separated file in a folder, the add-on folder paths and the 2026 licence check.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;
using ZWTraffic.Base.Services;

namespace ZWTraffic.Base.Tests
{
    public class ServicesTests
    {
        [Fact]
        public void TextsFromListOrFreeInput()
        {
            List<string> values = new List<string> { "P-1", "P-2" };
            ITextsProvider fromList = new TextSelectorFromList(values, "P-2");
            // The value added after construction appears in the results, so the provider reads the
            // caller's list itself.
            values.Add("P-3");
            Assert.Equal(new[] { "P-1", "P-2", "P-3" }, fromList.GetAvailableValues());
            Assert.Equal("P-2", fromList.Text);
            ITextsProvider free = new UserInputText("dowolny");
            Assert.Empty(free.GetAvailableValues());
            Assert.Equal("dowolny", free.Text);
        }

        [Fact]
        public void DrawingScaleFromSettingsFile()
        {
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, new[] { "DWG_Scale=0.5", "Name=a=b" });
            // DWG_Scale 0.5 gives a DrawingScaleFactor of 500, that is, 1000 times the scale.
            Assert.Equal(500, new Settings(new FileSettingsReader(path)).DrawingScaleFactor);
            Assert.Equal(0, new Settings(new DefaultSettings()).DrawingScaleFactor);
            File.WriteAllLines(path, new[] { "DWG_Scale=0.5=1" });
            // A value that contains another '=' yields a DWGScale of 0.
            Assert.Equal(0, new Settings(new FileSettingsReader(path)).DWGScale);
            File.Delete(path);
        }

        [Fact]
        public void HelpTextsFromFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            // Only the first line has a key and value split by exactly one tab. The untabbed line
            // and the two-tab line both give empty results.
            File.WriteAllLines(Path.Combine(folder, "help.cfg"), new[] { "Length\tDlugosc oznaczenia", "broken line", "a\tb\tc" });
            // The folder is a static setting and is set before the instance is constructed.
            ZWTraffic_HelpCFG.Path = folder;
            ZWTraffic_HelpCFG help = new ZWTraffic_HelpCFG();
            Assert.Equal("Dlugosc oznaczenia", help.Get("Length"));
            Assert.Equal(string.Empty, help.Get("broken line"));
            Assert.Equal(string.Empty, help.Get("a"));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void AddOnFolders()
        {
            // App.Path is the folder of the assembly that holds ZWTraffic_App. The Configuration
            // and Templates subfolders are created there so that both derived paths exist.
            string own = Path.GetDirectoryName(typeof(ZWTraffic_App).Assembly.Location);
            Assert.Equal(own, ZWTraffic_App.Path);
            Directory.CreateDirectory(Path.Combine(own, "Configuration"));
            Directory.CreateDirectory(Path.Combine(own, "Templates"));
            Assert.True(Directory.Exists(ZWTraffic_App.ConfigsPath));
            Assert.True(Directory.Exists(ZWTraffic_App.TemplatesPath));
        }

        [Fact]
        public void LicenceOf2026EditionIsNotActiveWithoutServer()
        {
            // Expects ZWTraffic2026License to report that it is not active.
            Assert.False(new ZWTraffic2026License().IsActive());
        }
    }
}
