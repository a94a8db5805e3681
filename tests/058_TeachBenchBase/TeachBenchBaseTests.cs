/*
 * Two checks on TeachBench helpers. The first shows that EmuFile replaces any earlier file content
 * with a fixed general section and a list of numbered file entries. The second pairs an
 * ApplicationSettingsBase subclass with a SettingsContainerBase wrapper and counts the
 * PropertyChanged events for "Flag". Events are counted both when the container writes the setting
 * and when the settings object is changed directly.
 */
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Linq;
using TeachBench.Base;
using Xunit;

namespace Tests.TeachBenchBase
{
    public class EmuFileTests
    {
        [Fact]
        public void WritesGeneralSectionThenNumberedFileEntries()
        {
            string path = Path.Combine(Path.GetTempPath(), "emu_" + Path.GetRandomFileName() + ".emu");
            try
            {
                // The text written first shows that the file is rewritten rather than appended to,
                // because the expected lines begin at [General].
                File.WriteAllText(path, "old content");
                var emu = new EmuFile(path);
                emu.AddImageFile("a.bmp");
                emu.AddImageFile("b.bmp");

                var lines = File.ReadAllLines(path);
                // Entries are numbered from 1 in the order they were added, and each gets the
                // @LISTDIR\ prefix. An empty line separates the two sections.
                Assert.Equal(new[] { "[General]", "Delay = 40", "LoadAtOnce = 1", "", "[Files]", "File1 = @LISTDIR\\a.bmp", "File2 = @LISTDIR\\b.bmp" }, lines);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }

    public class SettingsContainerTests
    {
        /// <summary>
        /// The default "False" makes Flag start false on a new instance, so setting it to true is a
        /// real change.
        /// </summary>
        private sealed class TestSettings : ApplicationSettingsBase
        {
            [UserScopedSetting]
            [DefaultSettingValue("False")]
            public bool Flag
            {
                get { return (bool)this["Flag"]; }
                set { this["Flag"] = value; }
            }
        }

        private sealed class TestContainer : SettingsContainerBase
        {
            private readonly TestSettings _settings;

            public TestContainer(TestSettings settings) : base(settings, "Test")
            {
                _settings = settings;
            }

            public bool Flag
            {
                get { return _settings.Flag; }
                // The write goes through SetBindableProperty so that the base class raises
                // PropertyChanged. The lambda names the property on the settings object.
                set { SetBindableProperty(_settings, x => x.Flag, value); }
            }
        }

        [Fact]
        public void WritingASettingNotifiesOnce()
        {
            var container = new TestContainer(new TestSettings());
            int notifications = 0;
            container.PropertyChanged += (s, e) => { if (e.PropertyName == "Flag") notifications++; };

            container.Flag = true;

            // The count must be exactly 1, even though changes made on the settings object itself
            // are also forwarded, as the next test shows.
            Assert.Equal(1, notifications);
            Assert.True(container.Flag);
        }

        [Fact]
        public void ASettingChangedBackToItsDefaultIsReported()
        {
            var settings = new TestSettings();
            var container = new TestContainer(settings);
            container.Flag = true;
            int notifications = 0;
            // The handler is attached after the first write, so only the later direct change to
            // the settings object is counted.
            container.PropertyChanged += (s, e) => { if (e.PropertyName == "Flag") notifications++; };

            // A change made to the settings object itself (as Reset or Reload do) reaches the grid.
            settings.Flag = false;

            Assert.Equal(1, notifications);
            Assert.False(container.Flag);
        }
    }
}
