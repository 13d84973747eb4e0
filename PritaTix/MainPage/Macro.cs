using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PritaTix.MainPage
{
    /// <summary>
    /// 鍵盤錄製. Key names (English) ↔ HID keyboard usage codes, and the decoding of a WM_INPUT
    /// keyboard event. The codes 0x70–0x77 stand for the modifiers L-Ctrl, L-Shift, L-Alt, L-Win,
    /// R-Ctrl, R-Shift, R-Alt and R-Win (modifier-mask bit n ↔ 0x70 + n).
    /// </summary>
    public static class Macro
    {
        public class Macrox
        {
            public string Button = "";  // key name
            public string Action = "";  // Language.S75 on a key press
        }

        #region 按鍵表
        /// <summary>
        /// HID usage code, Windows virtual-key code, English name.
        /// </summary>
        private static readonly List<(byte Code, int VKey, string Name)> KeyTable = BuildKeyTable();

        private static List<(byte Code, int VKey, string Name)> BuildKeyTable()
        {
            List<(byte Code, int VKey, string Name)> t = new List<(byte Code, int VKey, string Name)>();
            for (int i = 0; i < 26; i++)
            {
                t.Add(((byte)(0x04 + i), 'A' + i, ((char)('A' + i)).ToString()));
            }
            for (int i = 1; i <= 9; i++)
            {
                t.Add(((byte)(0x1D + i), 0x30 + i, i.ToString()));
            }
            t.Add((0x27, 0x30, "0"));
            t.Add((0x28, 0x0D, "Enter"));
            t.Add((0x29, 0x1B, "Esc"));
            t.Add((0x2A, 0x08, "Backspace"));
            t.Add((0x2B, 0x09, "Tab"));
            t.Add((0x2C, 0x20, "Space"));
            t.Add((0x2D, 0xBD, "-"));
            t.Add((0x2E, 0xBB, "="));
            t.Add((0x2F, 0xDB, "["));
            t.Add((0x30, 0xDD, "]"));
            t.Add((0x31, 0xDC, "\\"));
            t.Add((0x33, 0xBA, ";"));
            t.Add((0x34, 0xDE, "'"));
            t.Add((0x35, 0xC0, "`"));
            t.Add((0x36, 0xBC, ","));
            t.Add((0x37, 0xBE, "."));
            t.Add((0x38, 0xBF, "/"));
            t.Add((0x39, 0x14, "Caps Lock"));
            for (int i = 1; i <= 12; i++)
            {
                t.Add(((byte)(0x39 + i), 0x6F + i, "F" + i));
            }
            t.Add((0x46, 0x2C, "Print Screen"));
            t.Add((0x47, 0x91, "Scroll Lock"));
            t.Add((0x48, 0x13, "Pause"));
            t.Add((0x49, 0x2D, "Insert"));
            t.Add((0x4A, 0x24, "Home"));
            t.Add((0x4B, 0x21, "Page Up"));
            t.Add((0x4C, 0x2E, "Delete"));
            t.Add((0x4D, 0x23, "End"));
            t.Add((0x4E, 0x22, "Page Down"));
            t.Add((0x4F, 0x27, "Right Arrow"));
            t.Add((0x50, 0x25, "Left Arrow"));
            t.Add((0x51, 0x28, "Down Arrow"));
            t.Add((0x52, 0x26, "Up Arrow"));
            t.Add((0x53, 0x90, "Num Lock"));
            t.Add((0x54, 0x6F, "Num /"));
            t.Add((0x55, 0x6A, "Num *"));
            t.Add((0x56, 0x6D, "Num -"));
            t.Add((0x57, 0x6B, "Num +"));
            t.Add((0x58, -1, "Num Enter"));    // Enter with the E0 flag, see KeyName
            for (int i = 1; i <= 9; i++)
            {
                t.Add(((byte)(0x58 + i), 0x60 + i, "Num " + i));
            }
            t.Add((0x62, 0x60, "Num 0"));
            t.Add((0x63, 0x6E, "Num ."));
            t.Add((0x64, 0xE2, "<>"));
            t.Add((0x65, 0x5D, "Menu"));
            t.Add((0x70, 0xA2, "L-Ctrl"));
            t.Add((0x71, 0xA0, "L-Shift"));
            t.Add((0x72, 0xA4, "L-Alt"));
            t.Add((0x73, 0x5B, "L-Win"));
            t.Add((0x74, 0xA3, "R-Ctrl"));
            t.Add((0x75, 0xA1, "R-Shift"));
            t.Add((0x76, 0xA5, "R-Alt"));
            t.Add((0x77, 0x5C, "R-Win"));
            return t;
        }

        /// <summary>
        /// [0] is the English name of the key code; "" for a code with no key.
        /// </summary>
        public static string[] GetKeyData(byte code)
        {
            foreach (var key in KeyTable)
            {
                if (key.Code == code)
                {
                    return new string[] { key.Name };
                }
            }
            return new string[] { "" };
        }

        /// <summary>
        /// The HID usage code of a key name from RecordMacro (0 for an unknown name). Press and
        /// release have the same code.
        /// </summary>
        public static byte GetKeyScanCode(string button, string action)
        {
            foreach (var key in KeyTable)
            {
                if (key.Name == button)
                {
                    return key.Code;
                }
            }
            return 0;
        }
        #endregion

        #region 錄製
        [DllImport("user32.dll")]
        private static extern uint GetRawInputData(IntPtr hRawInput, uint uiCommand, IntPtr pData, ref uint pcbSize, uint cbSizeHeader);
        private const uint RID_INPUT = 0x10000003;
        private const int RIM_TYPEKEYBOARD = 1;
        private const int RI_KEY_BREAK = 1, RI_KEY_E0 = 2;

        private static Macrox KeyDatax = new Macrox();

        /// <summary>
        /// Clears the key data before a new event is recorded.
        /// </summary>
        public static void initKeyDatax()
        {
            KeyDatax = new Macrox();
        }

        /// <summary>
        /// Decodes a WM_INPUT keyboard event into the key name and its action: Language.S75 when
        /// pressed, "Key Up" (in the current language) when released. Any other message or
        /// device, or a key not in the table, leaves both empty.
        /// </summary>
        public static Macrox RecordMacro(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            if (msg != 0x00FF)
            {
                return KeyDatax;
            }
            int header = 8 + 2 * IntPtr.Size; // RAWINPUTHEADER: dwType, dwSize, hDevice, wParam
            uint size = 0;
            GetRawInputData(lParam, RID_INPUT, IntPtr.Zero, ref size, (uint)header);
            if (size < header + 16) // RAWKEYBOARD: MakeCode, Flags, Reserved, VKey, Message, ExtraInformation
            {
                return KeyDatax;
            }
            IntPtr data = Marshal.AllocHGlobal((int)size);
            try
            {
                if (GetRawInputData(lParam, RID_INPUT, data, ref size, (uint)header) == size && Marshal.ReadInt32(data) == RIM_TYPEKEYBOARD)
                {
                    int make = (ushort)Marshal.ReadInt16(data, header);
                    int flags = (ushort)Marshal.ReadInt16(data, header + 2);
                    int vkey = (ushort)Marshal.ReadInt16(data, header + 6);
                    string name = KeyName(vkey, make, (flags & RI_KEY_E0) != 0);
                    if (name != "")
                    {
                        KeyDatax.Button = name;
                        KeyDatax.Action = (flags & RI_KEY_BREAK) == 0 ? Language.S75 : Language.ReturnToolTipMultiLan("Key Up");
                    }
                }
            }
            finally
            {
                Marshal.FreeHGlobal(data);
            }
            return KeyDatax;
        }

        // Raw input gives Shift/Ctrl/Alt without side and the keypad keys (Num Lock off) as the
        // navigation keys; the make code and the E0 flag tell them apart.
        private static readonly int[] NumPadNavigation = { 0x2D, 0x23, 0x28, 0x22, 0x25, 0x0C, 0x27, 0x24, 0x26, 0x21, 0x2E }; // Num 0–9, Num .

        private static string KeyName(int vkey, int make, bool e0)
        {
            switch (vkey)
            {
                case 0x10:
                    if (e0)
                    {
                        return ""; // the fake Shift sent around the extended keys
                    }
                    vkey = make == 0x36 ? 0xA1 : 0xA0;
                    break;
                case 0x11:
                    vkey = e0 ? 0xA3 : 0xA2;
                    break;
                case 0x12:
                    vkey = e0 ? 0xA5 : 0xA4;
                    break;
                case 0x0D:
                    if (e0)
                    {
                        return "Num Enter";
                    }
                    break;
            }
            int pad = Array.IndexOf(NumPadNavigation, vkey);
            if (!e0 && pad >= 0)
            {
                vkey = pad < 10 ? 0x60 + pad : 0x6E;
            }
            foreach (var key in KeyTable)
            {
                if (key.VKey == vkey)
                {
                    return key.Name;
                }
            }
            return "";
        }
        #endregion
    }
}
