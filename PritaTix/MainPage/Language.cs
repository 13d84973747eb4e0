using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace PritaTix.MainPage
{
    /// <summary>
    /// 多國語言. Every text is written in English in the code and translated through the table of
    /// the current language. A table comes from the file "Language.&lt;LCID&gt;.txt" beside the
    /// exe (UTF-8, one "English&lt;TAB&gt;Translation" line each, "\n" for a line break). A text
    /// with no translation comes back unchanged.
    /// </summary>
    public static class Language
    {
        #region 語言資料
        /// <summary>
        /// The order of the Lan lists in every window. The start-up id is an index into it, the
        /// windows pass the LCID itself.
        /// </summary>
        private static readonly int[] LCID = { 1033, 1049, 1031, 1036, 3082, 1029, 1045, 1054, 1055, 2070, 1028, 2052, 1041, 1042 };
        private static readonly Dictionary<int, Dictionary<string, string>> Table = new Dictionary<int, Dictionary<string, string>>();   // English → translation
        private static readonly Dictionary<int, Dictionary<string, string>> Reverse = new Dictionary<int, Dictionary<string, string>>(); // translation → English
        private static int NowLan = 1033;
        #endregion

        #region 語言檔
        /// <summary>
        /// Loads the tables of all languages at once, because a switch translates from the
        /// previous language. A missing or unreadable file leaves that language English.
        /// </summary>
        public static void LoadLanguageFile()
        {
            Table.Clear();
            Reverse.Clear();
            foreach (int lan in LCID)
            {
                Dictionary<string, string> tr = new Dictionary<string, string>();
                Dictionary<string, string> en = new Dictionary<string, string>();
                try
                {
                    string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Language." + lan + ".txt");
                    if (File.Exists(file))
                    {
                        foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
                        {
                            string[] pair = line.Replace("\\n", "\n").Split('\t');
                            if (pair.Length == 2 && pair[0] != "" && pair[1] != "")
                            {
                                tr[pair[0]] = pair[1];
                                en[pair[1]] = pair[0];
                            }
                        }
                    }
                }
                catch (Exception) { }
                Table[lan] = tr;
                Reverse[lan] = en;
            }
        }
        #endregion

        #region 語言切換
        /// <summary>
        /// Sets the current language. At start-up the id is the list index 0–13 (App.Args[1]),
        /// otherwise an LCID; anything else throws ArgumentOutOfRangeException, and the start-up
        /// caller then falls back to index 0. A switch by the user is kept as the list index in
        /// HKCU\Software\PelbeRex\GAMING MOUSE, value "Language".
        /// </summary>
        public static void LanguageSelect(int id, bool startup)
        {
            if (startup && id >= 0 && id < LCID.Length)
            {
                id = LCID[id];
            }
            int index = Array.IndexOf(LCID, id);
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("id");
            }
            NowLan = id;
            if (!startup)
            {
                try
                {
                    using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\PelbeRex\GAMING MOUSE"))
                    {
                        key.SetValue("Language", index.ToString());
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// The LCID of the current language.
        /// </summary>
        public static int LanguageReturn()
        {
            return NowLan;
        }
        #endregion

        #region 翻譯
        private static string Translate(int lan, string english)
        {
            Dictionary<string, string> tr;
            string text;
            if (english != null && Table.TryGetValue(lan, out tr) && tr.TryGetValue(english, out text))
            {
                return text;
            }
            return english;
        }

        private static string English(int lan, string text)
        {
            Dictionary<string, string> en;
            string english;
            if (text != null && Reverse.TryGetValue(lan, out en) && en.TryGetValue(text, out english))
            {
                return english;
            }
            return text;
        }

        /// <summary>
        /// English → current language.
        /// </summary>
        public static string ReturnToolTipMultiLan(string english)
        {
            return Translate(NowLan, english);
        }

        /// <summary>
        /// A text shown in language oldLang → the same text in the current language.
        /// </summary>
        public static string ReturnToolTipMultiLanEX(string text, int oldLang)
        {
            return Translate(NowLan, English(oldLang, text));
        }

        /// <summary>
        /// Current language → English, for the English case labels of the button windows.
        /// </summary>
        public static string ReturnEnglish(string text)
        {
            return English(NowLan, text);
        }

        /// <summary>
        /// Re-translates the texts of a window's grid from oldLang to the current language.
        /// TextBox and ComboBox hold user names (profile files) and are left alone.
        /// </summary>
        public static void SetTextEX(UIElementCollection items, int oldLang)
        {
            if (oldLang == NowLan)
            {
                return;
            }
            foreach (UIElement item in items)
            {
                SetText(item, oldLang);
            }
        }

        private static void SetText(UIElement item, int oldLang)
        {
            if (item is TextBox || item is ComboBox)
            {
                return;
            }
            if (item is ContentControl control)
            {
                if (control.Content is string content)
                {
                    control.Content = ReturnToolTipMultiLanEX(content, oldLang);
                }
                else if (control.Content is UIElement child)
                {
                    SetText(child, oldLang);
                }
            }
            if (item is TextBlock block)
            {
                block.Text = ReturnToolTipMultiLanEX(block.Text, oldLang);
            }
            if (item is FrameworkElement element && element.ToolTip is string tip)
            {
                element.ToolTip = ReturnToolTipMultiLanEX(tip, oldLang);
            }
            if (item is Panel panel)
            {
                foreach (UIElement child in panel.Children)
                {
                    SetText(child, oldLang);
                }
            }
            else if (item is Decorator decorator && decorator.Child != null)
            {
                SetText(decorator.Child, oldLang);
            }
        }
        #endregion

        #region 文字
        public static string BonusName => ReturnToolTipMultiLan("PelbeRex GAMING MOUSE");
        /// <summary>
        /// The action of a key press from Macro.RecordMacro.
        /// </summary>
        public static string S75 => ReturnToolTipMultiLan("Key Down");

        public static string Text001 => ReturnToolTipMultiLan("Click");
        public static string Text002 => ReturnToolTipMultiLan("Right Button");
        public static string Text003 => ReturnToolTipMultiLan("Scroll Button");
        public static string Text004 => ReturnToolTipMultiLan("Double Click");
        public static string Text005 => ReturnToolTipMultiLan("Backward");
        public static string Text006 => ReturnToolTipMultiLan("Forward");
        public static string Text007 => ReturnToolTipMultiLan("Scroll Up");
        public static string Text008 => ReturnToolTipMultiLan("Scroll Down");
        public static string Text009 => ReturnToolTipMultiLan("Volume Down");   // 0xEA
        public static string Text010 => ReturnToolTipMultiLan("Volume Up");     // 0xE9
        public static string Text011 => ReturnToolTipMultiLan("Temporary");
        public static string Text012 => ReturnToolTipMultiLan("Level up");
        public static string Text013 => ReturnToolTipMultiLan("Level down");
        public static string Text014 => ReturnToolTipMultiLan("On The Fly");
        public static string Text015 => ReturnToolTipMultiLan("Rotate [+]");
        public static string Text042 => ReturnToolTipMultiLan("Profile 1");
        public static string Text043 => ReturnToolTipMultiLan("Profile 2");
        public static string Text044 => ReturnToolTipMultiLan("Profile 3");
        public static string Text045 => ReturnToolTipMultiLan("Profile 4");
        public static string Text046 => ReturnToolTipMultiLan("Profile 5");
        public static string Text067 => ReturnToolTipMultiLan("OK");
        public static string Text068 => ReturnToolTipMultiLan("Apply");
        public static string Text096 => ReturnToolTipMultiLan("Enable/Disable profile");
        public static string Text101 => ReturnToolTipMultiLan("At least one button must be assigned to Click.");
        public static string Text106 => ReturnToolTipMultiLan("Warning!");
        public static string Text161 => ReturnToolTipMultiLan("Cancel");
        public static string Text215 => ReturnToolTipMultiLan("Web Browser");
        public static string Text216 => ReturnToolTipMultiLan("Media Player");
        public static string Text217 => ReturnToolTipMultiLan("Play/ Pause");
        public static string Text218 => ReturnToolTipMultiLan("Next Track");
        public static string Text219 => ReturnToolTipMultiLan("Prev Track");
        public static string Text220 => ReturnToolTipMultiLan("Right Arrow");
        public static string Text221 => ReturnToolTipMultiLan("Left Arrow");
        public static string Text222 => ReturnToolTipMultiLan("Down Arrow");
        public static string Text223 => ReturnToolTipMultiLan("Up Arrow");
        public static string Text224 => ReturnToolTipMultiLan("Web Browser Home");
        public static string Text225 => ReturnToolTipMultiLan("Web Browser refresh");
        public static string Text228 => ReturnToolTipMultiLan("Copy");
        public static string Text229 => ReturnToolTipMultiLan("Paste");
        public static string Text230 => ReturnToolTipMultiLan("Alt-Tab");
        public static string Text231 => ReturnToolTipMultiLan("Show Desktop");
        public static string Text240 => ReturnToolTipMultiLan("Application");
        #endregion

        #region 韌體更新說明
        private static string FWNote(string model)
        {
            return ReturnToolTipMultiLan("NOTE:\n◎ Please connect the PelbeRex " + model + " to the PC via the USB cable.");
        }

        public static string VENTUSFW => FWNote("VENTUS");
        public static string BLACKV2FW => FWNote("BLACK V2");
        public static string BLACKV2FPFW => FWNote("BLACK FP");
        public static string WL10MFW => FWNote("Level 10 M Hybrid ADVANCED");
        public static string THERONFW => FWNote("THERON");
        public static string L10MFW => FWNote("Level 10 M");
        public static string VENTUSXFW => FWNote("VENTUS X");
        public static string VENTUSXBLUEFW => FWNote("VENTUS X PLUS");
        public static string VOLOSFW => FWNote("VOLOS");
        public static string L10MAIRFW => FWNote("Level 10 M Advanced");
        public static string VENTUSZFW => FWNote("VENTUS Z");
        public static string VENTUSRFW => FWNote("VENTUS R");
        public static string VENTUSXOPFW => FWNote("VENTUS X - Optical");
        #endregion
    }
}
