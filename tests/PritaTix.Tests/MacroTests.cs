/*
 * Checks Macro's key table in both directions: GetKeyData turns a key code into its name, and
 * GetKeyScanCode turns the name back, given Language.S75. Rows cover letters, digits, Tab, F5,
 * arrows, the keypad and the eight modifiers 0x70 to 0x77.
 */
using PritaTix.MainPage;
using Xunit;

namespace PritaTix.Tests
{
    public class MacroTests
    {
        [Theory]
        [InlineData(0x04, "A")]
        [InlineData(0x27, "0")]
        [InlineData(0x2B, "Tab")]
        [InlineData(0x3E, "F5")]
        [InlineData(0x4F, "Right Arrow")]
        [InlineData(0x62, "Num 0")]
        [InlineData(0x70, "L-Ctrl")]
        [InlineData(0x71, "L-Shift")]
        [InlineData(0x72, "L-Alt")]
        [InlineData(0x73, "L-Win")]
        [InlineData(0x74, "R-Ctrl")]
        [InlineData(0x75, "R-Shift")]
        [InlineData(0x76, "R-Alt")]
        [InlineData(0x77, "R-Win")]
        public void KeyNameAndUsageCodeMapBothWays(byte code, string name)
        {
            Assert.Equal(name, Macro.GetKeyData(code)[0]);
            Assert.Equal(code, Macro.GetKeyScanCode(name, Language.S75));
        }

        [Fact]
        public void UnknownKeyGivesEmptyNameAndCodeZero()
        {
            // An unknown code gives an empty name, and an unknown name gives code 0.
            Assert.Equal("", Macro.GetKeyData(0x00)[0]);
            Assert.Equal(0, Macro.GetKeyScanCode("No Key", Language.S75));
        }
    }
}
