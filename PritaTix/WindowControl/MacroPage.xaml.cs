/*
 * Records keystrokes into a list of 4-byte steps, lets the user edit each step's delay, and saves
 * or deletes the .mac files under MacroFolder. Window_Loaded hooks WndProc and registers the
 * window for raw input. WndProc passes key events to RecordKey, which pairs presses with releases
 * through KeysDown. StepTime measures the gap between steps, and RecordKey stores it as the delay
 * of the step before. Steps, Recording, KeysDown and StepTime are shared by all handlers, and
 * SetRecording resets the last three together. Choosing a file loads its steps. Save checks the
 * name and step count, writes the file and lists the files again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

namespace PritaTix.WindowControl
{
    /// <summary>
    /// MacroPage.xaml 的互動邏輯: records keystrokes and keeps the .mac files under
    /// Define.MacroFolder that the ButtonAssBackGround windows list and send (layout in MacroFile).
    /// </summary>
    public partial class MacroPage : Window
    {
        #region 宣告區
        private Point WindowMouseXY = new Point(0, 0);
        SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        /// <summary>
        /// File length of the open model: 240, 256 or 292 (MacroFile.FileLength).
        /// </summary>
        private int MacroLength = MacroFile.FileLength(MainPage.Define.ModelName);
        /// <summary>
        /// The macro being edited, one 4-byte step per key event (MacroFile).
        /// </summary>
        private List<byte[]> Steps = new List<byte[]>();
        /// <summary>
        /// Changed only through SetRecording, which also clears KeysDown and StepTime.
        /// </summary>
        private bool Recording = false;
        /// <summary>
        /// Time since the last recorded step; not running until the first key of a recording.
        /// </summary>
        private Stopwatch StepTime = new Stopwatch();
        /// <summary>
        /// Keys pressed and not yet released while recording. Held keys repeat their press.
        /// </summary>
        private List<byte> KeysDown = new List<byte>();
        #endregion

        public MacroPage()
        {
            InitializeComponent();
            MainPage.Functions.PathUIString(MainG.Children);
            ListMacro();
        }

        /// <summary>
        /// Lists every .mac file below MacroFolder under the key the button windows use: the path
        /// relative to MacroFolder without ".mac".
        /// </summary>
        private void ListMacro()
        {
            MacroList.Items.Clear();
            // The folder is created first so GetFiles does not throw DirectoryNotFoundException on
            // a first run.
            Directory.CreateDirectory(MainPage.Define.MacroFolder);
            string[] Files = Directory.GetFiles(MainPage.Define.MacroFolder, "*.mac", SearchOption.AllDirectories);
            for (int i = 0; i < Files.Length; i++)
            {
                // The key is the path relative to MacroFolder: with MacroFolder "C:\M\", the file
                // "C:\M\Sub\Fire.mac" lists as "Sub\Fire". Replace removes every ".mac" in the
                // path, not only the extension.
                MacroList.Items.Add(Files[i].Replace("\\\\", "\\").Replace(MainPage.Define.MacroFolder, "").Replace(".mac", ""));
            }
        }

        private string StepText(byte[] Step)
        {
            // Any first byte other than 0x01 shows as a release. The delay is little-endian: bytes
            // 0xF4, 0x01 show as 500 ms.
            return (Step[0] == 0x01 ? "↓ " : "↑ ") + MainPage.Macro.GetKeyData(Step[1])[0] + "    " + (Step[2] + 256 * Step[3]) + " ms";
        }

        private void ListStep()
        {
            // The items are rebuilt from scratch, so any step selection is lost.
            StepList.Items.Clear();
            foreach (byte[] Step in Steps)
            {
                StepList.Items.Add(new ListBoxItem { Content = StepText(Step) });
            }
        }

        private void SetRecording(bool On)
        {
            Recording = On;
            KeysDown.Clear();
            // Reset also stops the stopwatch, so the first key of a new recording writes no delay
            // anywhere.
            StepTime.Reset();
            RecordB.Content = MainPage.Language.ReturnToolTipMultiLan(On ? "Stop" : "Record");
            if (On)
            {
                // 錄製時鍵盤焦點不可留在文字框, or the keys would also be typed there.
                Keyboard.Focus(this);
            }
        }

        #region 錄製
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (Msg == 0xFF)
            {
                // The main window forwards its notices (profile and light changes) with the
                // same message number; they carry no raw input.
                switch ((int)wParam)
                {
                    // These wParam values are main-window notices, not raw input, so lParam is not
                    // parsed for them.
                    case 420:
                    case 676:
                    case 0xA203:
                    case 0xA303:
                        return IntPtr.Zero;
                }
                // Keys typed while NameBox or DelayBox has focus are not recorded.
                if (Recording && !NameBox.IsKeyboardFocused && !DelayBox.IsKeyboardFocused)
                {
                    System.Collections.ArrayList[] RawData = MainPage.Functions.GetRawData(lParam);
                    if (Convert.ToInt32(RawData[0][1]) == 1)
                    {
                        MainPage.Macro.initKeyDatax();
                        RecordKey(MainPage.Macro.RecordMacro(hwnd, Msg, wParam, lParam));
                    }
                }
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Appends a press (Action == Language.S75) or release step. The time since the previous
        /// step becomes that step's delay.
        /// </summary>
        private void RecordKey(MainPage.Macro.Macrox KeyData)
        {
            // The modifiers come back as 0x70-0x77 (L-Ctrl..R-Win); 0 is no known key.
            byte Code = MainPage.Macro.GetKeyScanCode(KeyData.Button, KeyData.Action);
            // Unknown keys (code 0) are dropped, and so is every key once the list holds the most
            // steps the file can take.
            if (Code == 0 || Steps.Count >= MacroFile.MaxSteps(MacroLength))
                return;
            byte Action = KeyData.Action == MainPage.Language.S75 ? (byte)0x01 : (byte)0x02;
            if (Action == 0x01)
            {
                // Key auto-repeat sends more presses while a key is held, so a code already in
                // KeysDown is skipped. A release whose press was not recorded, such as a key held
                // before Record, is dropped. So every up step follows its own down step.
                if (KeysDown.Contains(Code))
                    return;
                KeysDown.Add(Code);
            }
            else if (!KeysDown.Remove(Code))
            {
                return;
            }
            // The time since the previous step becomes that step's delay. A down, then A up 120 ms
            // later, gives step 0 the bytes 0x78, 0x00. Gaps longer than 65535 ms are stored as
            // 0xFF, 0xFF.
            if (StepTime.IsRunning && Steps.Count > 0)
            {
                int Delay = (int)Math.Min(StepTime.ElapsedMilliseconds, 0xFFFF);
                Steps[Steps.Count - 1][2] = (byte)(Delay % 256);
                Steps[Steps.Count - 1][3] = (byte)(Delay / 256);
            }
            StepTime.Restart();
            // A new step has delay 0 until the next key arrives or the user edits it, so the last
            // step keeps 0.
            Steps.Add(new byte[] { Action, Code, 0, 0 });
            ListStep();
            StepList.ScrollIntoView(StepList.Items[StepList.Items.Count - 1]);
            // A full list ends the recording by itself. With a 240-byte file that is (240 - 40) /
            // 4 = 50 steps.
            if (Steps.Count >= MacroFile.MaxSteps(MacroLength))
                SetRecording(false);
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // While recording, the keys only go to WndProc.
            if (Recording)
                e.Handled = true;
        }
        #endregion

        #region 按鈕
        private void MacroList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (MacroList.SelectedIndex < 0)
                return;
            // Recording stops before Steps is replaced, so later keys cannot append to the loaded
            // macro.
            SetRecording(false);
            string Key = (string)MacroList.SelectedItem;
            // The reader stops at the first step whose first byte is 0.
            Steps = MacroFile.Steps(File.ReadAllBytes(MainPage.Define.MacroFolder + Key + ".mac"));
            // GetFileName drops any subfolder, and Save writes Folder + Name. A macro loaded from
            // "Sub\Fire" is therefore saved as "Fire" in MacroFolder itself.
            NameBox.Text = Path.GetFileName(Key);
            ListStep();
        }

        private void StepList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (StepList.SelectedIndex >= 0)
                DelayBox.Text = (Steps[StepList.SelectedIndex][2] + 256 * Steps[StepList.SelectedIndex][3]).ToString();
        }

        private void DelayBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            int i = StepList.SelectedIndex;
            ushort Delay;
            // Text that does not parse, or is above 65535, leaves the step unchanged. Only the one
            // item's text is updated, because ListStep would clear the list and lose the
            // selection.
            if (i >= 0 && ushort.TryParse(DelayBox.Text, out Delay))
            {
                Steps[i][2] = (byte)(Delay % 256);
                Steps[i][3] = (byte)(Delay / 256);
                ((ListBoxItem)StepList.Items[i]).Content = StepText(Steps[i]);
            }
        }

        private void NewB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            SetRecording(false);
            // Index -1 raises SelectionChanged, which returns at once for a negative index.
            MacroList.SelectedIndex = -1;
            Steps = new List<byte[]>();
            NameBox.Text = "";
            DelayBox.Text = "";
            ListStep();
        }

        private void RecordB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            SetRecording(!Recording);
        }

        private void DeleteKeyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            int i = StepList.SelectedIndex;
            if (i < 0)
                return;
            Steps.RemoveAt(i);
            ListStep();
            // The same position stays selected, or the new last step if the last one was removed.
            // An emptied list gives -1, which means no selection.
            StepList.SelectedIndex = Math.Min(i, Steps.Count - 1);
        }

        private void SaveB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            SetRecording(false);
            string Name = NameBox.Text;
            if (!MacroFile.NameValid(Name))
            {
                MainPage.Functions.ShowPopOneWindow("Warning!", "Please enter a name of 1 to 17 characters without \\ / : * ? \" < > | or \".mac\"", this);
                return;
            }
            if (Steps.Count == 0)
            {
                MainPage.Functions.ShowPopOneWindow("Warning!", "Please record at least one key", this);
                return;
            }
            // A file with the same name is overwritten. Build keeps at most MaxSteps steps.
            MacroFile.Save(MainPage.Define.MacroFolder, Name, Steps, MacroLength);
            ListMacro();
            // Selecting the saved item raises SelectionChanged, which reads the file back. For a
            // name in MacroFolder itself the key equals the name.
            MacroList.SelectedItem = Name;
        }

        private void DeleteB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (MacroList.SelectedIndex < 0)
                return;
            string Key = (string)MacroList.SelectedItem;
            // The file is deleted only when ShowPopWindow returns true.
            if (MainPage.Functions.ShowPopWindow("Warning!", "Delete the macro \"" + Key + "\"?", this))
            {
                File.Delete(MainPage.Define.MacroFolder + Key + ".mac");
                ListMacro();
                // New's handler is reused to clear the selection, the steps and both text boxes.
                NewB_MouseLeftButtonUp(sender, e);
            }
        }

        private void CloseB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DialogResult = false;
        }

        private void CloseB_MouseEnter(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/CloseON.png", UriKind.Absolute));
        }

        private void CloseB_MouseLeave(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/CloseOFF.png", UriKind.Absolute));
        }

        void MButtonEnter(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonON.png", UriKind.Absolute), Color1);
        }

        void MButtonLeave(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonOFF.png", UriKind.Absolute), Color1);
        }

        void MouseDownHandle(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        #endregion

        #region 視窗
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // WndProc receives raw input through this hook; the handle exists only from Loaded on.
            HwndSource.FromHwnd(new WindowInteropHelper(this).Handle).AddHook(WndProc);
            MainPage.Functions.RegRawInput2(new WindowInteropHelper(this).Handle);
        }

        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            WindowMouseXY = Mouse.GetPosition(this);
        }

        /// <summary>
        /// As in the other dialogs, the drag test uses the position from the last MouseMove. The
        /// InvalidOperationException that DragMove throws without a pressed left button is ignored.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                //因為是無邊框視窗，所以呼叫DragMove達到拖移視窗的目的 (top strip only)
                if (WindowMouseXY.Y < 35)
                    DragMove();
            }
            catch (InvalidOperationException)
            {
            }
        }
        #endregion
    }
}
