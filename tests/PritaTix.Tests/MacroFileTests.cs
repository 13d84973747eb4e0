using System.Collections.Generic;
using System.IO;
using PritaTix.EEPROM;
using PritaTix.MainPage;
using PritaTix.WindowControl;
using Xunit;

namespace PritaTix.Tests
{
    public class MacroFileTests
    {
        /// <summary>
        /// MacroPage saves, a button window lists the folder and loads the file by its key, and
        /// the stored macro's name is read back as Functions.GetMacro does.
        /// </summary>
        [Theory]
        [InlineData("VENTUSX", 240)]
        [InlineData("BLACK V2", 292)]
        [InlineData("VENTUSR", 256)]
        public void SavedMacroIsListedAndReadBackByTheButtonWindows(string Model, int Length)
        {
            string Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + Path.DirectorySeparatorChar;
            try
            {
                List<byte[]> Steps = new List<byte[]> { new byte[] { 0x01, 0x70, 20, 0 }, new byte[] { 0x01, 0x06, 0x2C, 0x01 }, new byte[] { 0x02, 0x06, 0, 0 } };
                MacroFile.Save(Folder, "Copy Ctrl+C", Steps, MacroFile.FileLength(Model));

                // ListMacro / MAssign_SelectionChanged
                string[] Files = Directory.GetFiles(Folder, "*.mac", SearchOption.AllDirectories);
                Assert.Single(Files);
                string Key = Files[0].Replace("\\\\", "\\").Replace(Folder, "").Replace(".mac", "");
                byte[] Data = File.ReadAllBytes(Folder + Key + ".mac");

                Assert.Equal(Length, Data.Length);
                Assert.Equal(new byte[] { 0x05, 0 }, new[] { Data[0], Data[1] });
                EEPROMAddress.Profile1Macro1 = Data;
                Assert.Equal(Key, Functions.GetMacro(0, 0)[0]);
                Assert.Equal(Steps, MacroFile.Steps(Data));
            }
            finally
            {
                if (Directory.Exists(Folder))
                    Directory.Delete(Folder, true);
            }
        }

        /// <summary>
        /// Level 10 M's WriteMacro sends MacroData[0x28..0xF7] as the steps, so every step the
        /// editor can record must end by byte 248.
        /// </summary>
        [Fact]
        public void Level10MStepsEndWhereItsButtonWindowStopsSending()
        {
            int Length = MacroFile.FileLength("Level 10 M");
            Assert.Equal(0x28 + 208, MacroFile.StepStart + MacroFile.StepSize * MacroFile.MaxSteps(Length));
        }

        [Theory]
        [InlineData("Copy", true)]
        [InlineData("12345678901234567", true)]
        [InlineData("123456789012345678", false)]
        [InlineData("", false)]
        [InlineData("a.mac b", false)]
        [InlineData("a/b", false)]
        public void NameMustFitTheSlotAndTheFileKey(string Name, bool Valid)
        {
            Assert.Equal(Valid, MacroFile.NameValid(Name));
        }
    }
}
