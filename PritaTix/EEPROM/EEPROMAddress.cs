namespace PritaTix.EEPROM
{
    /// <summary>
    /// Profile, name and macro buffers shared by a model's windows. Each main window allocates
    /// what it uses; a ProfileNData left null means that profile has not been read yet.
    /// </summary>
    public static class EEPROMAddress
    {
        public static byte[] ProfileData, ProfileDataTemp;
        public static byte[] ProfileName, Profile1Name, Profile2Name, Profile3Name, Profile4Name, Profile5Name;
        public static byte[] Profile1Data, Profile2Data, Profile3Data, Profile4Data, Profile5Data;
        /// <summary>名稱長度 (bytes)</summary>
        public static byte PL, P1L, P2L, P3L, P4L, P5L;
        public static byte[] ProfileMacro1, ProfileMacro2, ProfileMacro3, ProfileMacro4, ProfileMacro5, ProfileMacro6, ProfileMacro7, ProfileMacro8, ProfileMacro9;
        public static byte[] Profile1Macro1, Profile1Macro2, Profile1Macro3, Profile1Macro4, Profile1Macro5, Profile1Macro6, Profile1Macro7, Profile1Macro8, Profile1Macro9;
        public static byte[] Profile2Macro1, Profile2Macro2, Profile2Macro3, Profile2Macro4, Profile2Macro5, Profile2Macro6, Profile2Macro7, Profile2Macro8, Profile2Macro9;
        public static byte[] Profile3Macro1, Profile3Macro2, Profile3Macro3, Profile3Macro4, Profile3Macro5, Profile3Macro6, Profile3Macro7, Profile3Macro8, Profile3Macro9;
        public static byte[] Profile4Macro1, Profile4Macro2, Profile4Macro3, Profile4Macro4, Profile4Macro5, Profile4Macro6, Profile4Macro7, Profile4Macro8, Profile4Macro9;
        public static byte[] Profile5Macro1, Profile5Macro2, Profile5Macro3, Profile5Macro4, Profile5Macro5, Profile5Macro6, Profile5Macro7, Profile5Macro8, Profile5Macro9;
    }
}
