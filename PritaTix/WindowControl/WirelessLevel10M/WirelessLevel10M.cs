namespace PritaTix.WindowControl.WirelessLevel10M
{
    /// <summary>
    /// The wireless Level 10 M speaks the Level 10 M Advanced protocol (the same profile switch,
    /// firmware check and update, EEPROM layout and art), so it is that window under the wireless
    /// model's own name, folders and registry key.
    /// </summary>
    public class WirelessLevel10M : L10MAIR.L10MAIR
    {
        public WirelessLevel10M() : base("Level 10 M Wireless") { }
    }
}
