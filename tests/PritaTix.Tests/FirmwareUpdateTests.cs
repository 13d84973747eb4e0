using PritaTix.WindowControl.FirmwareUpdate;
using Xunit;

namespace PritaTix.Tests
{
    public class FirmwareUpdateTests
    {
        /// <summary>
        /// A firmware page is 0A 10 page checksum + the page's 2048 bytes + 0, with bytes 3..2052
        /// adding to zero; a zero sum keeps checksum 0.
        /// </summary>
        [Theory]
        [InlineData(0x37, 0xC9)]
        [InlineData(0x00, 0x00)]
        public void PageCarriesItsDataAndZeroSumChecksum(byte value, byte checksum)
        {
            byte[] image = new byte[2 * 2048];
            image[2048 + 5] = value;
            byte[] page = ISPCommand.Page(image, 1);
            Assert.Equal(2053, page.Length);
            Assert.Equal(new byte[] { 0x0A, 0x10, 0x01, checksum }, new[] { page[0], page[1], page[2], page[3] });
            Assert.Equal(value, page[4 + 5]);
        }
    }
}
