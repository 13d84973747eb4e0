using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace PritaTix.WindowControl
{
    /// <summary>
    /// .mac 檔案格式, as the ButtonAssBackGround windows read it (ListMacro, MAssign_SelectionChanged,
    /// WriteMacro) and as the main windows and Functions.GetMacro decode a stored macro:
    /// [0] repeat mode, [1] repeat count (both overwritten by the button window's MRepeat),
    /// [5] name length in bytes, [6..] UTF-16LE name, equal to the file's base name.
    /// Event encoding (written here, read by nothing else in this program): from byte 40, one
    /// 4-byte step per key event: [0] 0x01 key down / 0x02 key up, [1] key code (HID usage from
    /// Macro.GetKeyScanCode, 0x70-0x77 for L-Ctrl..R-Win as in Macro.GetKeyData), [2..3] delay in
    /// ms after the step, little-endian. A step whose first byte is 0 ends the list.
    /// </summary>
    public static class MacroFile
    {
        public const int StepStart = 40;
        public const int StepSize = 4;
        /// <summary>
        /// 名稱上限: 17 UTF-16 characters fit the [5..39] area that the 292-byte models send.
        /// </summary>
        public const int NameLength = 17;

        /// <summary>
        /// File length the current model's button window sends whole: 240 for VENTUS X and
        /// VENTUS X PLUS (one 240-byte report), 292 for BLACK V2, VENTUS and THERON, 248 for
        /// Level 10 M (its button window sends bytes 0 to 247 only), 256 for the models with
        /// 256-byte macro slots.
        /// </summary>
        public static int FileLength(string ModelName)
        {
            switch (ModelName)
            {
                case "VENTUSX":
                case "VENTUSXPLUS":
                    return 240;
                case "BLACK V2":
                case "VENTUS":
                case "THERON":
                    return 292;
                case "Level 10 M":
                    return 248;
                default:
                    return 256;
            }
        }

        public static int MaxSteps(int Length)
        {
            return (Length - StepStart) / StepSize;
        }

        /// <summary>
        /// 名稱檢查: not empty, at most 17 characters, usable as a file name, and without ".mac",
        /// which ListMacro strips from the whole path.
        /// </summary>
        public static bool NameValid(string Name)
        {
            return Name.Length > 0 && Name.Length <= NameLength && Name.Trim() == Name
                && Name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && Name.IndexOf(".mac", StringComparison.OrdinalIgnoreCase) < 0;
        }

        /// <summary>
        /// Builds the file: repeat "once" (0x05, 0), the name, then the steps (each 4 bytes).
        /// </summary>
        public static byte[] Build(string Name, List<byte[]> Steps, int Length)
        {
            byte[] Data = new byte[Length];
            Data[0] = 0x05;
            Data[1] = 0;
            byte[] NameData = Encoding.Unicode.GetBytes(Name);
            Data[5] = (byte)NameData.Length;
            Array.Copy(NameData, 0, Data, 6, NameData.Length);
            for (int i = 0; i < Steps.Count && i < MaxSteps(Length); i++)
            {
                Array.Copy(Steps[i], 0, Data, StepStart + StepSize * i, StepSize);
            }
            return Data;
        }

        public static List<byte[]> Steps(byte[] Data)
        {
            List<byte[]> Steps = new List<byte[]>();
            for (int i = StepStart; i + StepSize <= Data.Length && Data[i] != 0; i += StepSize)
            {
                byte[] Step = new byte[StepSize];
                Array.Copy(Data, i, Step, 0, StepSize);
                Steps.Add(Step);
            }
            return Steps;
        }

        /// <summary>
        /// Writes Folder + Name + ".mac" (Folder ends with a backslash, like Define.MacroFolder).
        /// </summary>
        public static void Save(string Folder, string Name, List<byte[]> Steps, int Length)
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllBytes(Folder + Name + ".mac", Build(Name, Steps, Length));
        }
    }
}
