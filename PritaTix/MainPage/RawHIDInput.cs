using System;
using System.Runtime.InteropServices;

namespace PritaTix.MainPage
{
    /// <summary>
    /// Raw input device information: the callers ask for the device name of a WM_INPUT sender,
    /// first for the size, then into a buffer of that size, and read it as ANSI.
    /// </summary>
    public static class RawHIDInput
    {
        public const uint RIDI_DEVICENAME = 0x20000007;

        [DllImport("user32.dll", EntryPoint = "GetRawInputDeviceInfoA", CharSet = CharSet.Ansi)]
        public static extern uint GetRawInputDeviceInfo(IntPtr hDevice, uint uiCommand, IntPtr pData, ref uint pcbSize);
    }
}
