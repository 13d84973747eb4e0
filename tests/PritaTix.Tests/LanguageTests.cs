/*
 * Checks Language's translation table and its language selection. LoadLanguageFile reads
 * Language.<LCID>.txt files from the test's base directory, and LanguageSelect switches the static
 * texts; outside start-up it also stores the chosen list index in HKCU. Each test returns to
 * English with LanguageSelect(0, true), and Dispose restores the stored "Language" value.
 */
using System;
using System.IO;
using System.Text;
using Microsoft.Win32;
using PritaTix.MainPage;
using Xunit;

// The library keeps its state in statics (current language, EEPROMAddress slots): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PritaTix.Tests
{
    [Collection("Language")]
    public class LanguageTests : IDisposable
    {
        // LanguageSelect(id, false) writes the user's start-up language; each test puts it back.
        private readonly RegistryRestore Saved = new RegistryRestore(@"Software\PelbeRex\GAMING MOUSE", "Language");

        public void Dispose()
        {
            Saved.Dispose();
        }

        [Fact]
        public void LoadedTranslationIsUsedAndReturnsToEnglish()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Language.1031.txt");
            // Each line is the English text, a tab and its translation; a literal \n in the file
            // becomes a newline, as the VENTUSRFW assert shows.
            File.WriteAllText(file, "Click\tKlick\r\nNOTE:\\n◎ Please connect the PelbeRex VENTUS R to the PC via the USB cable.\tHINWEIS:\\nUSB\r\n", Encoding.UTF8);
            try
            {
                // The file is written first so the loaded table contains German.
                Language.LoadLanguageFile();
                Language.LanguageSelect(1031, false);

                Assert.Equal("Klick", Language.ReturnToolTipMultiLan("Click"));
                Assert.Equal("Klick", Language.Text001);
                Assert.Equal("HINWEIS:\nUSB", Language.VENTUSRFW);
                Assert.Equal("Click", Language.ReturnEnglish(Language.Text001));
                // no translation: unchanged both ways
                Assert.Equal("Copy", Language.Text228);
                Assert.Equal("Copy", Language.ReturnEnglish("Copy"));
                // a tray text shown in German goes to the new language (English here)
                Language.LanguageSelect(1033, false);
                // Takes a text in the given LCID (German) and returns it in the current language.
                Assert.Equal("Click", Language.ReturnToolTipMultiLanEX("Klick", 1031));
            }
            finally
            {
                File.Delete(file);
                // Reloading after the delete drops German from the table for later tests.
                Language.LoadLanguageFile();
                Language.LanguageSelect(0, true);
            }
        }

        /// <summary>
        /// At start-up the id is a list index (12 gives 1041); otherwise it is an LCID used as is
        /// (3082).
        /// </summary>
        [Theory]
        [InlineData(12, true, 1041)]
        [InlineData(3082, false, 3082)]
        public void SelectTakesIndexAtStartupAndLcidOtherwise(int id, bool startup, int lcid)
        {
            Language.LanguageSelect(id, startup);
            Assert.Equal(lcid, Language.LanguageReturn());
            Language.LanguageSelect(0, true);
        }

        [Theory]
        [InlineData(14, true)]
        [InlineData(2, false)]
        public void UnknownIdThrowsForTheEnglishFallback(int id, bool startup)
        {
            // Index 14 is past the list, and 2 is no known LCID; both throw.
            Assert.Throws<ArgumentOutOfRangeException>(() => Language.LanguageSelect(id, startup));
        }

        [Fact]
        public void SwitchIsKeptAsListIndexInRegistry()
        {
            // Choosing LCID 1042 stores its list index "13". The following start-up select with
            // index 0 does not overwrite it, since the value is read after that call.
            Language.LanguageSelect(1042, false);
            Language.LanguageSelect(0, true);
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\PelbeRex\GAMING MOUSE"))
            {
                Assert.Equal("13", key.GetValue("Language"));
            }
        }
    }
}
