namespace PritaTix.WindowControl.FirmwareUpdate
{
    /// <summary>
    /// Bootloader(ISP)指令: the unlock that MainWindow.CheckISPPASSWord shows, and the firmware page
    /// of the other updaters.
    /// </summary>
    public static class ISPCommand
    {
        /// <summary>
        /// SPI magic, query, and the model's password when reply byte 6 is 0x03. The bootloader
        /// accepts when reply bytes 5 to 8 are 0xFA.
        /// </summary>
        public static bool Unlock(string MouseDevice, byte[] PassWord)
        {
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xAA, 0x55, 0xA5, 0x5A, 0xFF, 0x00, 0x33, 0xCC }, MouseDevice, 9);//SPI
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0x01, 0xAA, 0x55, 0x00, 0x00, 0x00, 0x00, 0x00 }, MouseDevice, 9);
            byte[] get = MainPage.Functions.GetFeature(0, MouseDevice, 9);
            if (get[6] == 0x03)
            {
                MainPage.Functions.SetFeature(PassWord, MouseDevice, 9);
                get = MainPage.Functions.GetFeature(0, MouseDevice, 9);
            }
            return get[5] == 0xFA && get[6] == 0xFA && get[7] == 0xFA && get[8] == 0xFA;
        }
        /// <summary>
        /// Page n as one 2053-byte report: 0x0A, 0x10 (send flash), n, checksum, FWFILE[2048n ..
        /// 2048n + 2047], 0.
        /// </summary>
        public static byte[] Page(byte[] FWFILE, byte Page)
        {
            byte[] FWarray = new byte[2048 + 5];//空5byte
            byte FWsum = 0;
            for (int i = 0; i < 2048; i++)
                FWarray[i + 4] = FWFILE[2048 * Page + i];
            FWarray[0] = 0x0A;
            FWarray[1] = 0x10;
            FWarray[2] = Page;
            for (int j = 4; j < 2053; j++)
                FWsum += FWarray[j];
            // Two's complement, so data plus checksum add to zero mod 256. A zero sum stays 0,
            // because 255 - 0 + 1 = 256 would overflow Convert.ToByte.
            if (FWsum != 0)
                FWsum = System.Convert.ToByte((255 - FWsum) + 1);
            FWarray[3] = FWsum;
            return FWarray;
        }
    }
}
