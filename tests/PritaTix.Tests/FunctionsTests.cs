/*
 * Checks the pure conversions in Functions (slider position to DPI text or byte, single-bit set,
 * clear and read, string cutting) and its readers of stored macros and per-button programs. The
 * macro readers take their bytes from static EEPROMAddress slots that each test fills directly.
 * RunApp reads values under the model's HKCU key, which a RegistryRestore puts back afterwards.
 */
using System.Text;
using Microsoft.Win32;
using PritaTix.EEPROM;
using PritaTix.MainPage;
using Xunit;

namespace PritaTix.Tests
{
    public class FunctionsTests
    {
        [Fact]
        public void PathDPIValue_ShowsHundredsOfDPI()
        {
            // The text is the slider position times 100: 1 gives "100" and 57 gives "5700".
            Assert.Equal("100", Functions.PathDPIValue(1));
            Assert.Equal("5700", Functions.PathDPIValue(57));
        }

        [Fact]
        public void A95_RoundTripsOverSliderRange()
        {
            Assert.Equal(1, Functions.A95PathDPIValue(1));
            // Slider 57 maps to 63, so this is not the identity; the loop checks that
            // A95PathSliderValue inverts the mapping at every position from 1 to 57.
            Assert.Equal(63, Functions.A95PathDPIValue(57));
            for (int Slider = 1; Slider <= 57; Slider++)
            {
                Assert.Equal(Slider, Functions.A95PathSliderValue(Functions.A95PathDPIValue(Slider)));
            }
        }

        [Fact]
        public void A95_225_RoundTripsWithHighBitAsFlag()
        {
            for (int Slider = 1; Slider <= 110; Slider++)
            {
                // Past 57 the DPI byte alone no longer tells the position (57 gives 253, 58 gives
                // 2), so the flag byte with bit 0 set must be passed back with it.
                byte Flag = (byte)(Slider > 57 ? 1 : 0);
                Assert.Equal(Slider, Functions.A95_225PathSliderValue(Functions.A95_225PathDPIValue(Slider), Flag));
            }
        }

        /// <summary>
        /// Only bit 0 of the flag byte counts: a raw 0x03 still gives 58, and 0x02 (the Y flag
        /// alone) still gives 57.
        /// </summary>
        [Theory]
        [InlineData(57, 253, 0x00, 57)]
        [InlineData(58, 2, 0x01, 58)]
        [InlineData(58, 2, 0x03, 58)]  // raw flag byte: only bit 0 counts
        [InlineData(57, 253, 0x02, 57)] // the Y flag alone leaves X at 57
        public void A95_225_FlagEdgeAt57And58(int Slider, byte Low, byte Flag, int Back)
        {
            Assert.Equal(Low, Functions.A95_225PathDPIValue(Slider));
            Assert.Equal(Back, Functions.A95_225PathSliderValue(Low, Flag));
        }

        /// <summary>
        /// Both helpers must agree: "1" sets the bit and "0" clears it, so 0x00 bit 1 gives 0x02,
        /// 0x03 bit 0 gives 0x02, and 0xFF bit 1 gives 0xFD.
        /// </summary>
        [Theory]
        [InlineData(0x00, 1, "1", 0x02)]
        [InlineData(0x03, 0, "0", 0x02)]
        [InlineData(0xFF, 1, "0", 0xFD)]
        public void SetByteBit_And_SetBitData_SetOrClearOneBit(byte Value, int Bit, string State, byte Expected)
        {
            Assert.Equal(Expected, Functions.SetByteBit(Value, Bit, State));
            Assert.Equal(Expected, Functions.SetBitData(Value, Bit, State));
        }

        [Theory]
        [InlineData(0x02, 0, 0)]
        [InlineData(0x02, 1, 1)]
        public void ReturnBitData_GivesZeroOrOne(byte Value, int Bit, byte Expected)
        {
            // The result is the bit shifted down to 0 or 1, not the masked value: 0x02 at bit 1
            // gives 1, not 2.
            Assert.Equal(Expected, Functions.ReturnBitData(Value, Bit));
        }

        [Theory]
        [InlineData("Macro", "Macro")]
        [InlineData("ABCDEFGHIJKLMNOPQRSTUVWXYZ1234", "ABCDEFGHIJKLMNOPQRSTUVWXYZ12")]
        public void SmallerString_CutsTo28(string Text, string Expected)
        {
            // A 30-character text keeps its first 28 characters; a shorter one comes back
            // unchanged.
            Assert.Equal(Expected, Functions.SmallerString(Text, 28));
        }

        [Fact]
        public void GetMacro_ReadsNameAndRepeatModeFromSlot()
        {
            // Slot layout used here: byte 0 holds the repeat mode, byte 5 the name's length in
            // bytes, and the UTF-16 name starts at byte 6; "Reload" is 12 bytes.
            byte[] Name = Encoding.Unicode.GetBytes("Reload");
            byte[] Slot = new byte[256];
            Slot[0] = 12;
            Slot[5] = (byte)Name.Length;
            Name.CopyTo(Slot, 6);
            EEPROMAddress.Profile2Macro3 = Slot;
            // profile and button are 0-based: Profile2Macro3 is profile 1, button 2
            Assert.Equal(new[] { "Reload", "12" }, Functions.GetMacro(1, 2));
        }

        [Fact]
        public void THERONGetMacro_UnfilledSlotGivesEmptyTexts()
        {
            // An unfilled (null) slot gives two empty strings instead of throwing.
            EEPROMAddress.Profile5Macro9 = null;
            Assert.Equal(new[] { "", "" }, Functions.THERONGetMacro(4, 8));
        }

        [Fact]
        public void RunApp_ReadsTheButtonsProgramFromRegistry()
        {
            const string Model = "PritaTixTestModel";
            // Deletes the test model's key, and the PelbeRex keys above it that were not there.
            RegistryRestore Saved = new RegistryRestore("Software\\PelbeRex\\GAMING MOUSE\\" + Model, "Profile2Button4App");
            using (RegistryKey Key = Registry.CurrentUser.CreateSubKey("Software\\PelbeRex\\GAMING MOUSE\\" + Model))
            {
                Key.SetValue("Profile2Button4App", "C:\\Games\\game.exe");
                Key.SetValue("Profile2Button4AppName", "game.exe");
            }
            try
            {
                // RunApp(2, 4) reads "Profile2Button4App" and "Profile2Button4AppName" and returns
                // them in that order.
                Assert.Equal(new[] { "C:\\Games\\game.exe", "game.exe" }, Functions.RunApp(2, 4, false, Model));
                // Another profile, or a model with no key, gives two empty strings.
                Assert.Equal(new[] { "", "" }, Functions.RunApp(3, 4, false, Model));
                Assert.Equal(new[] { "", "" }, Functions.RunApp(2, 4, false, Model + "Missing"));
            }
            finally
            {
                // Runs in finally so the registry is put back even when an assertion fails.
                Saved.Dispose();
            }
        }
    }
}
