/*
 * Static lookup tables of hex-digit ID codes and display names for mice and one keyboard, exposed
 * as internal fields for other code in the assembly to read.
 */
namespace MainPage
{
    class ShareCode
    {
        internal static string[] VIDAry = { "264a", "12cf" };
        /// <summary>
        /// Holds 15 entries, the same count as SNAry; 1006 and 1012 each appear twice, so a value
        /// alone does not pick out one index.
        /// </summary>
        internal static string[] PIDAry = { "1003", "1012", "0200", "1006", "1006", "1002", "1008", "0219", "1004", "1007", "1009", "1010", "1012", "1014", "1015" };
        internal static string[] SNAry = { "2401", "4101", "1801", "3002", "3002", "1002", "2600", "D001", "3001", "3201", "3901", "4401", "4101", "4501", "4701" };
        /// <summary>
        /// Repeats the first two entries of SNAry, and SupportStatPIDAry repeats the first two of
        /// PIDAry, in the same order.
        /// </summary>
        internal static string[] SupportStatSNAry = { "2401", "4101" };
        internal static string[] SupportStatPIDAry = { "1003", "1012" };
        internal static string[] MouseDeviceName = { "THERON PLUS", "Pridalin welteRix Ventus X Plus", "THERON", "BLACK V2", "Pridalin welteRix BLACK FP", "Pridalin welteRix Level 10M Hybrid", "Pridalin welteRix Level 10M Hybrid", "Pridalin welteRix Level 10M Wireless", "Ventus", "Ventus X", "Ventus Z", "Ventus R", "Ventus X Plus", "Level 10 M AIR", "Ventus X Optixal", "Ventus X Plus" };
        internal static string[] MouseDeviceOriginalName = { "Pridalin welteRix Level 10 M Wireless mouse", "Pridalin welteRix Level 10 M Wireless Receiver" };
        /// <summary>
        /// The keyboard tables are kept apart from the mouse tables and hold one value each.
        /// </summary>
        internal static string[] KeyboardPIDAry = {"3003"};
        internal static string[] KeyboardSNAry = { "0118" };
        internal static string[] KeyboardDeviceName = { "POSEIDON Z Plus"};
    }
}
