/*
 * Code-behind for the device settings window. It reads each of five device profiles through
 * feature reports, shows their button assignments, mode and name, and writes edits back to the
 * device and to .pf files under the user's Documents folder. Shared state lives in the static
 * EEPROM.EEPROMAddress buffers. ProfileData, ProfileName and ProfileMacroN hold the profile being
 * edited, while ProfileNData, ProfileNName and ProfileNMacroM cache each device profile. A profile
 * switch runs LoadProfileData and then the 200 ms timer finishes the UI refresh. Picking a file
 * loads it and applies it at once, and windowactive suppresses that when code changes the
 * selection.
 */
using Microsoft.Win32;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;

namespace PritaTix.WindowControl.VENTUS
{
  // VENTUS keeps the BLACK V2 profile layout, so it shares BLACK V2's performance window.
  using Performace = PritaTix.WindowControl.FBLACKV2.Performace;

  public partial class VENTUS : Window
  {
    /// <summary>
    /// Polls for LoadDone every 200 ms (interval set in the constructor). LIMG_Tick stops it and
    /// finishes the profile refresh on the UI thread, so a load running on ReadWriteThread never
    /// has to touch controls itself.
    /// </summary>
    private DispatcherTimer LIMG = new DispatcherTimer();
    private const string ModelName = "VENTUS";
    /// <summary>
    /// Last pointer position relative to the window, updated on every mouse move.
    /// Window_MouseLeftButtonDown uses it to allow dragging only from the top strip.
    /// </summary>
    private Point WindowMouseXY = new Point(0.0, 0.0);
    /// <summary>
    /// White brush passed to every LabelSet.BackGround call that swaps hover images on labels.
    /// </summary>
    private SolidColorBrush Color1 = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte) 255, (byte) 255, (byte) 255));
    /// <summary>
    /// Background thread that ReadP uses to run LoadProfileData. Window_Closing and Window_Closed
    /// abort it when it is still running.
    /// </summary>
    private Thread ReadWriteThread;
    /// <summary>
    /// Index 0–4 of the device profile being edited, kept equal to MainPage.Define.NowProfile
    /// except during a switch. The value 5 is a temporary marker that Profile1B_Checked sets while
    /// it puts the previous radio button back after the unsaved-changes prompt.
    /// </summary>
    private byte NowProfile;
    /// <summary>
    /// Eight-character binary text of the byte read from device address 139. Read from right to
    /// left, its last five characters are the enable bits of profiles 1–5: character 7 is profile 1
    /// and character 3 is profile 5.
    /// </summary>
    private string ProfileOFF = "";
    /// <summary>
    /// While true, a new ProfileList selection reads the chosen file and writes it to the device.
    /// Code that selects an item only to display it clears this flag around the assignment and sets
    /// it back afterwards.
    /// </summary>
    private bool windowactive;
    /// <summary>
    /// In-memory image of a .pf file, 2809 bytes long. It holds six header bytes, settings from
    /// offset 6, the name length at 87 and again at 134, and two 46-byte name copies at 88 and 135.
    /// Nine 292-byte macro blocks start at 181, and 181 + 9 × 292 = 2809.
    /// </summary>
    private byte[] ProfileAllData;
    private string MacroFolder;
    private string ProfileFolder;
    /// <summary>
    /// Set as the last step of LoadProfileData and cleared before each switch. LIMG_Tick does
    /// nothing but keep Apply and OK disabled until it is true.
    /// </summary>
    private bool LoadDone;
    private int Conuter;
    /// <summary>
    /// Two-digit suffix counter for NewFile name collisions. It starts at 1 and is reset to 1
    /// whenever NewFile is called with the suffix "01".
    /// </summary>
    private int filecount = 1;
    /// <summary>
    /// Helper process started by Button_Click. It stays non-null while the process runs, which
    /// blocks a second launch, and Process_Exited clears it.
    /// </summary>
    private Process P;

    /// <summary>
    /// Prepares the polling timer and UI strings, publishes model name, command delay and macro
    /// folder in MainPage.Define for shared code, and allocates the static EEPROM buffers that
    /// every handler here reads and writes.
    /// </summary>
    public VENTUS()
    {
      this.InitializeComponent();
      this.LIMG.Interval = new TimeSpan(0, 0, 0, 0, 200);
      this.LIMG.Tick += new EventHandler(this.LIMG_Tick);
      this.PathUIString();
      MainPage.Define.CommandDelay = (byte) 12;
      // Both folders sit under SpecialFolder.Personal and end in a backslash, so file names can be
      // appended directly. ListProfile strips ProfileFolder from full paths to build display
      // names.
      this.MacroFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\PelbeRex\\GAMING MOUSE\\VENTUS\\Macro\\";
      MainPage.Define.ModelName = ModelName;
      MainPage.Define.MacroFolder = this.MacroFolder;
      this.ProfileFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\PelbeRex\\GAMING MOUSE\\VENTUS\\Profile\\";
      // These six header bytes are written unchanged at the start of every file that
      // WriteProfileData saves. Nothing in this class reads them back.
      this.ProfileAllData = new byte[2809];
      this.ProfileAllData[0] = (byte) 109;
      this.ProfileAllData[1] = (byte) 41;
      this.ProfileAllData[2] = (byte) 176;
      this.ProfileAllData[3] = (byte) 119;
      this.ProfileAllData[4] = (byte) 41;
      this.ProfileAllData[5] = (byte) 33;
      // ProfileData is the 78-byte settings buffer that every dialog and save works on.
      // ProfileMacro1–9 hold the macros of the loaded file, and ProfileNMacroM keep a copy per
      // device profile, filled in ProfileList_SelectionChanged. Each 292-byte array matches one
      // macro block of the file image.
      EEPROM.EEPROMAddress.ProfileData = new byte[78];
      EEPROM.EEPROMAddress.ProfileMacro1 = new byte[292];
      EEPROM.EEPROMAddress.ProfileMacro2 = new byte[292];
      EEPROM.EEPROMAddress.ProfileMacro3 = new byte[292];
      EEPROM.EEPROMAddress.ProfileMacro4 = new byte[292];
      EEPROM.EEPROMAddress.ProfileMacro5 = new byte[292];
      EEPROM.EEPROMAddress.ProfileMacro6 = new byte[292];
      EEPROM.EEPROMAddress.ProfileMacro7 = new byte[292];
      EEPROM.EEPROMAddress.ProfileMacro8 = new byte[292];
      EEPROM.EEPROMAddress.ProfileMacro9 = new byte[292];
      EEPROM.EEPROMAddress.Profile1Macro1 = new byte[292];
      EEPROM.EEPROMAddress.Profile1Macro2 = new byte[292];
      EEPROM.EEPROMAddress.Profile1Macro3 = new byte[292];
      EEPROM.EEPROMAddress.Profile1Macro4 = new byte[292];
      EEPROM.EEPROMAddress.Profile1Macro5 = new byte[292];
      EEPROM.EEPROMAddress.Profile1Macro6 = new byte[292];
      EEPROM.EEPROMAddress.Profile1Macro7 = new byte[292];
      EEPROM.EEPROMAddress.Profile1Macro8 = new byte[292];
      EEPROM.EEPROMAddress.Profile1Macro9 = new byte[292];
      EEPROM.EEPROMAddress.Profile2Macro1 = new byte[292];
      EEPROM.EEPROMAddress.Profile2Macro2 = new byte[292];
      EEPROM.EEPROMAddress.Profile2Macro3 = new byte[292];
      EEPROM.EEPROMAddress.Profile2Macro4 = new byte[292];
      EEPROM.EEPROMAddress.Profile2Macro5 = new byte[292];
      EEPROM.EEPROMAddress.Profile2Macro6 = new byte[292];
      EEPROM.EEPROMAddress.Profile2Macro7 = new byte[292];
      EEPROM.EEPROMAddress.Profile2Macro8 = new byte[292];
      EEPROM.EEPROMAddress.Profile2Macro9 = new byte[292];
      EEPROM.EEPROMAddress.Profile3Macro1 = new byte[292];
      EEPROM.EEPROMAddress.Profile3Macro2 = new byte[292];
      EEPROM.EEPROMAddress.Profile3Macro3 = new byte[292];
      EEPROM.EEPROMAddress.Profile3Macro4 = new byte[292];
      EEPROM.EEPROMAddress.Profile3Macro5 = new byte[292];
      EEPROM.EEPROMAddress.Profile3Macro6 = new byte[292];
      EEPROM.EEPROMAddress.Profile3Macro7 = new byte[292];
      EEPROM.EEPROMAddress.Profile3Macro8 = new byte[292];
      EEPROM.EEPROMAddress.Profile3Macro9 = new byte[292];
      EEPROM.EEPROMAddress.Profile4Macro1 = new byte[292];
      EEPROM.EEPROMAddress.Profile4Macro2 = new byte[292];
      EEPROM.EEPROMAddress.Profile4Macro3 = new byte[292];
      EEPROM.EEPROMAddress.Profile4Macro4 = new byte[292];
      EEPROM.EEPROMAddress.Profile4Macro5 = new byte[292];
      EEPROM.EEPROMAddress.Profile4Macro6 = new byte[292];
      EEPROM.EEPROMAddress.Profile4Macro7 = new byte[292];
      EEPROM.EEPROMAddress.Profile4Macro8 = new byte[292];
      EEPROM.EEPROMAddress.Profile4Macro9 = new byte[292];
      EEPROM.EEPROMAddress.Profile5Macro1 = new byte[292];
      EEPROM.EEPROMAddress.Profile5Macro2 = new byte[292];
      EEPROM.EEPROMAddress.Profile5Macro3 = new byte[292];
      EEPROM.EEPROMAddress.Profile5Macro4 = new byte[292];
      EEPROM.EEPROMAddress.Profile5Macro5 = new byte[292];
      EEPROM.EEPROMAddress.Profile5Macro6 = new byte[292];
      EEPROM.EEPROMAddress.Profile5Macro7 = new byte[292];
      EEPROM.EEPROMAddress.Profile5Macro8 = new byte[292];
      EEPROM.EEPROMAddress.Profile5Macro9 = new byte[292];
      // CreateDirectory does nothing when the folder already exists. Creating both here lets the
      // GetFiles calls in ListProfile succeed on a first run.
      Directory.CreateDirectory(this.ProfileFolder);
      Directory.CreateDirectory(this.MacroFolder);
      // Null marks each per-profile cache as not yet read. LoadProfileData reads the device on a
      // profile's first visit and serves later visits from the cache. WriteProfileData copies into
      // these slots, so a profile must have been loaded once before it is saved.
      EEPROM.EEPROMAddress.Profile1Data = (byte[]) null;
      EEPROM.EEPROMAddress.Profile2Data = (byte[]) null;
      EEPROM.EEPROMAddress.Profile3Data = (byte[]) null;
      EEPROM.EEPROMAddress.Profile4Data = (byte[]) null;
      EEPROM.EEPROMAddress.Profile5Data = (byte[]) null;
      // Name buffers are 64 bytes, but the device and the file keep only 46 UTF-16 name bytes.
      // TextChanged limits typed names to 14 characters, which is 28 bytes.
      EEPROM.EEPROMAddress.ProfileName = new byte[64];
      EEPROM.EEPROMAddress.Profile1Name = new byte[64];
      EEPROM.EEPROMAddress.Profile2Name = new byte[64];
      EEPROM.EEPROMAddress.Profile3Name = new byte[64];
      EEPROM.EEPROMAddress.Profile4Name = new byte[64];
      EEPROM.EEPROMAddress.Profile5Name = new byte[64];
    }

    /// <summary>
    /// Selects the saved language in the Lan list and applies the UI strings to every control in
    /// MainG.
    /// </summary>
    private void PathUIString()
    {
      this.Lan.SelectedIndex = MainPage.Functions.LanNumberReturn();
      MainPage.Functions.PathUIString(this.MainG.Children);
    }

    /// <summary>
    /// Rebuilds the profile drop-down from every .pf file under ProfileFolder, including
    /// subfolders. When there are none it first creates a Default file from the built-in template.
    /// It then quietly selects the entry whose text matches ProTextBox.
    /// </summary>
    private void ListProfile()
    {
      this.ProfileList.Items.Clear();
      string[] files = Directory.GetFiles(this.ProfileFolder, "*.pf", SearchOption.AllDirectories);
      if (files.Length == 0)
        this.NewFile(".pf", PritaTix.Properties.Resources.VENTUSDefauleProfile, this.ProfileFolder, "Default", "");
      // The folder is listed a second time so that a Default file created just above appears in
      // the list.
      string[] strArray = Directory.GetFiles(this.ProfileFolder, "*.pf", SearchOption.AllDirectories);
      for (int index = 0; strArray.Length > index; ++index)
      {
        ComboBoxItem comboBoxItem = new ComboBoxItem();
        comboBoxItem.VerticalAlignment = VerticalAlignment.Stretch;
        comboBoxItem.HorizontalAlignment = HorizontalAlignment.Stretch;
        comboBoxItem.Width = 190.0;
        comboBoxItem.Height = 25.0;
        comboBoxItem.MaxWidth = 190.0;
        double num1 = 190.0;
        comboBoxItem.MinHeight = num1;
        comboBoxItem.MaxHeight = 25.0;
        double num2 = 25.0;
        comboBoxItem.MinHeight = num2;
        comboBoxItem.Style = (Style) this.TryFindResource((object) "TtComboBoxItemII");
        comboBoxItem.FontSize = 14.0;
        // Display text is the path relative to ProfileFolder, without .pf, with doubled
        // backslashes collapsed, and shortened by SmallerString with 28 as the limit. The full
        // relative name goes into ToolTip, and later file operations rebuild paths from ToolTip,
        // not Content. Example: ...\Profile\Game\Aim.pf is listed as Game\Aim.
        comboBoxItem.Content = (object) MainPage.Functions.SmallerString(strArray[index].Replace("\\\\", "\\").Replace(this.ProfileFolder, "").Replace(".pf", ""), 28);
        comboBoxItem.ToolTip = (object) strArray[index].Replace("\\\\", "\\").Replace(this.ProfileFolder, "").Replace(".pf", "");
        ComboBoxItem newItem = comboBoxItem;
        this.ProfileList.Items.Add((object) newItem);
      }
      // Matches Content against the name box. windowactive is cleared around the assignment so
      // SelectionChanged only updates the text and does not reload the file onto the device. When
      // nothing matches, the last pass sets the selection to -1; an empty list leaves it
      // untouched.
      for (int index = 0; this.ProfileList.Items.Count > index; ++index)
      {
        if (((ComboBoxItem) this.ProfileList.Items[index]).Content.ToString() == this.ProTextBox.Text.ToString())
        {
          this.windowactive = false;
          this.ProfileList.SelectedIndex = index;
          this.windowactive = true;
          break;
        }
        if (this.ProfileList.Items.Count == index + 1)
          this.ProfileList.SelectedIndex = -1;
      }
    }

    /// <summary>
    /// Same rebuild as the overload above, but it selects by SelectName, uses the Default1
    /// template, and leaves windowactive alone. While windowactive is true, the selection therefore
    /// loads that file and sends it to the device, which ImportB relies on to apply an imported
    /// profile.
    /// </summary>
    private void ListProfile(string SelectName)
    {
      this.ProfileList.Items.Clear();
      string[] files = Directory.GetFiles(this.ProfileFolder, "*.pf", SearchOption.AllDirectories);
      if (files.Length == 0)
        this.NewFile(".pf", PritaTix.Properties.Resources.Default1, this.ProfileFolder, "Default", "");
      string[] strArray = Directory.GetFiles(this.ProfileFolder, "*.pf", SearchOption.AllDirectories);
      for (int index = 0; strArray.Length > index; ++index)
      {
        ComboBoxItem comboBoxItem = new ComboBoxItem();
        comboBoxItem.VerticalAlignment = VerticalAlignment.Stretch;
        comboBoxItem.HorizontalAlignment = HorizontalAlignment.Stretch;
        comboBoxItem.Width = 190.0;
        comboBoxItem.Height = 25.0;
        comboBoxItem.MaxWidth = 190.0;
        double num1 = 190.0;
        comboBoxItem.MinHeight = num1;
        comboBoxItem.MaxHeight = 25.0;
        double num2 = 25.0;
        comboBoxItem.MinHeight = num2;
        comboBoxItem.Style = (Style) this.TryFindResource((object) "TtComboBoxItemII");
        comboBoxItem.FontSize = 14.0;
        comboBoxItem.Content = (object) MainPage.Functions.SmallerString(strArray[index].Replace("\\\\", "\\").Replace(this.ProfileFolder, "").Replace(".pf", ""), 28);
        comboBoxItem.ToolTip = (object) strArray[index].Replace("\\\\", "\\").Replace(this.ProfileFolder, "").Replace(".pf", "");
        ComboBoxItem newItem = comboBoxItem;
        this.ProfileList.Items.Add((object) newItem);
      }
      for (int index = 0; this.ProfileList.Items.Count > index; ++index)
      {
        if (((ComboBoxItem) this.ProfileList.Items[index]).Content.ToString() == SelectName)
        {
          this.ProfileList.SelectedIndex = index;
          break;
        }
        if (this.ProfileList.Items.Count == index + 1)
          this.ProfileList.SelectedIndex = -1;
      }
    }

    /// <summary>
    /// Pushes NowProfile to the UI: it mirrors the value into MainPage.Define and checks the
    /// matching radio button. That raises Profile1B_Checked when the button was not already
    /// checked. Values above 4 change nothing.
    /// </summary>
    private void switchProfile()
    {
      switch (this.NowProfile)
      {
        case 0:
          MainPage.Define.NowProfile = (byte) 0;
          this.NowProfile = (byte) 0;
          this.Profile1B.IsChecked = new bool?(true);
          break;
        case 1:
          MainPage.Define.NowProfile = (byte) 1;
          this.NowProfile = (byte) 1;
          this.Profile2B.IsChecked = new bool?(true);
          break;
        case 2:
          MainPage.Define.NowProfile = (byte) 2;
          this.NowProfile = (byte) 2;
          this.Profile3B.IsChecked = new bool?(true);
          break;
        case 3:
          MainPage.Define.NowProfile = (byte) 3;
          this.NowProfile = (byte) 3;
          this.Profile4B.IsChecked = new bool?(true);
          break;
        case 4:
          MainPage.Define.NowProfile = (byte) 4;
          this.NowProfile = (byte) 4;
          this.Profile5B.IsChecked = new bool?(true);
          break;
      }
    }

    /// <summary>
    /// Refreshes the controls from ProfileData and the registry: the mode radios, the link
    /// checkbox, the nine button labels through LoadKey, and the tooltips. Call it after any change
    /// to ProfileData or NowProfile.
    /// </summary>
    private void ShowDeviceSetting()
    {
      // Byte 11 equal to 16, 32 or 0 shows Normal, and 48 in both byte 11 and byte 13 shows
      // Battle, the pair that BattleB_Checked writes. Any other combination leaves both radios as
      // they were. Setting a radio here can also run BattleB_Checked.
      if ((int) EEPROM.EEPROMAddress.ProfileData[11] == 16 || (int) EEPROM.EEPROMAddress.ProfileData[11] == 32 || (int) EEPROM.EEPROMAddress.ProfileData[11] == 0)
        this.NormalB.IsChecked = new bool?(true);
      else if ((int) EEPROM.EEPROMAddress.ProfileData[11] == 48 && (int) EEPROM.EEPROMAddress.ProfileData[13] == 48)
        this.BattleB.IsChecked = new bool?(true);
      // The CreateSubKey calls make sure the key path exists before it is reopened writable. When
      // ProfileNLinkON is absent, GetValue returns null and ToString throws
      // NullReferenceException, a SystemException. The catch then shows the box unchecked, and
      // LinkB_Unchecked may record FALSE for that profile.
      try
      {
        RegistryKey currentUser = Registry.CurrentUser;
        RegistryKey subKey = currentUser.OpenSubKey("Software", true).CreateSubKey("PelbeRex");
        RegistryKey registryKey = Registry.CurrentUser;
        RegistryKey registryKey1 = registryKey.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true).CreateSubKey("GAMING MOUSE");
        RegistryKey registryKey2 = Registry.CurrentUser;
        RegistryKey registryKey3 = registryKey2.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true).OpenSubKey("GAMING MOUSE", true).CreateSubKey(VENTUS.ModelName);
        RegistryKey registryKey4 = Registry.CurrentUser;
        RegistryKey registryKey5 = registryKey4.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true).OpenSubKey("GAMING MOUSE", true).OpenSubKey(VENTUS.ModelName, true);
        switch (this.NowProfile)
        {
          case 0:
            if (registryKey5.GetValue("Profile0LinkON").ToString() == "TRUE")
            {
              this.LinkB.IsChecked = new bool?(true);
              break;
            }
            this.LinkB.IsChecked = new bool?(false);
            break;
          case 1:
            if (registryKey5.GetValue("Profile1LinkON").ToString() == "TRUE")
            {
              this.LinkB.IsChecked = new bool?(true);
              break;
            }
            this.LinkB.IsChecked = new bool?(false);
            break;
          case 2:
            if (registryKey5.GetValue("Profile2LinkON").ToString() == "TRUE")
            {
              this.LinkB.IsChecked = new bool?(true);
              break;
            }
            this.LinkB.IsChecked = new bool?(false);
            break;
          case 3:
            if (registryKey5.GetValue("Profile3LinkON").ToString() == "TRUE")
            {
              this.LinkB.IsChecked = new bool?(true);
              break;
            }
            this.LinkB.IsChecked = new bool?(false);
            break;
          case 4:
            if (registryKey5.GetValue("Profile4LinkON").ToString() == "TRUE")
            {
              this.LinkB.IsChecked = new bool?(true);
              break;
            }
            this.LinkB.IsChecked = new bool?(false);
            break;
        }
      }
      catch (SystemException ex)
      {
        this.LinkB.IsChecked = new bool?(false);
      }
      // Each button uses a type byte at 14 + i and four data bytes at 25 + 4i through 28 + 4i,
      // where i is 0–8 for B1–B7, WU and WD. Example: B3 (i = 2) takes its type from byte 16 and
      // its data from bytes 33–36. The last argument tells LoadKey which slot to use for macro and
      // application names.
      this.B1.Content = (object) this.LoadKey(EEPROM.EEPROMAddress.ProfileData[14], EEPROM.EEPROMAddress.ProfileData[25], EEPROM.EEPROMAddress.ProfileData[26], EEPROM.EEPROMAddress.ProfileData[27], EEPROM.EEPROMAddress.ProfileData[28], 0);
      this.B1.ToolTip = this.B1.Content;
      this.B2.Content = (object) this.LoadKey(EEPROM.EEPROMAddress.ProfileData[15], EEPROM.EEPROMAddress.ProfileData[29], EEPROM.EEPROMAddress.ProfileData[30], EEPROM.EEPROMAddress.ProfileData[31], EEPROM.EEPROMAddress.ProfileData[32], 1);
      this.B2.ToolTip = this.B2.Content;
      this.B3.Content = (object) this.LoadKey(EEPROM.EEPROMAddress.ProfileData[16], EEPROM.EEPROMAddress.ProfileData[33], EEPROM.EEPROMAddress.ProfileData[34], EEPROM.EEPROMAddress.ProfileData[35], EEPROM.EEPROMAddress.ProfileData[36], 2);
      this.B3.ToolTip = this.B3.Content;
      this.B4.Content = (object) this.LoadKey(EEPROM.EEPROMAddress.ProfileData[17], EEPROM.EEPROMAddress.ProfileData[37], EEPROM.EEPROMAddress.ProfileData[38], EEPROM.EEPROMAddress.ProfileData[39], EEPROM.EEPROMAddress.ProfileData[40], 3);
      this.B4.ToolTip = this.B4.Content;
      this.B5.Content = (object) this.LoadKey(EEPROM.EEPROMAddress.ProfileData[18], EEPROM.EEPROMAddress.ProfileData[41], EEPROM.EEPROMAddress.ProfileData[42], EEPROM.EEPROMAddress.ProfileData[43], EEPROM.EEPROMAddress.ProfileData[44], 4);
      this.B5.ToolTip = this.B5.Content;
      this.B6.Content = (object) this.LoadKey(EEPROM.EEPROMAddress.ProfileData[19], EEPROM.EEPROMAddress.ProfileData[45], EEPROM.EEPROMAddress.ProfileData[46], EEPROM.EEPROMAddress.ProfileData[47], EEPROM.EEPROMAddress.ProfileData[48], 5);
      this.B6.ToolTip = this.B6.Content;
      this.B7.Content = (object) this.LoadKey(EEPROM.EEPROMAddress.ProfileData[20], EEPROM.EEPROMAddress.ProfileData[49], EEPROM.EEPROMAddress.ProfileData[50], EEPROM.EEPROMAddress.ProfileData[51], EEPROM.EEPROMAddress.ProfileData[52], 6);
      this.B7.ToolTip = this.B7.Content;
      this.WU.Content = (object) this.LoadKey(EEPROM.EEPROMAddress.ProfileData[21], EEPROM.EEPROMAddress.ProfileData[53], EEPROM.EEPROMAddress.ProfileData[54], EEPROM.EEPROMAddress.ProfileData[55], EEPROM.EEPROMAddress.ProfileData[56], 7);
      this.WU.ToolTip = this.WU.Content;
      this.WD.Content = (object) this.LoadKey(EEPROM.EEPROMAddress.ProfileData[22], EEPROM.EEPROMAddress.ProfileData[57], EEPROM.EEPROMAddress.ProfileData[58], EEPROM.EEPROMAddress.ProfileData[59], EEPROM.EEPROMAddress.ProfileData[60], 8);
      this.WD.ToolTip = this.WD.Content;
      // Tooltips are reassigned on every refresh so they follow the language chosen in
      // Lan_SelectionChanged.
      this.Profile1B.ToolTip = (object) MainPage.Language.Text042;
      this.Profile2B.ToolTip = (object) MainPage.Language.Text043;
      this.Profile3B.ToolTip = (object) MainPage.Language.Text044;
      this.Profile4B.ToolTip = (object) MainPage.Language.Text045;
      this.Profile5B.ToolTip = (object) MainPage.Language.Text046;
      this.Profile1BT.ToolTip = (object) MainPage.Language.Text096;
      this.Profile2BT.ToolTip = (object) MainPage.Language.Text096;
      this.Profile3BT.ToolTip = (object) MainPage.Language.Text096;
      this.Profile4BT.ToolTip = (object) MainPage.Language.Text096;
      this.Profile5BT.ToolTip = (object) MainPage.Language.Text096;
      this.ApplyB.ToolTip = (object) MainPage.Language.Text068;
      this.CancelB.ToolTip = (object) MainPage.Language.Text161;
      this.OKB.ToolTip = (object) MainPage.Language.Text067;
    }

    /// <summary>
    /// Until LoadDone is set, each tick only keeps Apply and OK disabled. Once it is set, the
    /// handler stops the timer, shows the profile name, tells the device the active profile,
    /// refreshes the controls, re-enables the grid, and selects the matching file without reloading
    /// it.
    /// </summary>
    private void LIMG_Tick(object sender, EventArgs e)
    {
      if (this.LoadDone)
      {
        this.LIMG.Stop();
        this.Limg.Source = (ImageSource) null;
        // Waits 500 ms through DelayTime before the name is shown and the profile reports are
        // sent.
        MainPage.Functions.DelayTime(500L);
        switch (this.NowProfile)
        {
          case 0:
            // P1L is the name length in bytes. Above 46 it cannot fit the stored name bytes, so
            // the box is cleared. Otherwise the 64-byte UTF-16 buffer decodes to 32 characters and
            // is cut to P1L / 2. For example, P1L = 12 keeps 6 characters and drops the trailing
            // NUL characters.
            if ((int) EEPROM.EEPROMAddress.P1L > 46)
            {
              this.ProTextBox.Text = "";
            }
            else
            {
              string str = Encoding.Unicode.GetString(EEPROM.EEPROMAddress.Profile1Name);
              int length = (int) EEPROM.EEPROMAddress.P1L / 2;
              this.ProTextBox.Text = str.Remove(length);
            }
            // Writes 80 + n to device address 140 for profile n, using the 222 write pattern. Its
            // low hex digit is n, which Window_Loaded later reads back as the active profile. The
            // second report carries NowProfile itself. The other cases differ only in n and in
            // which length and name buffers they use.
            MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) 140, (byte) 80, (byte) 0 }, MainPage.Define.MouseDevice, 9U);
            MainPage.Functions.SetFeature(new byte[4] { (byte) 0, (byte) 196, (byte) 7, this.NowProfile }, MainPage.Define.MouseDevice, 9U);
            break;
          case 1:
            if ((int) EEPROM.EEPROMAddress.P2L > 46)
            {
              this.ProTextBox.Text = "";
            }
            else
            {
              string str = Encoding.Unicode.GetString(EEPROM.EEPROMAddress.Profile2Name);
              int length = (int) EEPROM.EEPROMAddress.P2L / 2;
              this.ProTextBox.Text = str.Remove(length);
            }
            MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) 140, (byte) 81, (byte) 0 }, MainPage.Define.MouseDevice, 9U);
            MainPage.Functions.SetFeature(new byte[4] { (byte) 0, (byte) 196, (byte) 7, this.NowProfile }, MainPage.Define.MouseDevice, 9U);
            break;
          case 2:
            if ((int) EEPROM.EEPROMAddress.P3L > 46)
            {
              this.ProTextBox.Text = "";
            }
            else
            {
              string str = Encoding.Unicode.GetString(EEPROM.EEPROMAddress.Profile3Name);
              int length = (int) EEPROM.EEPROMAddress.P3L / 2;
              this.ProTextBox.Text = str.Remove(length);
            }
            MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) 140, (byte) 82, (byte) 0 }, MainPage.Define.MouseDevice, 9U);
            MainPage.Functions.SetFeature(new byte[4] { (byte) 0, (byte) 196, (byte) 7, this.NowProfile }, MainPage.Define.MouseDevice, 9U);
            break;
          case 3:
            if ((int) EEPROM.EEPROMAddress.P4L > 46)
            {
              this.ProTextBox.Text = "";
            }
            else
            {
              string str = Encoding.Unicode.GetString(EEPROM.EEPROMAddress.Profile4Name);
              int length = (int) EEPROM.EEPROMAddress.P4L / 2;
              this.ProTextBox.Text = str.Remove(length);
            }
            MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) 140, (byte) 83, (byte) 0 }, MainPage.Define.MouseDevice, 9U);
            MainPage.Functions.SetFeature(new byte[4] { (byte) 0, (byte) 196, (byte) 7, this.NowProfile }, MainPage.Define.MouseDevice, 9U);
            break;
          case 4:
            if ((int) EEPROM.EEPROMAddress.P5L > 46)
            {
              this.ProTextBox.Text = "";
            }
            else
            {
              string str = Encoding.Unicode.GetString(EEPROM.EEPROMAddress.Profile5Name);
              int length = (int) EEPROM.EEPROMAddress.P5L / 2;
              this.ProTextBox.Text = str.Remove(length);
            }
            MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) 140, (byte) 84, (byte) 0 }, MainPage.Define.MouseDevice, 9U);
            MainPage.Functions.SetFeature(new byte[4] { (byte) 0, (byte) 196, (byte) 7, this.NowProfile }, MainPage.Define.MouseDevice, 9U);
            break;
        }
        this.ShowDeviceSetting();
        this.Limg.Visibility = Visibility.Hidden;
        this.MainG.IsEnabled = true;
        // Selecting the matching file with windowactive cleared keeps SelectionChanged from
        // reading that file and writing it over the profile just loaded from the device.
        for (int index = 0; this.ProfileList.Items.Count > index; ++index)
        {
          if (((ComboBoxItem) this.ProfileList.Items[index]).Content.ToString() == this.ProTextBox.Text.ToString())
          {
            this.windowactive = false;
            this.ProfileList.SelectedIndex = index;
            this.windowactive = true;
            this.ApplyB.IsEnabled = false;
            this.OKB.IsEnabled = false;
            return;
          }
          if (this.ProfileList.Items.Count == index + 1)
            this.ProfileList.SelectedIndex = -1;
        }
      }
      // Reached on every tick before the load completes, and after a refresh when no list item
      // matched. A freshly switched profile counts as saved, so Apply and OK start disabled.
      this.ApplyB.IsEnabled = false;
      this.OKB.IsEnabled = false;
    }

    /// <summary>
    /// Turns one button's stored assignment into its display label. Data1 is the type, and Data2
    /// and Data3 select within it; Data4 and Data5 are not consulted. Every type from 0 to 21 has a
    /// case, so only type codes of 22 and above fall to the Disable label. Combinations without a
    /// matching inner case return an empty string.
    /// </summary>
    private string LoadKey(byte Data1, byte Data2, byte Data3, byte Data4, byte Data5, int ButtonNum)
    {
      string str1 = "";
      switch (Data1)
      {
        case 0:
          switch (Data2)
          {
            case 0:
              str1 = MainPage.Language.ReturnToolTipMultiLan("Scroll Up");
              break;
            case 1:
              str1 = MainPage.Language.ReturnToolTipMultiLan("Scroll Down");
              break;
          }
          break;
        case 1:
          // Type 1 accepts only the single-bit values listed. Any other Data2, including several
          // bits at once, leaves the label empty.
          switch (Data2)
          {
            case 1:
              str1 = MainPage.Language.ReturnToolTipMultiLan("Click");
              break;
            case 2:
              str1 = MainPage.Language.ReturnToolTipMultiLan("Right Button");
              break;
            case 4:
              str1 = MainPage.Language.ReturnToolTipMultiLan("Scroll Button");
              break;
            case 8:
              str1 = MainPage.Language.ReturnToolTipMultiLan("Backward");
              break;
            case 16:
              str1 = MainPage.Language.ReturnToolTipMultiLan("Forward");
              break;
          }
          break;
        // Type 2 tests Data2 as a single bit. With Data2 = 0 the key named by Data3 is looked up.
        // For a set bit without a special Data3, the label is key entry 112 + bit position; for
        // example, Data2 = 16 (bit 4) gives GetKeyData(116). Data2 with several bits set returns
        // empty.
        case 2:
          switch (Data2)
          {
            case 0:
              if ((int) Data3 == 62)
                str1 = MainPage.Language.ReturnToolTipMultiLan("Web Browser refresh");
              else
                str1 = MainPage.Language.ReturnToolTipMultiLan(MainPage.Macro.GetKeyData(Data3)[0]);
              break;
            case 1:
              if ((int) Data3 == 6)
                str1 = MainPage.Language.ReturnToolTipMultiLan("Copy");
              else if ((int) Data3 == 25)
                str1 = MainPage.Language.ReturnToolTipMultiLan("Paste");
              else
                str1 = MainPage.Macro.GetKeyData((byte) 112)[0];
              break;
            case 2:
              str1 = MainPage.Macro.GetKeyData((byte) 113)[0];
              break;
            case 4:
              if ((int) Data3 == 74)
                str1 = MainPage.Language.ReturnToolTipMultiLan("Web Browser Home");
              else if ((int) Data3 == 43)
                str1 = MainPage.Language.ReturnToolTipMultiLan("Alt-Tab");
              else
                str1 = MainPage.Macro.GetKeyData((byte) 114)[0];
              break;
            case 8:
              if ((int) Data3 == 7)
                str1 = MainPage.Language.ReturnToolTipMultiLan("Show Desktop");
              else
                str1 = MainPage.Macro.GetKeyData((byte) 115)[0];
              break;
            case 16:
              str1 = MainPage.Macro.GetKeyData((byte) 116)[0];
              break;
            case 32:
              str1 = MainPage.Macro.GetKeyData((byte) 117)[0];
              break;
            case 64:
              str1 = MainPage.Macro.GetKeyData((byte) 118)[0];
              break;
            case 128:
              str1 = MainPage.Macro.GetKeyData((byte) 119)[0];
              break;
          }
          break;
        // Type 3 picks its group by Data3 and its item by Data2. Pairs not listed return an empty
        // label.
        case 3:
          switch (Data3)
          {
            case 0:
              switch (Data2)
              {
                case 181:
                  str1 = MainPage.Language.ReturnToolTipMultiLan("Next Track");
                  break;
                case 182:
                  str1 = MainPage.Language.ReturnToolTipMultiLan("Prev Track");
                  break;
                case 205:
                  str1 = MainPage.Language.ReturnToolTipMultiLan("Play/ Pause");
                  break;
                case 233:
                  str1 = MainPage.Language.ReturnToolTipMultiLan("Volume Up");
                  break;
                case 234:
                  str1 = MainPage.Language.ReturnToolTipMultiLan("Volume Down");
                  break;
              }
              break;
            case 1:
              if ((int) Data2 == 131)
                str1 = MainPage.Language.ReturnToolTipMultiLan("Media Player");
              break;
            case 2:
              if ((int) Data2 == 35)
                str1 = MainPage.Language.ReturnToolTipMultiLan("Web Browser");
              break;
          }
          break;
        case 4:
          str1 = MainPage.Language.ReturnToolTipMultiLan("Double Click");
          break;
        case 5:
        case 7:
        case 8:
        case 17:
        case 18:
        case 19:
        case 20:
          break;
        // Type 6 takes the macro name that V2GetMacro returns for this profile and ButtonNum. Type
        // 15 uses element 1 of VENTUSRunApp's result.
        case 6:
          str1 = MainPage.Functions.V2GetMacro(this.NowProfile, ButtonNum)[0];
          break;
        case 9:
          str1 = MainPage.Language.ReturnToolTipMultiLan("Sensitivity-Up");
          break;
        case 10:
          str1 = MainPage.Language.ReturnToolTipMultiLan("Sensitivity-Down");
          break;
        case 11:
          str1 = MainPage.Language.ReturnToolTipMultiLan("Rotate [+]");
          break;
        case 12:
          str1 = MainPage.Language.ReturnToolTipMultiLan("Rotate [-]");
          break;
        case 13:
          str1 = MainPage.Language.ReturnToolTipMultiLan("Profile Switch [+]");
          break;
        case 14:
          str1 = MainPage.Language.ReturnToolTipMultiLan("Profile Switch [-]");
          break;
        case 15:
          str1 = MainPage.Functions.VENTUSRunApp(this.NowProfile, ButtonNum, false)[1];
          break;
        case 16:
          str1 = MainPage.Language.ReturnToolTipMultiLan("Temporary");
          break;
        case 21:
          str1 = MainPage.Language.ReturnToolTipMultiLan("On The Fly");
          break;
        default:
          str1 = MainPage.Language.ReturnToolTipMultiLan("Disable");
          break;
      }
      return str1;
    }

    /// <summary>
    /// Fills ProfileData and ProfileName for NowProfile. The first visit reads the device byte by
    /// byte and caches the bytes in ProfileNData and ProfileNName; later visits copy from the
    /// cache. LoadDone is set last so the timer knows the buffers are complete. Runs on
    /// ReadWriteThread via ReadP or directly on the UI thread.
    /// </summary>
    private void LoadProfileData()
    {
      switch (this.NowProfile)
      {
        case 0:
          if (EEPROM.EEPROMAddress.Profile1Data == null)
          {
            // Each device byte is read by sending a 223 report with the address low byte at index
            // 2 and high byte at index 4, then taking byte 2 of the report that follows. Profile
            // 1's name block starts at 15104 (low 0, high 59): a length byte, then 46 name bytes
            // at 15105–15150.
            int num1 = 15104;
            MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 223, (byte) (num1 % 256), (byte) 0, (byte) (num1 / 256) }, MainPage.Define.MouseDevice, 9U);
            byte[] feature = MainPage.Functions.GetFeature((byte) 0, MainPage.Define.MouseDevice, 9);
            EEPROM.EEPROMAddress.P1L = feature[2];
            EEPROM.EEPROMAddress.PL = feature[2];
            // Runs 46 times, storing the bytes at name positions 0–45. Positions 46–63 of the
            // 64-byte buffers keep their earlier contents.
            for (int index = 1; index < 47; ++index)
            {
              int num2 = num1 + index;
              MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 223, (byte) (num2 % 256), (byte) 0, (byte) (num2 / 256) }, MainPage.Define.MouseDevice, 9U);
              feature = MainPage.Functions.GetFeature((byte) 0, MainPage.Define.MouseDevice, 9);
              EEPROM.EEPROMAddress.ProfileName[index - 1] = feature[2];
              EEPROM.EEPROMAddress.Profile1Name[index - 1] = feature[2];
            }
            // Profile 1 settings start at device address 256. Only 70 bytes are read, so bytes
            // 70–77 of the new 78-byte cache stay zero, while ProfileData keeps whatever it
            // already held there.
            int num3 = 256;
            EEPROM.EEPROMAddress.Profile1Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
            for (int index = 0; index < 70; ++index)
            {
              int num2 = num3 + index;
              MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 223, (byte) (num2 % 256), (byte) 0, (byte) (num2 / 256) }, MainPage.Define.MouseDevice, 9U);
              feature = MainPage.Functions.GetFeature((byte) 0, MainPage.Define.MouseDevice, 9);
              EEPROM.EEPROMAddress.ProfileData[index] = feature[2];
              EEPROM.EEPROMAddress.Profile1Data[index] = feature[2];
            }
          }
          else
          {
            // The cached path copies all 78 setting bytes and all 64 name bytes. P1L is not
            // touched here, so LIMG_Tick uses the value from the earlier device read or file load.
            for (int index = 0; EEPROM.EEPROMAddress.Profile1Data.Length > index; ++index)
              EEPROM.EEPROMAddress.ProfileData[index] = EEPROM.EEPROMAddress.Profile1Data[index];
            for (int index = 0; EEPROM.EEPROMAddress.Profile1Name.Length > index; ++index)
              EEPROM.EEPROMAddress.ProfileName[index] = EEPROM.EEPROMAddress.Profile1Name[index];
            break;
          }
          break;
        case 1:
          if (EEPROM.EEPROMAddress.Profile2Data == null)
          {
            // Same layout as profile 1, shifted: the name block is at 15168 (15104 + 64) and the
            // settings at 336 (256 + 80).
            int num1 = 15168;
            MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 223, (byte) (num1 % 256), (byte) 0, (byte) (num1 / 256) }, MainPage.Define.MouseDevice, 9U);
            byte[] feature = MainPage.Functions.GetFeature((byte) 0, MainPage.Define.MouseDevice, 9);
            EEPROM.EEPROMAddress.P2L = feature[2];
            EEPROM.EEPROMAddress.PL = feature[2];
            for (int index = 1; index < 47; ++index)
            {
              int num2 = num1 + index;
              MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 223, (byte) (num2 % 256), (byte) 0, (byte) (num2 / 256) }, MainPage.Define.MouseDevice, 9U);
              feature = MainPage.Functions.GetFeature((byte) 0, MainPage.Define.MouseDevice, 9);
              EEPROM.EEPROMAddress.ProfileName[index - 1] = feature[2];
              EEPROM.EEPROMAddress.Profile2Name[index - 1] = feature[2];
            }
            int num3 = 336;
            EEPROM.EEPROMAddress.Profile2Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
            for (int index = 0; index < 70; ++index)
            {
              int num2 = num3 + index;
              MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 223, (byte) (num2 % 256), (byte) 0, (byte) (num2 / 256) }, MainPage.Define.MouseDevice, 9U);
              feature = MainPage.Functions.GetFeature((byte) 0, MainPage.Define.MouseDevice, 9);
              EEPROM.EEPROMAddress.ProfileData[index] = feature[2];
              EEPROM.EEPROMAddress.Profile2Data[index] = feature[2];
            }
          }
          else
          {
            for (int index = 0; EEPROM.EEPROMAddress.Profile2Data.Length > index; ++index)
              EEPROM.EEPROMAddress.ProfileData[index] = EEPROM.EEPROMAddress.Profile2Data[index];
            for (int index = 0; EEPROM.EEPROMAddress.Profile2Name.Length > index; ++index)
              EEPROM.EEPROMAddress.ProfileName[index] = EEPROM.EEPROMAddress.Profile2Name[index];
            break;
          }
          break;
        case 2:
          if (EEPROM.EEPROMAddress.Profile3Data == null)
          {
            // Name block at 15232 (15104 + 2 × 64), settings at 416 (256 + 2 × 80).
            int num1 = 15232;
            MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 223, (byte) (num1 % 256), (byte) 0, (byte) (num1 / 256) }, MainPage.Define.MouseDevice, 9U);
            byte[] feature = MainPage.Functions.GetFeature((byte) 0, MainPage.Define.MouseDevice, 9);
            EEPROM.EEPROMAddress.P3L = feature[2];
            EEPROM.EEPROMAddress.PL = feature[2];
            for (int index = 1; index < 47; ++index)
            {
              int num2 = num1 + index;
              MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 223, (byte) (num2 % 256), (byte) 0, (byte) (num2 / 256) }, MainPage.Define.MouseDevice, 9U);
              feature = MainPage.Functions.GetFeature((byte) 0, MainPage.Define.MouseDevice, 9);
              EEPROM.EEPROMAddress.ProfileName[index - 1] = feature[2];
              EEPROM.EEPROMAddress.Profile3Name[index - 1] = feature[2];
            }
            int num3 = 416;
            EEPROM.EEPROMAddress.Profile3Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
            for (int index = 0; index < 70; ++index)
            {
              int num2 = num3 + index;
              MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 223, (byte) (num2 % 256), (byte) 0, (byte) (num2 / 256) }, MainPage.Define.MouseDevice, 9U);
              feature = MainPage.Functions.GetFeature((byte) 0, MainPage.Define.MouseDevice, 9);
              EEPROM.EEPROMAddress.ProfileData[index] = feature[2];
              EEPROM.EEPROMAddress.Profile3Data[index] = feature[2];
            }
          }
          else
          {
            for (int index = 0; EEPROM.EEPROMAddress.Profile3Data.Length > index; ++index)
              EEPROM.EEPROMAddress.ProfileData[index] = EEPROM.EEPROMAddress.Profile3Data[index];
            for (int index = 0; EEPROM.EEPROMAddress.Profile3Name.Length > index; ++index)
              EEPROM.EEPROMAddress.ProfileName[index] = EEPROM.EEPROMAddress.Profile3Name[index];
            break;
          }
          break;
        case 3:
          if (EEPROM.EEPROMAddress.Profile4Data == null)
          {
            // From profile 4 on, the settings base gains 16: 256 + 80 × 3 + 16 = 512.
            // WriteProfileData uses the same offset when it sends the bytes back.
            int num1 = 15296;
            MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 223, (byte) (num1 % 256), (byte) 0, (byte) (num1 / 256) }, MainPage.Define.MouseDevice, 9U);
            byte[] feature = MainPage.Functions.GetFeature((byte) 0, MainPage.Define.MouseDevice, 9);
            EEPROM.EEPROMAddress.P4L = feature[2];
            EEPROM.EEPROMAddress.PL = feature[2];
            for (int index = 1; index < 47; ++index)
            {
              int num2 = num1 + index;
              MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 223, (byte) (num2 % 256), (byte) 0, (byte) (num2 / 256) }, MainPage.Define.MouseDevice, 9U);
              feature = MainPage.Functions.GetFeature((byte) 0, MainPage.Define.MouseDevice, 9);
              EEPROM.EEPROMAddress.ProfileName[index - 1] = feature[2];
              EEPROM.EEPROMAddress.Profile4Name[index - 1] = feature[2];
            }
            int num3 = 512;
            EEPROM.EEPROMAddress.Profile4Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
            for (int index = 0; index < 70; ++index)
            {
              int num2 = num3 + index;
              MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 223, (byte) (num2 % 256), (byte) 0, (byte) (num2 / 256) }, MainPage.Define.MouseDevice, 9U);
              feature = MainPage.Functions.GetFeature((byte) 0, MainPage.Define.MouseDevice, 9);
              EEPROM.EEPROMAddress.ProfileData[index] = feature[2];
              EEPROM.EEPROMAddress.Profile4Data[index] = feature[2];
            }
          }
          else
          {
            for (int index = 0; EEPROM.EEPROMAddress.Profile4Data.Length > index; ++index)
              EEPROM.EEPROMAddress.ProfileData[index] = EEPROM.EEPROMAddress.Profile4Data[index];
            for (int index = 0; EEPROM.EEPROMAddress.Profile4Name.Length > index; ++index)
              EEPROM.EEPROMAddress.ProfileName[index] = EEPROM.EEPROMAddress.Profile4Name[index];
            break;
          }
          break;
        case 4:
          if (EEPROM.EEPROMAddress.Profile5Data == null)
          {
            // The name block at 15360 has high byte 60, so its length byte is addressed with low
            // byte 0. Settings are at 592 = 256 + 80 × 4 + 16.
            int num1 = 15360;
            MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 223, (byte) (num1 % 256), (byte) 0, (byte) (num1 / 256) }, MainPage.Define.MouseDevice, 9U);
            byte[] feature = MainPage.Functions.GetFeature((byte) 0, MainPage.Define.MouseDevice, 9);
            EEPROM.EEPROMAddress.P5L = feature[2];
            EEPROM.EEPROMAddress.PL = feature[2];
            for (int index = 1; index < 47; ++index)
            {
              int num2 = num1 + index;
              MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 223, (byte) (num2 % 256), (byte) 0, (byte) (num2 / 256) }, MainPage.Define.MouseDevice, 9U);
              feature = MainPage.Functions.GetFeature((byte) 0, MainPage.Define.MouseDevice, 9);
              EEPROM.EEPROMAddress.ProfileName[index - 1] = feature[2];
              EEPROM.EEPROMAddress.Profile5Name[index - 1] = feature[2];
            }
            int num3 = 592;
            EEPROM.EEPROMAddress.Profile5Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
            for (int index = 0; index < 70; ++index)
            {
              int num2 = num3 + index;
              MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 223, (byte) (num2 % 256), (byte) 0, (byte) (num2 / 256) }, MainPage.Define.MouseDevice, 9U);
              feature = MainPage.Functions.GetFeature((byte) 0, MainPage.Define.MouseDevice, 9);
              EEPROM.EEPROMAddress.ProfileData[index] = feature[2];
              EEPROM.EEPROMAddress.Profile5Data[index] = feature[2];
            }
          }
          else
          {
            for (int index = 0; EEPROM.EEPROMAddress.Profile5Data.Length > index; ++index)
              EEPROM.EEPROMAddress.ProfileData[index] = EEPROM.EEPROMAddress.Profile5Data[index];
            for (int index = 0; EEPROM.EEPROMAddress.Profile5Name.Length > index; ++index)
              EEPROM.EEPROMAddress.ProfileName[index] = EEPROM.EEPROMAddress.Profile5Name[index];
            break;
          }
          break;
      }
      this.LoadDone = true;
    }

    /// <summary>
    /// Message hook installed in Window_Loaded. Message 65535 selects a profile by wParam 0–4.
    /// Message 255 carries a code in wParam and packed hex digits in lParam, and is also posted to
    /// the first owned window so an open dialog sees it. Always returns zero and never sets
    /// handled.
    /// </summary>
    private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
    {
      if (Msg == (int) ushort.MaxValue)
      {
        this.Cursor = Cursors.Wait;
        // Checking a radio runs Profile1B_Checked, which loads that profile. A wParam outside 0–4
        // only flashes the wait cursor.
        switch ((int) wParam)
        {
          case 0:
            this.Profile1B.IsChecked = new bool?(true);
            break;
          case 1:
            this.Profile2B.IsChecked = new bool?(true);
            break;
          case 2:
            this.Profile3B.IsChecked = new bool?(true);
            break;
          case 3:
            this.Profile4B.IsChecked = new bool?(true);
            break;
          case 4:
            this.Profile5B.IsChecked = new bool?(true);
            break;
        }
        this.Cursor = (Cursor) null;
      }
      if (Msg == (int) byte.MaxValue)
      {
        // lParam is formatted as eight hex digits. Code 420 takes digit 4 as the profile index;
        // for example, lParam 0x00012000 becomes "00012000", giving profile 2.
        string str = string.Format("{0:X8}", (object) (int) lParam);
        switch ((int) wParam)
        {
          case 420:
            this.Cursor = Cursors.Wait;
            // Define is updated before the radio is checked, so Profile1B_Checked finds NowProfile
            // different from Define and adopts Define's value instead of mapping the sender's
            // name.
            MainPage.Define.NowProfile = Convert.ToByte(str.Substring(4, 1), 16);
            this.MainG.IsEnabled = false;
            switch (MainPage.Define.NowProfile)
            {
              case 0:
                this.Profile1B.IsChecked = new bool?(true);
                break;
              case 1:
                this.Profile2B.IsChecked = new bool?(true);
                break;
              case 2:
                this.Profile3B.IsChecked = new bool?(true);
                break;
              case 3:
                this.Profile4B.IsChecked = new bool?(true);
                break;
              case 4:
                this.Profile5B.IsChecked = new bool?(true);
                break;
            }
            this.MainG.IsEnabled = true;
            this.Cursor = (Cursor) null;
            break;
          case 676:
            this.Cursor = Cursors.Wait;
            // Code 676 copies the value of digit 5 into bits 0 and 1 of ProfileData[0]; for
            // example, digit 2 clears bit 0 and sets bit 1. Only the buffer changes: nothing here
            // sends it or enables Apply.
            switch (Convert.ToByte(str.Substring(5, 1), 16))
            {
              case 0:
                EEPROM.EEPROMAddress.ProfileData[0] = MainPage.Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[0], 0, "0");
                EEPROM.EEPROMAddress.ProfileData[0] = MainPage.Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[0], 1, "0");
                break;
              case 1:
                EEPROM.EEPROMAddress.ProfileData[0] = MainPage.Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[0], 0, "1");
                EEPROM.EEPROMAddress.ProfileData[0] = MainPage.Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[0], 1, "0");
                break;
              case 2:
                EEPROM.EEPROMAddress.ProfileData[0] = MainPage.Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[0], 0, "0");
                EEPROM.EEPROMAddress.ProfileData[0] = MainPage.Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[0], 1, "1");
                break;
              case 3:
                EEPROM.EEPROMAddress.ProfileData[0] = MainPage.Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[0], 0, "1");
                EEPROM.EEPROMAddress.ProfileData[0] = MainPage.Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[0], 1, "1");
                break;
            }
            this.MainG.IsEnabled = true;
            this.Cursor = (Cursor) null;
            break;
        }
        if (this.OwnedWindows.Count > 0)
          MainPage.NativeMethods.PostMessage(new WindowInteropHelper(this.OwnedWindows[0]).Handle, (uint) byte.MaxValue, wParam, lParam);
      }
      return IntPtr.Zero;
    }

    /// <summary>
    /// Reads the active profile and the enable mask from the device, sets the enable checkboxes,
    /// selects the profile (switchProfile may raise Profile1B_Checked and so load it), and lists
    /// the files. It then installs the message hook and stores this window's handle in the
    /// registry. Runs once the window has a handle.
    /// </summary>
    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 223, (byte) 140, (byte) 0, (byte) 0 }, MainPage.Define.MouseDevice, 9U);
      // The reply byte is formatted as two hex digits and its low digit taken as the profile; for
      // example, 0x52 becomes "52", giving profile 2. This matches the 80 + n value that LIMG_Tick
      // writes to the same address.
      this.NowProfile = Convert.ToByte(string.Format("{0:X2}", (object) MainPage.Functions.GetFeature((byte) 0, MainPage.Define.MouseDevice, 9)[2]).Substring(1, 1), 16);
      MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 223, (byte) 139, (byte) 0, (byte) 0 }, MainPage.Define.MouseDevice, 9U);
      // Convert.ToString(b, 2) drops leading zeros, so the loop pads to eight characters. For
      // example, 5 gives "101", then "00000101", which checks only Profile1BT and Profile3BT.
      this.ProfileOFF = Convert.ToString(MainPage.Functions.GetFeature((byte) 0, MainPage.Define.MouseDevice, 9)[2], 2);
      for (int index = 0; this.ProfileOFF.Length < 8; ++index)
        this.ProfileOFF = "0" + this.ProfileOFF;
      if (this.ProfileOFF.Substring(7, 1) == "1")
        this.Profile1BT.IsChecked = new bool?(true);
      else
        this.Profile1BT.IsChecked = new bool?(false);
      if (this.ProfileOFF.Substring(6, 1) == "1")
        this.Profile2BT.IsChecked = new bool?(true);
      else
        this.Profile2BT.IsChecked = new bool?(false);
      if (this.ProfileOFF.Substring(5, 1) == "1")
        this.Profile3BT.IsChecked = new bool?(true);
      else
        this.Profile3BT.IsChecked = new bool?(false);
      if (this.ProfileOFF.Substring(4, 1) == "1")
        this.Profile4BT.IsChecked = new bool?(true);
      else
        this.Profile4BT.IsChecked = new bool?(false);
      if (this.ProfileOFF.Substring(3, 1) == "1")
        this.Profile5BT.IsChecked = new bool?(true);
      else
        this.Profile5BT.IsChecked = new bool?(false);
      this.switchProfile();
      this.ListProfile();
      // The hook needs the window handle, which exists only once the window is loaded.
      HwndSource fromHwnd = HwndSource.FromHwnd(new WindowInteropHelper((Window) this).Handle);
      fromHwnd.AddHook(new HwndSourceHook(this.WndProc));
      // The handle is stored as the value VENTUSHandle under the GAMING MOUSE key. CreateSubKey
      // first makes sure each level of the path exists.
      RegistryKey currentUser = Registry.CurrentUser;
      currentUser.OpenSubKey("Software", true).CreateSubKey("PelbeRex");
      currentUser.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true).CreateSubKey("GAMING MOUSE");
      currentUser.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true).OpenSubKey("GAMING MOUSE", true).SetValue("VENTUSHandle", (object) new WindowInteropHelper((Window) this).Handle);
    }

    /// <summary>
    /// Closes owned dialogs, stops the polling timer, and aborts a load still running on
    /// ReadWriteThread. Any exception from Abort is ignored.
    /// </summary>
    private void Window_Closing(object sender, CancelEventArgs e)
    {
      WindowCollection ownedWindows = this.OwnedWindows;
      for (int index = 0; ownedWindows.Count > index; ++index)
        ownedWindows[index].Close();
      this.LIMG.Stop();
      if (this.ReadWriteThread == null || this.ReadWriteThread.ThreadState != System.Threading.ThreadState.Running)
        return;
      try
      {
        this.ReadWriteThread.Abort();
      }
      catch (Exception ex)
      {
      }
    }

    /// <summary>
    /// Restores full opacity unless an owned window is open whose DialogResult is still unset. An
    /// exception while reading it also restores opacity. Setting windowactive here means user
    /// selections in the list load files from now on.
    /// </summary>
    private void Window_Activated(object sender, EventArgs e)
    {
      if (this.OwnedWindows.Count > 0)
      {
        try
        {
          if (this.OwnedWindows[0].DialogResult.HasValue)
            this.Opacity = 1.0;
        }
        catch (Exception ex)
        {
          this.Opacity = 1.0;
        }
      }
      else
        this.Opacity = 1.0;
      this.windowactive = true;
    }

    /// <summary>
    /// Also publishes the window's current position in MainPage.Define.Top and Left.
    /// </summary>
    private void Window_MouseMove(object sender, MouseEventArgs e)
    {
      this.WindowMouseXY = Mouse.GetPosition((IInputElement) this);
      MainPage.Define.Top = this.Top;
      MainPage.Define.Left = this.Left;
    }

    /// <summary>
    /// Dragging starts only when the last pointer position is in the top strip, left of x = 1048
    /// and above y = 45. DragMove throws InvalidOperationException when the left button is no
    /// longer down, and that is ignored.
    /// </summary>
    private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      try
      {
        if (this.WindowMouseXY.X >= 1048.0 || this.WindowMouseXY.Y >= 45.0)
          return;
        this.DragMove();
      }
      catch (InvalidOperationException ex)
      {
      }
    }

    /// <summary>
    /// Marks the mouse-down as handled so the routed event stops here and does not reach handlers
    /// further up the tree, such as the window's drag handler.
    /// </summary>
    private void MouseDownHandle(object sender, MouseButtonEventArgs e)
    {
      e.Handled = true;
    }

    /// <summary>
    /// Shows the hover image on the button label and, for B1–B7, the leader-line image for that
    /// button in MouseLine.
    /// </summary>
    private void MButtonEnter(object sender, MouseEventArgs e)
    {
      MainPage.LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonON.png"), (Brush) this.Color1);
      if (((Label) sender).Name == "B1")
        MainPage.LabelSet.BackGround(this.MouseLine, new Uri("pack://application:,,,/Resources/VENTUS/VENTUSMButtonLineB1.png"), (Brush) this.Color1);
      else if (((Label) sender).Name == "B2")
        MainPage.LabelSet.BackGround(this.MouseLine, new Uri("pack://application:,,,/Resources/VENTUS/VENTUSMButtonLineB2.png"), (Brush) this.Color1);
      else if (((Label) sender).Name == "B3")
        MainPage.LabelSet.BackGround(this.MouseLine, new Uri("pack://application:,,,/Resources/VENTUS/VENTUSMButtonLineB3.png"), (Brush) this.Color1);
      else if (((Label) sender).Name == "B4")
        MainPage.LabelSet.BackGround(this.MouseLine, new Uri("pack://application:,,,/Resources/VENTUS/VENTUSMButtonLineB5.png"), (Brush) this.Color1);
      else if (((Label) sender).Name == "B5")
        MainPage.LabelSet.BackGround(this.MouseLine, new Uri("pack://application:,,,/Resources/VENTUS/VENTUSMButtonLineB4.png"), (Brush) this.Color1);
      else if (((Label) sender).Name == "B6")
        MainPage.LabelSet.BackGround(this.MouseLine, new Uri("pack://application:,,,/Resources/VENTUS/VENTUSMButtonLineB6.png"), (Brush) this.Color1);
      else if (((Label) sender).Name == "B7")
        MainPage.LabelSet.BackGround(this.MouseLine, new Uri("pack://application:,,,/Resources/VENTUS/VENTUSMButtonLineB7.png"), (Brush) this.Color1);
    }

    /// <summary>
    /// Restores the normal label image and clears the leader line.
    /// </summary>
    private void MButtonLeave(object sender, MouseEventArgs e)
    {
      MainPage.LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonOFF.png"), (Brush) this.Color1);
      this.MouseLine.Background = (Brush) null;
    }

    /// <summary>
    /// Opens the assignment dialog for one of the nine buttons. A button whose label equals Text001
    /// is locked when it is the only button holding type 1 with code 1, the pair LoadKey shows as
    /// the Click label. After the dialog closes, the profile selection follows any change made by
    /// the dialog, then the labels are refreshed.
    /// </summary>
    private void MButtomLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      // Counts the buttons whose type byte (14 + i) is 1 and whose first data byte (25 + 4i) is 1.
      // A count of exactly one shows the popup and returns before the dialog opens.
      if (((Label) sender).Content.ToString() == MainPage.Language.Text001)
      {
        int num = 0;
        if ((int) EEPROM.EEPROMAddress.ProfileData[14] == 1 && (int) EEPROM.EEPROMAddress.ProfileData[25] == 1)
          ++num;
        if ((int) EEPROM.EEPROMAddress.ProfileData[15] == 1 && (int) EEPROM.EEPROMAddress.ProfileData[29] == 1)
          ++num;
        if ((int) EEPROM.EEPROMAddress.ProfileData[16] == 1 && (int) EEPROM.EEPROMAddress.ProfileData[33] == 1)
          ++num;
        if ((int) EEPROM.EEPROMAddress.ProfileData[17] == 1 && (int) EEPROM.EEPROMAddress.ProfileData[37] == 1)
          ++num;
        if ((int) EEPROM.EEPROMAddress.ProfileData[18] == 1 && (int) EEPROM.EEPROMAddress.ProfileData[41] == 1)
          ++num;
        if ((int) EEPROM.EEPROMAddress.ProfileData[19] == 1 && (int) EEPROM.EEPROMAddress.ProfileData[45] == 1)
          ++num;
        if ((int) EEPROM.EEPROMAddress.ProfileData[20] == 1 && (int) EEPROM.EEPROMAddress.ProfileData[49] == 1)
          ++num;
        if ((int) EEPROM.EEPROMAddress.ProfileData[21] == 1 && (int) EEPROM.EEPROMAddress.ProfileData[53] == 1)
          ++num;
        if ((int) EEPROM.EEPROMAddress.ProfileData[22] == 1 && (int) EEPROM.EEPROMAddress.ProfileData[57] == 1)
          ++num;
        if (num == 1)
        {
          MainPage.Functions.ShowPopOneWindow(MainPage.Language.Text106, MainPage.Language.Text101, (Window) this);
          return;
        }
      }
      // The label name gives the slot index 0–8; any other name falls back to 0.
      int index1 = 0;
      if (((Label) sender).Name == "B1")
        index1 = 0;
      else if (((Label) sender).Name == "B2")
        index1 = 1;
      else if (((Label) sender).Name == "B3")
        index1 = 2;
      else if (((Label) sender).Name == "B4")
        index1 = 3;
      else if (((Label) sender).Name == "B5")
        index1 = 4;
      else if (((Label) sender).Name == "B6")
        index1 = 5;
      else if (((Label) sender).Name == "B7")
        index1 = 6;
      else if (((Label) sender).Name == "WU")
        index1 = 7;
      else if (((Label) sender).Name == "WD")
        index1 = 8;
      // The dialog receives the shared ProfileData array and the button's current label. A true
      // result marks unsaved changes by enabling Apply and OK.
      if (MainPage.Functions.ShowWindow((Window) new ButtonAssBackGround(EEPROM.EEPROMAddress.ProfileData, index1, ((Label) sender).Content.ToString()), (Window) this))
      {
        this.ApplyB.IsEnabled = true;
        this.OKB.IsEnabled = true;
      }
      // If the dialog changed MainPage.Define.NowProfile, the radio buttons and NowProfile follow
      // it before ShowDeviceSetting redraws the labels.
      if ((int) this.NowProfile != (int) MainPage.Define.NowProfile)
      {
        switch (MainPage.Define.NowProfile)
        {
          case 0:
            this.Profile1B.IsChecked = new bool?(true);
            break;
          case 1:
            this.Profile2B.IsChecked = new bool?(true);
            break;
          case 2:
            this.Profile3B.IsChecked = new bool?(true);
            break;
          case 3:
            this.Profile4B.IsChecked = new bool?(true);
            break;
          case 4:
            this.Profile5B.IsChecked = new bool?(true);
            break;
        }
        this.NowProfile = MainPage.Define.NowProfile;
      }
      this.ShowDeviceSetting();
    }

    /// <summary>
    /// Hover image for the scroll-up label, plus its leader line only when the sender is WU.
    /// </summary>
    private void WU_MouseEnter(object sender, MouseEventArgs e)
    {
      MainPage.LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/MSCROLLUON.png"), (Brush) this.Color1);
      if (!(((Label) sender).Name == "WU"))
        return;
      MainPage.LabelSet.BackGround(this.MouseLine, new Uri("pack://application:,,,/Resources/VENTUS/VENTUSMButtonLineUp.png"), (Brush) this.Color1);
    }

    private void WU_MouseLeave(object sender, MouseEventArgs e)
    {
      MainPage.LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/MSCROLLUOFF.png"), (Brush) this.Color1);
      this.MouseLine.Background = (Brush) null;
    }

    /// <summary>
    /// Hover image for the scroll-down label, plus its leader line only when the sender is WD.
    /// </summary>
    private void WD_MouseEnter(object sender, MouseEventArgs e)
    {
      MainPage.LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/MSCROLLDON.png"), (Brush) this.Color1);
      if (!(((Label) sender).Name == "WD"))
        return;
      MainPage.LabelSet.BackGround(this.MouseLine, new Uri("pack://application:,,,/Resources/VENTUS/VENTUSMButtonLineDown.png"), (Brush) this.Color1);
    }

    private void WD_MouseLeave(object sender, MouseEventArgs e)
    {
      MainPage.LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/MSCROLLDOFF.png"), (Brush) this.Color1);
      this.MouseLine.Background = (Brush) null;
    }

    /// <summary>
    /// Shared hover handler for the title-bar labels; the sender's Name picks the image to show.
    /// </summary>
    private void CloseB_MouseEnter(object sender, MouseEventArgs e)
    {
      Label label = (Label) sender;
      if (label.Name == "CloseB")
        MainPage.LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/CloseON.png"), (Brush) this.Color1);
      else if (label.Name == "HelpB")
      {
        MainPage.LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/HelpON.png"), (Brush) this.Color1);
      }
      else
      {
        if (label.Name == "WebB")
        {
          MainPage.LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/WebON.png"), (Brush) this.Color1);
          return;
        }
        if (label.Name == "RestoreB")
          MainPage.LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/RestoreON.png"), (Brush) this.Color1);
        else if (label.Name == "Setting")
          MainPage.LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/Setting_D.png"), (Brush) this.Color1);
      }
    }

    private void CloseB_MouseLeave(object sender, MouseEventArgs e)
    {
      Label label = (Label) sender;
      if (label.Name == "CloseB")
        MainPage.LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/CloseOFF.png"), (Brush) this.Color1);
      else if (label.Name == "HelpB")
      {
        MainPage.LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/HelpOFF.png"), (Brush) this.Color1);
      }
      else
      {
        if (label.Name == "WebB")
        {
          MainPage.LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/WebOFF.png"), (Brush) this.Color1);
          return;
        }
        if (label.Name == "RestoreB")
          MainPage.LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/RestoreOFF.png"), (Brush) this.Color1);
        else if (label.Name == "Setting")
          MainPage.LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/Setting_N.png"), (Brush) this.Color1);
      }
    }

    /// <summary>
    /// Opens the language dialog. Setting Lan to -1 and back forces SelectionChanged even when the
    /// index would not change. After OK, the index is then set to the language that LanNumberReturn
    /// reports.
    /// </summary>
    private void Setting_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      Language language = new Language();
      language.Owner = (Window) this;
      language.ShowDialog();
      if (language.DialogResult.Value)
      {
        int num1 = MainPage.Functions.LanNumberReturn();
        int selectedIndex1 = this.Lan.SelectedIndex;
        this.Lan.SelectedIndex = -1;
        this.Lan.SelectedIndex = selectedIndex1;
        int selectedIndex2 = num1;
        this.Lan.SelectedIndex = selectedIndex2;
      }
      else
      {
        int selectedIndex = this.Lan.SelectedIndex;
        this.Lan.SelectedIndex = -1;
        this.Lan.SelectedIndex = selectedIndex;
      }
    }

    /// <summary>
    /// Shared hover handler for the file-management labels; the sender's Name picks the image.
    /// </summary>
    private void FileB_MouseEnter(object sender, MouseEventArgs e)
    {
      Label label = (Label) sender;
      if (label.Name == "FileB")
        MainPage.LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/FileOFF.png"), (Brush) this.Color1);
      else if (label.Name == "DeleteB")
      {
        MainPage.LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/deleteON.png"), (Brush) this.Color1);
      }
      else
      {
        if (label.Name == "CopyB")
        {
          MainPage.LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/copyON.png"), (Brush) this.Color1);
          return;
        }
        if (label.Name == "ImportB")
          MainPage.LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/importON.png"), (Brush) this.Color1);
        else if (label.Name == "ExportB")
          MainPage.LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/exportON.png"), (Brush) this.Color1);
      }
    }

    private void FileB_MouseLeave(object sender, MouseEventArgs e)
    {
      Label label = (Label) sender;
      if (label.Name == "FileB")
        MainPage.LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/FileON.png"), (Brush) this.Color1);
      else if (label.Name == "DeleteB")
      {
        MainPage.LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/deleteOFF.png"), (Brush) this.Color1);
      }
      else
      {
        if (label.Name == "CopyB")
        {
          MainPage.LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/copyOFF.png"), (Brush) this.Color1);
          return;
        }
        if (label.Name == "ImportB")
          MainPage.LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/importOFF.png"), (Brush) this.Color1);
        else if (label.Name == "ExportB")
          MainPage.LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/exportOFF.png"), (Brush) this.Color1);
      }
    }

    /// <summary>
    /// Hover images for the performance label.
    /// </summary>
    private void PerformaceB_MouseEnter(object sender, MouseEventArgs e)
    {
      MainPage.LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/PerformaceON.png"), (Brush) this.Color1);
    }

    private void PerformaceB_MouseLeave(object sender, MouseEventArgs e)
    {
      MainPage.LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/PerformaceOFF.png"), (Brush) this.Color1);
    }

    /// <summary>
    /// Shared hover handler. An enable checkbox highlights its profile radio button, while Apply,
    /// Cancel and OK swap their own images.
    /// </summary>
    private void Profile1BT_MouseEnter(object sender, MouseEventArgs e)
    {
      Control control = (Control) sender;
      if (control.Name == "Profile1BT")
        MainPage.LabelSet.BackGround(this.Profile1B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
      else if (control.Name == "Profile2BT")
        MainPage.LabelSet.BackGround(this.Profile2B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
      else if (control.Name == "Profile3BT")
        MainPage.LabelSet.BackGround(this.Profile3B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
      else if (control.Name == "Profile4BT")
        MainPage.LabelSet.BackGround(this.Profile4B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
      else if (control.Name == "Profile5BT")
        MainPage.LabelSet.BackGround(this.Profile5B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
      if (control.Name == "ApplyB")
      {
        MainPage.LabelSet.BackGround(this.ApplyB, new Uri("pack://application:,,,/Resources/VENTUSXOP/MainApplyON.png"), (Brush) this.Color1);
      }
      else
      {
        if (control.Name == "CancelB")
        {
          MainPage.LabelSet.BackGround(this.CancelB, new Uri("pack://application:,,,/Resources/VENTUSXOP/MainCancelON.png"), (Brush) this.Color1);
          return;
        }
        if (control.Name == "OKB")
          MainPage.LabelSet.BackGround(this.OKB, new Uri("pack://application:,,,/Resources/VENTUSXOP/MainOKON.png"), (Brush) this.Color1);
      }
    }

    private void Profile1BT_MouseLeave(object sender, MouseEventArgs e)
    {
      Control control = (Control) sender;
      if (control.Name == "Profile1BT")
        MainPage.LabelSet.BackGround(this.Profile1B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
      else if (control.Name == "Profile2BT")
        MainPage.LabelSet.BackGround(this.Profile2B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
      else if (control.Name == "Profile3BT")
        MainPage.LabelSet.BackGround(this.Profile3B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
      else if (control.Name == "Profile4BT")
        MainPage.LabelSet.BackGround(this.Profile4B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
      else if (control.Name == "Profile5BT")
        MainPage.LabelSet.BackGround(this.Profile5B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
      if (control.Name == "ApplyB")
      {
        MainPage.LabelSet.BackGround(this.ApplyB, new Uri("pack://application:,,,/Resources/VENTUSXOP/MainApplyOFF.png"), (Brush) this.Color1);
      }
      else
      {
        if (control.Name == "CancelB")
        {
          MainPage.LabelSet.BackGround(this.CancelB, new Uri("pack://application:,,,/Resources/VENTUSXOP/MainCancelOFF.png"), (Brush) this.Color1);
          return;
        }
        if (control.Name == "OKB")
          MainPage.LabelSet.BackGround(this.OKB, new Uri("pack://application:,,,/Resources/VENTUSXOP/MainOKOFF.png"), (Brush) this.Color1);
      }
    }

    /// <summary>
    /// Hides rather than closes, so the window object, its timer and the shared buffers stay alive.
    /// </summary>
    private void CloseB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      this.Hide();
    }

    /// <summary>
    /// Starts LoadProfileData on a new background thread, aborting any previous thread first, then
    /// disables the grid and shows the loading image. LIMG_Tick restores both once it sees
    /// LoadDone, but ReadP itself does not start the timer.
    /// </summary>
    private void ReadP()
    {
      this.Conuter = 0;
      if (this.ReadWriteThread != null)
      {
        this.ReadWriteThread.Abort();
        this.ReadWriteThread = (Thread) null;
      }
      this.ReadWriteThread = new Thread(new ThreadStart(this.LoadProfileData));
      this.ReadWriteThread.Start();
      this.MainG.IsEnabled = false;
      this.Limg.Visibility = Visibility.Visible;
    }

    /// <summary>
    /// Handler shared by the five profile radio buttons. With no unsaved changes, it settles
    /// NowProfile, loads that profile and starts the timer to finish the refresh. With unsaved
    /// changes, it shows a warning. If the warning returns true, it checks the previous radio
    /// again, which re-enters this handler through the marker branch. If the warning returns false,
    /// it returns at once.
    /// </summary>
    private void Profile1B_Checked(object sender, RoutedEventArgs e)
    {
      if (!this.ApplyB.IsEnabled)
      {
        Mouse.OverrideCursor = Cursors.Wait;
        // Marker branch, entered while the previous profile's radio is re-checked. It restores the
        // unsaved flag and takes NowProfile back from Define, which the rejected click never
        // changed, so nothing is reloaded.
        if ((int) this.NowProfile == 5)
        {
          this.ApplyB.IsEnabled = true;
          this.NowProfile = MainPage.Define.NowProfile;
          Mouse.OverrideCursor = Cursors.Arrow;
        }
        else
        {
          // Equal values mean the user clicked. The sender's name gives the new index, but only if
          // that profile's enable checkbox is checked; otherwise NowProfile stays put and the
          // current profile is simply reloaded.
          if ((int) this.NowProfile == (int) MainPage.Define.NowProfile)
          {
            byte nowprofile = (byte) 0;
            if (((RadioButton) sender).Name == "Profile1B")
            {
              if (this.Profile1BT.IsChecked.Value)
              {
                nowprofile = (byte) 0;
                MainPage.Define.NowProfile = (byte) 0;
                this.NowProfile = nowprofile;
                MainPage.Define.NowProfile = this.NowProfile;
              }
            }
            else if (((RadioButton) sender).Name == "Profile2B")
            {
              if (this.Profile2BT.IsChecked.Value)
              {
                nowprofile = (byte) 1;
                MainPage.Define.NowProfile = (byte) 1;
                this.NowProfile = nowprofile;
                MainPage.Define.NowProfile = this.NowProfile;
              }
            }
            else if (((RadioButton) sender).Name == "Profile3B")
            {
              if (this.Profile3BT.IsChecked.Value)
              {
                nowprofile = (byte) 2;
                MainPage.Define.NowProfile = (byte) 2;
                this.NowProfile = nowprofile;
                MainPage.Define.NowProfile = this.NowProfile;
              }
            }
            else if (((RadioButton) sender).Name == "Profile4B")
            {
              if (this.Profile4BT.IsChecked.Value)
              {
                nowprofile = (byte) 3;
                MainPage.Define.NowProfile = (byte) 3;
                this.NowProfile = nowprofile;
                MainPage.Define.NowProfile = this.NowProfile;
              }
            }
            else if (((RadioButton) sender).Name == "Profile5B" && this.Profile5BT.IsChecked.Value)
            {
              nowprofile = (byte) 4;
              MainPage.Define.NowProfile = (byte) 4;
              this.NowProfile = nowprofile;
              MainPage.Define.NowProfile = this.NowProfile;
            }
          }
          else
            this.NowProfile = MainPage.Define.NowProfile;
          // The load runs synchronously here, so LoadDone is normally set before the timer's first
          // tick.
          this.LoadDone = false;
          this.LoadProfileData();
          this.LIMG.Start();
          Mouse.OverrideCursor = Cursors.Arrow;
        }
      }
      else
      {
        // Reached when Apply is enabled, meaning there are unsaved edits.
        if (!MainPage.Functions.ShowPopOneWindow("Warning!", "Please save the setting by each individual game profile", (Window) this))
          return;
        this.ApplyB.IsEnabled = false;
        switch (this.NowProfile)
        {
          case 0:
            // 5 is not a profile, so the re-entered handler takes the marker branch instead of
            // loading.
            this.NowProfile = (byte) 5;
            this.Profile1B.IsChecked = new bool?(true);
            break;
          case 1:
            this.NowProfile = (byte) 5;
            this.Profile2B.IsChecked = new bool?(true);
            break;
          case 2:
            this.NowProfile = (byte) 5;
            this.Profile3B.IsChecked = new bool?(true);
            break;
          case 3:
            this.NowProfile = (byte) 5;
            this.Profile4B.IsChecked = new bool?(true);
            break;
          case 4:
            this.NowProfile = (byte) 5;
            this.Profile5B.IsChecked = new bool?(true);
            break;
        }
      }
    }

    /// <summary>
    /// Saves the edited profile in three places: the per-profile cache, the selected .pf file, and
    /// device memory. Afterwards it refreshes the file list and clears the unsaved flag. The sender
    /// chooses only whether the window hides afterwards, which OKB does.
    /// </summary>
    private void WriteProfileData(object sender, bool savemacro)
    {
      Mouse.OverrideCursor = Cursors.Wait;
      // Copies all 78 bytes into the current profile's cache. That slot must already exist, which
      // LoadProfileData ensures on the profile's first visit.
      if ((int) this.NowProfile == 0)
      {
        for (int index = 0; EEPROM.EEPROMAddress.ProfileData.Length > index; ++index)
          EEPROM.EEPROMAddress.Profile1Data[index] = EEPROM.EEPROMAddress.ProfileData[index];
      }
      if ((int) this.NowProfile == 1)
      {
        for (int index = 0; EEPROM.EEPROMAddress.ProfileData.Length > index; ++index)
          EEPROM.EEPROMAddress.Profile2Data[index] = EEPROM.EEPROMAddress.ProfileData[index];
      }
      if ((int) this.NowProfile == 2)
      {
        for (int index = 0; EEPROM.EEPROMAddress.ProfileData.Length > index; ++index)
          EEPROM.EEPROMAddress.Profile3Data[index] = EEPROM.EEPROMAddress.ProfileData[index];
      }
      if ((int) this.NowProfile == 3)
      {
        for (int index = 0; EEPROM.EEPROMAddress.ProfileData.Length > index; ++index)
          EEPROM.EEPROMAddress.Profile4Data[index] = EEPROM.EEPROMAddress.ProfileData[index];
      }
      if ((int) this.NowProfile == 4)
      {
        for (int index = 0; EEPROM.EEPROMAddress.ProfileData.Length > index; ++index)
          EEPROM.EEPROMAddress.Profile5Data[index] = EEPROM.EEPROMAddress.ProfileData[index];
      }
      // File offsets 6–77 take ProfileData[0..71]. Offsets 78–86 keep whatever the image held,
      // zero on the first save.
      for (int index = 6; 78 > index; ++index)
        this.ProfileAllData[index] = EEPROM.EEPROMAddress.ProfileData[index - 6];
      // The length byte is stored before each of the two name copies, at 87 and at 134.
      // ProfileSelection reads the copy at 87.
      this.ProfileAllData[87] = EEPROM.EEPROMAddress.PL;
      this.ProfileAllData[134] = EEPROM.EEPROMAddress.PL;
      for (int index = 88; 134 > index; ++index)
        this.ProfileAllData[index] = EEPROM.EEPROMAddress.ProfileName[index - 88];
      for (int index = 135; 181 > index; ++index)
        this.ProfileAllData[index] = EEPROM.EEPROMAddress.ProfileName[index - 135];
      // Macro k (1–9) fills file offsets 181 + 292(k − 1) through 181 + 292k − 1; for example,
      // macro 2 fills 473–764.
      for (int index = 181; 473 > index; ++index)
        this.ProfileAllData[index] = EEPROM.EEPROMAddress.ProfileMacro1[index - 181];
      for (int index = 473; 765 > index; ++index)
        this.ProfileAllData[index] = EEPROM.EEPROMAddress.ProfileMacro2[index - 181 - 292];
      for (int index = 765; 1057 > index; ++index)
        this.ProfileAllData[index] = EEPROM.EEPROMAddress.ProfileMacro3[index - 181 - 584];
      for (int index = 1057; 1349 > index; ++index)
        this.ProfileAllData[index] = EEPROM.EEPROMAddress.ProfileMacro4[index - 181 - 876];
      for (int index = 1349; 1641 > index; ++index)
        this.ProfileAllData[index] = EEPROM.EEPROMAddress.ProfileMacro5[index - 181 - 1168];
      for (int index = 1641; 1933 > index; ++index)
        this.ProfileAllData[index] = EEPROM.EEPROMAddress.ProfileMacro6[index - 181 - 1460];
      for (int index = 1933; 2225 > index; ++index)
        this.ProfileAllData[index] = EEPROM.EEPROMAddress.ProfileMacro7[index - 181 - 1752];
      for (int index = 2225; 2517 > index; ++index)
        this.ProfileAllData[index] = EEPROM.EEPROMAddress.ProfileMacro8[index - 181 - 2044];
      for (int index = 2517; 2809 > index; ++index)
        this.ProfileAllData[index] = EEPROM.EEPROMAddress.ProfileMacro9[index - 181 - 2336];
      // With no list selection the file is named after the name box, otherwise after the selected
      // item's full relative name in ToolTip. Either way an existing file is overwritten.
      if (this.ProfileList.SelectedIndex < 0)
        File.WriteAllBytes(this.ProfileFolder + this.ProTextBox.Text + ".pf", this.ProfileAllData);
      else
        File.WriteAllBytes(this.ProfileFolder + ((ComboBoxItem) this.ProfileList.Items[this.ProfileList.SelectedIndex]).ToolTip.ToString() + ".pf", this.ProfileAllData);
      // Sends 70 setting bytes, one write report per byte: 222, address low byte, value, address
      // high byte. Profiles 1–3 start at 256 + 80n and profiles 4–5 add 16. For example,
      // NowProfile 1 writes addresses 336–405 and NowProfile 4 writes 592–661. All three branches
      // send the same bytes.
      if (((Label) sender).Name == "ApplyB")
      {
        if ((int) this.NowProfile < 3)
        {
          for (int index = 256 + 80 * (int) this.NowProfile; index < 256 + 80 * (int) this.NowProfile + 70; ++index)
            MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) (index % 256), EEPROM.EEPROMAddress.ProfileData[index - (256 + 80 * (int) this.NowProfile)], (byte) (index / 256) }, MainPage.Define.MouseDevice, 9U);
        }
        else
        {
          for (int index = 256 + 80 * (int) this.NowProfile + 16; index < 256 + 80 * (int) this.NowProfile + 16 + 70; ++index)
            MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) (index % 256), EEPROM.EEPROMAddress.ProfileData[index - (256 + 80 * (int) this.NowProfile + 16)], (byte) (index / 256) }, MainPage.Define.MouseDevice, 9U);
        }
      }
      else if (((Label) sender).Name == "OKB")
      {
        if ((int) this.NowProfile < 3)
        {
          for (int index = 256 + 80 * (int) this.NowProfile; index < 256 + 80 * (int) this.NowProfile + 70; ++index)
            MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) (index % 256), EEPROM.EEPROMAddress.ProfileData[index - (256 + 80 * (int) this.NowProfile)], (byte) (index / 256) }, MainPage.Define.MouseDevice, 9U);
        }
        else
        {
          for (int index = 256 + 80 * (int) this.NowProfile + 16; index < 256 + 80 * (int) this.NowProfile + 16 + 70; ++index)
            MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) (index % 256), EEPROM.EEPROMAddress.ProfileData[index - (256 + 80 * (int) this.NowProfile + 16)], (byte) (index / 256) }, MainPage.Define.MouseDevice, 9U);
        }
        this.Hide();
      }
      else if ((int) this.NowProfile < 3)
      {
        for (int index = 256 + 80 * (int) this.NowProfile; index < 256 + 80 * (int) this.NowProfile + 70; ++index)
          MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) (index % 256), EEPROM.EEPROMAddress.ProfileData[index - (256 + 80 * (int) this.NowProfile)], (byte) (index / 256) }, MainPage.Define.MouseDevice, 9U);
      }
      else
      {
        for (int index = 256 + 80 * (int) this.NowProfile + 16; index < 256 + 80 * (int) this.NowProfile + 16 + 70; ++index)
          MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) (index % 256), EEPROM.EEPROMAddress.ProfileData[index - (256 + 80 * (int) this.NowProfile + 16)], (byte) (index / 256) }, MainPage.Define.MouseDevice, 9U);
      }
      // Every save ends with this short 196 report after the profile bytes.
      MainPage.Functions.SetFeature(new byte[3] { (byte) 0, (byte) 196, (byte) 0 }, MainPage.Define.MouseDevice, 9U);
      // Rebuilds the list so a newly written file appears, and reselects the name quietly.
      this.ListProfile();
      this.ApplyB.IsEnabled = false;
      this.OKB.IsEnabled = false;
      Mouse.OverrideCursor = Cursors.Arrow;
    }

    /// <summary>
    /// Saves the current profile to file and device and keeps the window open.
    /// </summary>
    private void ApplyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      this.WriteProfileData(sender, false);
    }

    /// <summary>
    /// Handler shared by BattleB and NormalB. It changes bytes 11 and 13 and sends each change at
    /// once with a 196 report carrying the offset and value. It then sends one more fixed report
    /// and marks unsaved changes. Because ShowDeviceSetting sets these radios, a refresh can run
    /// this too; LIMG_Tick disables Apply and OK afterwards.
    /// </summary>
    private void BattleB_Checked(object sender, RoutedEventArgs e)
    {
      if (((RadioButton) sender).Name == "BattleB")
      {
        // Battle asks for confirmation only when the pair is not already 48/48. Declining checks
        // NormalB, which runs this handler again for Normal.
        if ((int) EEPROM.EEPROMAddress.ProfileData[11] != 48 || (int) EEPROM.EEPROMAddress.ProfileData[13] != 48)
        {
          if (MainPage.Functions.ShowPopWindow("Warning!", "When switched to battle mode, the illumination effects will change according to the clicking frequency", (Window) this))
          {
            EEPROM.EEPROMAddress.ProfileData[11] = (byte) 48;
            EEPROM.EEPROMAddress.ProfileData[13] = (byte) 48;
            MainPage.Functions.SetFeature(new byte[6] { (byte) 0, (byte) 196, (byte) 15, (byte) 0, (byte) 11, EEPROM.EEPROMAddress.ProfileData[11] }, MainPage.Define.MouseDevice, 9U);
            MainPage.Functions.SetFeature(new byte[6] { (byte) 0, (byte) 196, (byte) 15, (byte) 0, (byte) 13, EEPROM.EEPROMAddress.ProfileData[13] }, MainPage.Define.MouseDevice, 9U);
          }
          else
            this.NormalB.IsChecked = new bool?(true);
        }
      }
      else if (((RadioButton) sender).Name == "NormalB")
      {
        // Normal moves 48 back to 16 in byte 13 and to 32 in byte 11. For example, 48/48 becomes
        // 32/16. Other values in either byte are left untouched.
        if ((int) EEPROM.EEPROMAddress.ProfileData[13] == 16 || (int) EEPROM.EEPROMAddress.ProfileData[13] == 48)
        {
          EEPROM.EEPROMAddress.ProfileData[13] = (byte) 16;
          MainPage.Functions.SetFeature(new byte[6] { (byte) 0, (byte) 196, (byte) 15, (byte) 0, (byte) 13, EEPROM.EEPROMAddress.ProfileData[13] }, MainPage.Define.MouseDevice, 9U);
        }
        if ((int) EEPROM.EEPROMAddress.ProfileData[11] == 32 || (int) EEPROM.EEPROMAddress.ProfileData[11] == 48)
        {
          EEPROM.EEPROMAddress.ProfileData[11] = (byte) 32;
          MainPage.Functions.SetFeature(new byte[6] { (byte) 0, (byte) 196, (byte) 15, (byte) 0, (byte) 11, EEPROM.EEPROMAddress.ProfileData[11] }, MainPage.Define.MouseDevice, 9U);
        }
      }
      MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 196, (byte) 3, (byte) 3, (byte) 3 }, MainPage.Define.MouseDevice, 9U);
      this.ApplyB.IsEnabled = true;
      this.OKB.IsEnabled = true;
    }

    /// <summary>
    /// Opens the lighting dialog on the shared ProfileData. It follows the same pattern as the
    /// button dialog: a true result marks unsaved changes, and the profile selection follows any
    /// change made to Define.NowProfile.
    /// </summary>
    private void LightOptionB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      if (MainPage.Functions.ShowWindow((Window) new LightOption(EEPROM.EEPROMAddress.ProfileData), (Window) this))
      {
        this.ApplyB.IsEnabled = true;
        this.OKB.IsEnabled = true;
      }
      if ((int) this.NowProfile != (int) MainPage.Define.NowProfile)
      {
        switch (MainPage.Define.NowProfile)
        {
          case 0:
            this.Profile1B.IsChecked = new bool?(true);
            break;
          case 1:
            this.Profile2B.IsChecked = new bool?(true);
            break;
          case 2:
            this.Profile3B.IsChecked = new bool?(true);
            break;
          case 3:
            this.Profile4B.IsChecked = new bool?(true);
            break;
          case 4:
            this.Profile5B.IsChecked = new bool?(true);
            break;
        }
        this.NowProfile = MainPage.Define.NowProfile;
      }
      this.ShowDeviceSetting();
    }

    /// <summary>
    /// Publishes NowProfile first so the performance dialog works on the current profile. Unlike
    /// the other dialogs, no label refresh follows.
    /// </summary>
    private void PerformaceB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      MainPage.Define.NowProfile = this.NowProfile;
      if (MainPage.Functions.ShowWindow((Window) new Performace(EEPROM.EEPROMAddress.ProfileData), (Window) this))
      {
        this.ApplyB.IsEnabled = true;
        this.OKB.IsEnabled = true;
      }
      if ((int) this.NowProfile == (int) MainPage.Define.NowProfile)
        return;
      switch (MainPage.Define.NowProfile)
      {
        case 0:
          this.Profile1B.IsChecked = new bool?(true);
          break;
        case 1:
          this.Profile2B.IsChecked = new bool?(true);
          break;
        case 2:
          this.Profile3B.IsChecked = new bool?(true);
          break;
        case 3:
          this.Profile4B.IsChecked = new bool?(true);
          break;
        case 4:
          this.Profile5B.IsChecked = new bool?(true);
          break;
      }
      this.NowProfile = MainPage.Define.NowProfile;
    }

    /// <summary>
    /// Sets this checkbox's enable bit and writes the mask to device address 139. For example, with
    /// "00000101", checking Profile2BT gives "00000111" and sends 7. A 196 report follows, then
    /// switchProfile re-checks the current profile's radio.
    /// </summary>
    private void Profile1BT_Checked(object sender, RoutedEventArgs e)
    {
      Mouse.OverrideCursor = Cursors.Wait;
      Control control = (Control) sender;
      if (control.Name == "Profile1BT")
        this.ProfileOFF = this.ProfileOFF.Substring(0, 7) + "1";
      else if (control.Name == "Profile2BT")
        this.ProfileOFF = this.ProfileOFF.Substring(0, 6) + "1" + this.ProfileOFF.Substring(7, 1);
      else if (control.Name == "Profile3BT")
        this.ProfileOFF = this.ProfileOFF.Substring(0, 5) + "1" + this.ProfileOFF.Substring(6, 2);
      else if (control.Name == "Profile4BT")
        this.ProfileOFF = this.ProfileOFF.Substring(0, 4) + "1" + this.ProfileOFF.Substring(5, 3);
      else if (control.Name == "Profile5BT")
        this.ProfileOFF = this.ProfileOFF.Substring(0, 3) + "1" + this.ProfileOFF.Substring(4, 4);
      MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) 139, Convert.ToByte(this.ProfileOFF, 2), (byte) 0 }, MainPage.Define.MouseDevice, 9U);
      MainPage.Functions.SetFeature(new byte[4] { (byte) 0, (byte) 196, (byte) 0, (byte) 0 }, MainPage.Define.MouseDevice, 9U);
      this.switchProfile();
      Mouse.OverrideCursor = Cursors.Arrow;
    }

    /// <summary>
    /// Clears an enable bit unless it is the last one set. If the current profile was disabled, it
    /// moves the selection to the lowest-numbered profile still enabled, then writes the new mask
    /// to the device.
    /// </summary>
    private void Profile1BT_Unchecked(object sender, RoutedEventArgs e)
    {
      Mouse.OverrideCursor = Cursors.Wait;
      CheckBox checkBox = (CheckBox) sender;
      // The check runs before the bit is cleared: more than three zeros among the five bits means
      // only this profile is enabled. For example, "00000100" leaves "0000" after removing the
      // ones, so the length 4 triggers a re-check.
      if (this.ProfileOFF.Substring(3, 5).Replace("1", "").Length > 3)
      {
        // Re-checking raises Profile1BT_Checked, which sets the bit again, rewrites the mask and
        // restores the arrow cursor that this branch leaves as the wait cursor.
        checkBox.IsChecked = new bool?(true);
      }
      else
      {
        if (checkBox.Name == "Profile1BT")
          this.ProfileOFF = this.ProfileOFF.Substring(0, 7) + "0";
        else if (checkBox.Name == "Profile2BT")
          this.ProfileOFF = this.ProfileOFF.Substring(0, 6) + "0" + this.ProfileOFF.Substring(7, 1);
        else if (checkBox.Name == "Profile3BT")
          this.ProfileOFF = this.ProfileOFF.Substring(0, 5) + "0" + this.ProfileOFF.Substring(6, 2);
        else if (checkBox.Name == "Profile4BT")
          this.ProfileOFF = this.ProfileOFF.Substring(0, 4) + "0" + this.ProfileOFF.Substring(5, 3);
        else if (checkBox.Name == "Profile5BT")
          this.ProfileOFF = this.ProfileOFF.Substring(0, 3) + "0" + this.ProfileOFF.Substring(4, 4);
        // Checking another radio runs Profile1B_Checked, which loads that profile. The search
        // order is always from profile 1 upward.
        if (!this.Profile1BT.IsChecked.Value && (int) this.NowProfile == 0)
        {
          if (this.Profile2BT.IsChecked.Value)
            this.Profile2B.IsChecked = new bool?(true);
          else if (this.Profile3BT.IsChecked.Value)
            this.Profile3B.IsChecked = new bool?(true);
          else if (this.Profile4BT.IsChecked.Value)
            this.Profile4B.IsChecked = new bool?(true);
          else if (this.Profile5BT.IsChecked.Value)
            this.Profile5B.IsChecked = new bool?(true);
        }
        else if (!this.Profile2BT.IsChecked.Value && (int) this.NowProfile == 1)
        {
          if (this.Profile1BT.IsChecked.Value)
            this.Profile1B.IsChecked = new bool?(true);
          else if (this.Profile3BT.IsChecked.Value)
            this.Profile3B.IsChecked = new bool?(true);
          else if (this.Profile4BT.IsChecked.Value)
            this.Profile4B.IsChecked = new bool?(true);
          else if (this.Profile5BT.IsChecked.Value)
            this.Profile5B.IsChecked = new bool?(true);
        }
        else if (!this.Profile3BT.IsChecked.Value && (int) this.NowProfile == 2)
        {
          if (this.Profile1BT.IsChecked.Value)
            this.Profile1B.IsChecked = new bool?(true);
          else if (this.Profile2BT.IsChecked.Value)
            this.Profile2B.IsChecked = new bool?(true);
          else if (this.Profile4BT.IsChecked.Value)
            this.Profile4B.IsChecked = new bool?(true);
          else if (this.Profile5BT.IsChecked.Value)
            this.Profile5B.IsChecked = new bool?(true);
        }
        else if (!this.Profile4BT.IsChecked.Value && (int) this.NowProfile == 3)
        {
          if (this.Profile1BT.IsChecked.Value)
            this.Profile1B.IsChecked = new bool?(true);
          else if (this.Profile2BT.IsChecked.Value)
            this.Profile2B.IsChecked = new bool?(true);
          else if (this.Profile3BT.IsChecked.Value)
            this.Profile3B.IsChecked = new bool?(true);
          else if (this.Profile5BT.IsChecked.Value)
            this.Profile5B.IsChecked = new bool?(true);
        }
        else if (!this.Profile5BT.IsChecked.Value && (int) this.NowProfile == 4)
        {
          if (this.Profile1BT.IsChecked.Value)
            this.Profile1B.IsChecked = new bool?(true);
          else if (this.Profile2BT.IsChecked.Value)
            this.Profile2B.IsChecked = new bool?(true);
          else if (this.Profile3BT.IsChecked.Value)
            this.Profile3B.IsChecked = new bool?(true);
          else if (this.Profile4BT.IsChecked.Value)
            this.Profile4B.IsChecked = new bool?(true);
        }
        // The mask goes to address 139 as a byte parsed from the binary text, followed by the same
        // 196 report as in Profile1BT_Checked.
        MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) 139, Convert.ToByte(this.ProfileOFF, 2), (byte) 0 }, MainPage.Define.MouseDevice, 9U);
        MainPage.Functions.SetFeature(new byte[4] { (byte) 0, (byte) 196, (byte) 0, (byte) 0 }, MainPage.Define.MouseDevice, 9U);
        Mouse.OverrideCursor = Cursors.Arrow;
      }
    }

    /// <summary>
    /// Opens the local help page under the startup path. Failures such as a missing file surface as
    /// SystemException and are ignored.
    /// </summary>
    private void HelpB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      try
      {
        Process.Start(System.Windows.Forms.Application.StartupPath + "\\VENTUS X\\Help\\QIG_en.html");
      }
      catch (SystemException ex)
      {
      }
    }

    /// <summary>
    /// Opens a fixed web address with the default shell handler.
    /// </summary>
    private void WebB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      Process.Start("http://my.vendor.example/");
    }

    /// <summary>
    /// After confirmation, resets only the current profile. It copies 78 bytes from the built-in
    /// restore table into ProfileData and the profile's cache, refreshes the controls, and saves
    /// through WriteProfileData as Apply would. Other profiles are left alone.
    /// </summary>
    private void RestoreB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      if (!MainPage.Functions.ShowPopWindow("Warning!", "Press ''OK'' and the device will be reset to the original default, all settings will be lost", (Window) this))
        return;
      this.Cursor = Cursors.Wait;
      byte nowProfile = this.NowProfile;
      switch (nowProfile)
      {
        case 0:
          for (int index = 0; 78 > index; ++index)
          {
            EEPROM.EEPROMAddress.ProfileData[index] = PritaTix.Properties.Resources.VENTUSRestore[index];
            EEPROM.EEPROMAddress.Profile1Data[index] = EEPROM.EEPROMAddress.ProfileData[index];
          }
          break;
        case 1:
          for (int index = 0; 78 > index; ++index)
          {
            EEPROM.EEPROMAddress.ProfileData[index] = PritaTix.Properties.Resources.VENTUSRestore[index];
            EEPROM.EEPROMAddress.Profile2Data[index] = EEPROM.EEPROMAddress.ProfileData[index];
          }
          break;
        case 2:
          for (int index = 0; 78 > index; ++index)
          {
            EEPROM.EEPROMAddress.ProfileData[index] = PritaTix.Properties.Resources.VENTUSRestore[index];
            EEPROM.EEPROMAddress.Profile3Data[index] = EEPROM.EEPROMAddress.ProfileData[index];
          }
          break;
        case 3:
          for (int index = 0; 78 > index; ++index)
          {
            EEPROM.EEPROMAddress.ProfileData[index] = PritaTix.Properties.Resources.VENTUSRestore[index];
            EEPROM.EEPROMAddress.Profile4Data[index] = EEPROM.EEPROMAddress.ProfileData[index];
          }
          break;
        case 4:
          for (int index = 0; 78 > index; ++index)
          {
            EEPROM.EEPROMAddress.ProfileData[index] = PritaTix.Properties.Resources.VENTUSRestore[index];
            EEPROM.EEPROMAddress.Profile5Data[index] = EEPROM.EEPROMAddress.ProfileData[index];
          }
          break;
      }
      this.ShowDeviceSetting();
      this.WriteProfileData((object) this.ApplyB, false);
      MainPage.Functions.SetFeature(new byte[3] { (byte) 0, (byte) 196, (byte) 0 }, MainPage.Define.MouseDevice, 9U);
      this.Cursor = (Cursor) null;
    }

    /// <summary>
    /// Stores element 2 of SelectLinkFile's result as the link name of the current profile, after
    /// making sure the registry path exists.
    /// </summary>
    private void LinkToPB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      RegistryKey currentUser = Registry.CurrentUser;
      RegistryKey subKey1 = currentUser.OpenSubKey("Software", true).CreateSubKey("PelbeRex");
      RegistryKey registryKey1 = Registry.CurrentUser;
      RegistryKey registryKey2 = registryKey1.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true).CreateSubKey("GAMING MOUSE");
      RegistryKey registryKey3 = Registry.CurrentUser;
      RegistryKey registryKey4 = registryKey3.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true).OpenSubKey("GAMING MOUSE", true).CreateSubKey("VENTUS");
      RegistryKey registryKey5 = Registry.CurrentUser;
      RegistryKey registryKey6 = registryKey5.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true).OpenSubKey("GAMING MOUSE", true).OpenSubKey("VENTUS", true);
      string[] strArray = MainPage.WinFormControls.SelectLinkFile(true);
      switch (this.NowProfile)
      {
        case 0:
          registryKey6.SetValue("Profile0LinkName", (object) strArray[2]);
          break;
        case 1:
          registryKey6.SetValue("Profile1LinkName", (object) strArray[2]);
          break;
        case 2:
          registryKey6.SetValue("Profile2LinkName", (object) strArray[2]);
          break;
        case 3:
          registryKey6.SetValue("Profile3LinkName", (object) strArray[2]);
          break;
        case 4:
          registryKey6.SetValue("Profile4LinkName", (object) strArray[2]);
          break;
      }
      // Setting the box to the opposite state first guarantees that the final assignment raises
      // Checked or Unchecked. The link flag is therefore rewritten even when the box already
      // showed that state.
      if (strArray[2] == "")
      {
        this.LinkB.IsChecked = new bool?(true);
        this.LinkB.IsChecked = new bool?(false);
      }
      else
      {
        this.LinkB.IsChecked = new bool?(false);
        this.LinkB.IsChecked = new bool?(true);
      }
    }

    /// <summary>
    /// Copies the selected profile file to a path chosen in a save dialog. With no selection it
    /// returns. When the dialog is cancelled, FileName stays empty, so the first copy fails
    /// silently and the second is skipped.
    /// </summary>
    private void ExportB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      SaveFileDialog saveFileDialog = new SaveFileDialog();
      saveFileDialog.FileName = "";
      saveFileDialog.InitialDirectory = this.ProfileFolder;
      saveFileDialog.Filter = "Profile File(*.Pf)|*.pf";
      saveFileDialog.ShowDialog();
      ComboBoxItem comboBoxItem = new ComboBoxItem();
      if (this.ProfileList.Items.Count > 0 && this.ProfileList.SelectedIndex > -1)
      {
        comboBoxItem = (ComboBoxItem) this.ProfileList.Items[this.ProfileList.SelectedIndex];
        try
        {
          System.IO.File.Copy(this.ProfileFolder + comboBoxItem.ToolTip.ToString() + ".pf", saveFileDialog.FileName, true);
        }
        catch (Exception ex)
        {
        }
      }
      else
        return;
      if (saveFileDialog.FileName != string.Empty)
      {
        try
        {
          System.IO.File.Copy(this.ProfileFolder + comboBoxItem.ToolTip.ToString() + ".pf", saveFileDialog.FileName, true);
        }
        catch (SystemException ex)
        {
        }
      }
      comboBoxItem = (ComboBoxItem) null;
    }

    /// <summary>
    /// Copies a chosen .pf file into ProfileFolder under its own name, overwriting any file of that
    /// name. It then selects and applies it, writes the name box's text to the device as the
    /// profile name, and updates the file's header.
    /// </summary>
    private void ImportB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      OpenFileDialog openFileDialog = new OpenFileDialog();
      openFileDialog.FileName = "";
      openFileDialog.InitialDirectory = this.ProfileFolder;
      openFileDialog.Filter = "Profile File(*.Pf)|*.pf";
      openFileDialog.ShowDialog();
      if (openFileDialog.FileName != string.Empty)
      {
        try
        {
          System.IO.File.Copy(openFileDialog.FileName, this.ProfileFolder + openFileDialog.SafeFileName, true);
        }
        catch (SystemException ex)
        {
          // A failed copy is tolerated only when source and target are the same file, compared by
          // full path without regard to case. This covers importing a file already in the folder;
          // any other failure ends the import.
          if (!string.Equals(Path.GetFullPath(openFileDialog.FileName), Path.GetFullPath(this.ProfileFolder + openFileDialog.SafeFileName), StringComparison.OrdinalIgnoreCase))
            return;
        }
      }
      else
        return;
      // This overload keeps windowactive as it is, so the selection loads the imported file and
      // writes it to the device before the name is saved.
      this.ListProfile(openFileDialog.SafeFileName.Replace(".pf", ""));
      this.Cursor = Cursors.Wait;
      byte[] bytes = Encoding.Unicode.GetBytes(this.ProTextBox.Text);
      EEPROM.EEPROMAddress.ProfileName = new byte[64];
      switch (this.NowProfile)
      {
        case 0:
          EEPROM.EEPROMAddress.P1L = (byte) ((uint) this.ProTextBox.Text.Length * 2U);
          EEPROM.EEPROMAddress.Profile1Name = new byte[64];
          for (int index = 0; bytes.Length > index; ++index)
          {
            EEPROM.EEPROMAddress.ProfileName[index] = bytes[index];
            EEPROM.EEPROMAddress.Profile1Name[index] = bytes[index];
          }
          // The length goes to address 15104 + 64n, split into a low byte at index 2 and a high
          // byte at index 4 (59, or 60 for profile 5). Name bytes go to the next 46 addresses. For
          // example, profile 3 writes its length at 15232 and its name at 15233–15278.
          MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) 0, EEPROM.EEPROMAddress.P1L, (byte) 59 }, MainPage.Define.MouseDevice, 9U);
          for (int index = 15105; 15151 > index; ++index)
            MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) (index % 256), EEPROM.EEPROMAddress.Profile1Name[index - (15105 + 46 * (int) this.NowProfile)], (byte) (index / 256) }, MainPage.Define.MouseDevice, 9U);
          break;
        case 1:
          EEPROM.EEPROMAddress.P2L = (byte) ((uint) this.ProTextBox.Text.Length * 2U);
          EEPROM.EEPROMAddress.Profile2Name = new byte[64];
          for (int index = 0; bytes.Length > index; ++index)
          {
            EEPROM.EEPROMAddress.ProfileName[index] = bytes[index];
            EEPROM.EEPROMAddress.Profile2Name[index] = bytes[index];
          }
          MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) 64, EEPROM.EEPROMAddress.P2L, (byte) 59 }, MainPage.Define.MouseDevice, 9U);
          for (int index = 15169; 15215 > index; ++index)
            MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) (index % 256), EEPROM.EEPROMAddress.Profile2Name[index - 15169], (byte) (index / 256) }, MainPage.Define.MouseDevice, 9U);
          break;
        case 2:
          EEPROM.EEPROMAddress.P3L = (byte) ((uint) this.ProTextBox.Text.Length * 2U);
          EEPROM.EEPROMAddress.Profile3Name = new byte[64];
          for (int index = 0; bytes.Length > index; ++index)
          {
            EEPROM.EEPROMAddress.ProfileName[index] = bytes[index];
            EEPROM.EEPROMAddress.Profile3Name[index] = bytes[index];
          }
          MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) 128, EEPROM.EEPROMAddress.P3L, (byte) 59 }, MainPage.Define.MouseDevice, 9U);
          for (int index = 15233; 15279 > index; ++index)
            MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) (index % 256), EEPROM.EEPROMAddress.Profile3Name[index - 15233], (byte) (index / 256) }, MainPage.Define.MouseDevice, 9U);
          break;
        case 3:
          EEPROM.EEPROMAddress.P4L = (byte) ((uint) this.ProTextBox.Text.Length * 2U);
          EEPROM.EEPROMAddress.Profile4Name = new byte[64];
          for (int index = 0; bytes.Length > index; ++index)
          {
            EEPROM.EEPROMAddress.ProfileName[index] = bytes[index];
            EEPROM.EEPROMAddress.Profile4Name[index] = bytes[index];
          }
          MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) 192, EEPROM.EEPROMAddress.P4L, (byte) 59 }, MainPage.Define.MouseDevice, 9U);
          for (int index = 15297; 15343 > index; ++index)
            MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) (index % 256), EEPROM.EEPROMAddress.Profile4Name[index - 15297], (byte) (index / 256) }, MainPage.Define.MouseDevice, 9U);
          break;
        case 4:
          EEPROM.EEPROMAddress.P5L = (byte) ((uint) this.ProTextBox.Text.Length * 2U);
          EEPROM.EEPROMAddress.Profile5Name = new byte[64];
          for (int index = 0; bytes.Length > index; ++index)
          {
            EEPROM.EEPROMAddress.ProfileName[index] = bytes[index];
            EEPROM.EEPROMAddress.Profile5Name[index] = bytes[index];
          }
          MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) 0, EEPROM.EEPROMAddress.P5L, (byte) 60 }, MainPage.Define.MouseDevice, 9U);
          for (int index = 15361; 15407 > index; ++index)
            MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) (index % 256), EEPROM.EEPROMAddress.Profile5Name[index - 15361], (byte) (index / 256) }, MainPage.Define.MouseDevice, 9U);
          break;
      }
      // PL mirrors the current profile's length and is what WriteProfileData puts into the file
      // image.
      EEPROM.EEPROMAddress.PL = (byte) ((uint) this.ProTextBox.Text.Length * 2U);
      // Rewrites the header's two length bytes and two name copies in the selected file, then
      // renames the file to the name box's text. With no selection, WriteProfileData creates a
      // file from the box's name instead.
      if (this.ProfileList.SelectedIndex > -1)
      {
        byte[] bytes1 = File.ReadAllBytes(this.ProfileFolder + ((ComboBoxItem) this.ProfileList.Items[this.ProfileList.SelectedIndex]).ToolTip.ToString() + ".pf");
        bytes1[87] = EEPROM.EEPROMAddress.PL;
        bytes1[134] = EEPROM.EEPROMAddress.PL;
        for (int index = 0; 46 > index; ++index)
        {
          bytes1[index + 135] = EEPROM.EEPROMAddress.ProfileName[index];
          bytes1[index + 88] = EEPROM.EEPROMAddress.ProfileName[index];
        }
        File.WriteAllBytes(this.ProfileFolder + ((ComboBoxItem) this.ProfileList.Items[this.ProfileList.SelectedIndex]).ToolTip.ToString() + ".pf", bytes1);
        System.IO.File.Move(this.ProfileFolder + ((ComboBoxItem) this.ProfileList.Items[this.ProfileList.SelectedIndex]).ToolTip.ToString() + ".pf", this.ProfileFolder + this.ProTextBox.Text + ".pf");
      }
      else
        this.WriteProfileData((object) this.ApplyB, false);
    }

    /// <summary>
    /// Probes FileName_1, FileName_2, and so on, and copies FileName + Extension to the first free
    /// one. For example, with Default_1.pf present, Default.pf is copied to Default_2.pf.
    /// </summary>
    private void CopyFile(string FileName, int FileCount, string Extension)
    {
      if (System.IO.File.Exists(FileName + "_" + (object) FileCount + Extension))
      {
        ++FileCount;
        this.CopyFile(FileName, FileCount, ".pf");
      }
      else
        System.IO.File.Copy(FileName + Extension, FileName + "_" + (object) FileCount + Extension);
    }

    /// <summary>
    /// Duplicates the selected profile file, numbering the copy after a shared base name, then
    /// refreshes the list.
    /// </summary>
    private void CopyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      if (this.ProfileList.Items.Count <= 0 || this.ProfileList.SelectedIndex <= -1)
        return;
      ComboBoxItem comboBoxItem = (ComboBoxItem) this.ProfileList.Items[this.ProfileList.SelectedIndex];
      try
      {
        // The base is the name up to its first underscore, if that file exists. For example, with
        // Default_1 selected and Default.pf present, the loop finds the first free Default_N and
        // copies Default_1.pf there. A name without an underscore makes Remove(-1) throw, and the
        // catch below handles it.
        string Base = this.ProfileFolder + comboBoxItem.ToolTip.ToString().Remove(comboBoxItem.ToolTip.ToString().IndexOf("_"));
        if (!System.IO.File.Exists(Base + ".pf")) Base = this.ProfileFolder + comboBoxItem.ToolTip;
        int N = 1;
        while (System.IO.File.Exists(Base + "_" + N + ".pf")) N++;
        System.IO.File.Copy(this.ProfileFolder + comboBoxItem.ToolTip + ".pf", Base + "_" + N + ".pf");
      }
      catch (SystemException ex)
      {
        // Fallback when the selected name has no underscore: Default becomes Default_1.pf, or the
        // next free number.
        this.CopyFile(this.ProfileFolder + comboBoxItem.ToolTip.ToString(), 1, ".pf");
      }
      this.ListProfile();
      comboBoxItem = (ComboBoxItem) null;
    }

    /// <summary>
    /// Deletes the selected file, but only while at least two profiles are listed.
    /// </summary>
    private void DeleteB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      if (this.ProfileList.Items.Count > 1 && this.ProfileList.SelectedIndex > -1)
      {
        ComboBoxItem comboBoxItem = (ComboBoxItem) this.ProfileList.Items[this.ProfileList.SelectedIndex];
        System.IO.File.Delete(this.ProfileFolder + comboBoxItem.ToolTip.ToString() + ".pf");
        this.ListProfile();
        comboBoxItem = (ComboBoxItem) null;
        // Selecting the first entry raises SelectionChanged, which loads that file onto the device
        // while windowactive is true.
        this.ProfileList.SelectedIndex = 0;
      }
    }

    /// <summary>
    /// Creates FileFloder\FileName + FileCount + FileExtension from the template bytes, with the
    /// name written into both header copies. When the file already exists, it retries with the next
    /// two-digit suffix up to 99.
    /// </summary>
    private void NewFile(string FileExtension, byte[] File, string FileFloder, string FileName, string FileCount)
    {
      try
      {
        // FileMode.CreateNew throws IOException if the file exists, which drives the retry in the
        // catch.
        FileStream fileStream = new FileStream(FileFloder + "\\" + FileName + FileCount + FileExtension, FileMode.CreateNew);
        if (FileCount == "01")
          this.filecount = 1;
        using (BinaryWriter binaryWriter = new BinaryWriter((Stream) fileStream))
        {
          // Builds a 47-byte block whose first byte is twice the encoded byte count, followed by
          // the UTF-16 name. Its first 46 bytes are written over template offsets 87 and 134, so
          // the block's last byte is never used.
          byte[] bytes = Encoding.Unicode.GetBytes(FileName + FileCount);
          byte[] numArray = new byte[47];
          numArray[0] = (byte) (bytes.Length * 2);
          for (int index = 1; bytes.Length + 1 > index; ++index)
            numArray[index] = bytes[index - 1];
          for (int index = 0; 46 > index; ++index)
          {
            File[index + 134] = numArray[index];
            File[index + 87] = numArray[index];
          }
          // The template array itself is modified above before being written out one byte at a
          // time.
          for (int index = 0; File.Length > index; ++index)
            binaryWriter.BaseStream.WriteByte(File[index]);
          binaryWriter.Close();
        }
        fileStream.Dispose();
      }
      catch (IOException ex)
      {
        // An empty suffix retries with the current counter. For example, when Default.pf exists
        // and filecount is 1, the next attempt is Default01.pf. A numbered suffix increments the
        // counter: with Profile#01 and Profile#02 taken, "01" leads to "02" and then "03".
        if (FileCount == "")
        {
          this.NewFile(FileExtension, File, FileFloder, FileName, string.Format("{0:00}", (object) this.filecount));
        }
        else
        {
          this.filecount = 1 + this.filecount;
          // Gives up silently once the counter reaches 100, so suffixes stop at 99.
          if (this.filecount >= 100)
            return;
          this.NewFile(FileExtension, File, FileFloder, FileName, string.Format("{0:00}", (object) this.filecount));
        }
      }
    }

    /// <summary>
    /// Creates a new file named Profile#NN, using the lowest free suffix counted from 01, from the
    /// default template, then refreshes the list.
    /// </summary>
    private void FileB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      this.Cursor = Cursors.Wait;
      this.NewFile(".pf", PritaTix.Properties.Resources.VENTUSDefauleProfile, this.ProfileFolder, "Profile#", "01");
      this.ListProfile();
      this.Cursor = (Cursor) null;
    }

    /// <summary>
    /// On Enter, writes the name box's text as the current profile's name to the caches, to device
    /// memory, and to the selected file's header. It then renames that file to match and reselects
    /// it quietly.
    /// </summary>
    private void SaveProfileName(object sender, string e)
    {
      if (!(e == "Return"))
        return;
      this.Cursor = Cursors.Wait;
      // The name is encoded as UTF-16 and its length stored as characters × 2; for example,
      // "Sniper" gives 12 bytes and a length byte of 12. TextChanged's 14-character limit keeps
      // this within the 46 stored bytes.
      byte[] bytes = Encoding.Unicode.GetBytes(this.ProTextBox.Text);
      EEPROM.EEPROMAddress.ProfileName = new byte[64];
      switch (this.NowProfile)
      {
        case 0:
          EEPROM.EEPROMAddress.P1L = (byte) ((uint) this.ProTextBox.Text.Length * 2U);
          EEPROM.EEPROMAddress.Profile1Name = new byte[64];
          for (int index = 0; bytes.Length > index; ++index)
          {
            EEPROM.EEPROMAddress.ProfileName[index] = bytes[index];
            EEPROM.EEPROMAddress.Profile1Name[index] = bytes[index];
          }
          // Profile 1's length goes to address 15104 (low 0, high 59) and its name bytes to
          // 15105–15150. Each later profile is 64 addresses higher, with profile 5 at 15360 (high
          // byte 60).
          MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) 0, EEPROM.EEPROMAddress.P1L, (byte) 59 }, MainPage.Define.MouseDevice, 9U);
          for (int index = 15105; 15151 > index; ++index)
            MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) (index % 256), EEPROM.EEPROMAddress.Profile1Name[index - (15105 + 46 * (int) this.NowProfile)], (byte) (index / 256) }, MainPage.Define.MouseDevice, 9U);
          break;
        case 1:
          EEPROM.EEPROMAddress.P2L = (byte) ((uint) this.ProTextBox.Text.Length * 2U);
          EEPROM.EEPROMAddress.Profile2Name = new byte[64];
          for (int index = 0; bytes.Length > index; ++index)
          {
            EEPROM.EEPROMAddress.ProfileName[index] = bytes[index];
            EEPROM.EEPROMAddress.Profile2Name[index] = bytes[index];
          }
          MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) 64, EEPROM.EEPROMAddress.P2L, (byte) 59 }, MainPage.Define.MouseDevice, 9U);
          for (int index = 15169; 15215 > index; ++index)
            MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) (index % 256), EEPROM.EEPROMAddress.Profile2Name[index - 15169], (byte) (index / 256) }, MainPage.Define.MouseDevice, 9U);
          break;
        case 2:
          EEPROM.EEPROMAddress.P3L = (byte) ((uint) this.ProTextBox.Text.Length * 2U);
          EEPROM.EEPROMAddress.Profile3Name = new byte[64];
          for (int index = 0; bytes.Length > index; ++index)
          {
            EEPROM.EEPROMAddress.ProfileName[index] = bytes[index];
            EEPROM.EEPROMAddress.Profile3Name[index] = bytes[index];
          }
          MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) 128, EEPROM.EEPROMAddress.P3L, (byte) 59 }, MainPage.Define.MouseDevice, 9U);
          for (int index = 15233; 15279 > index; ++index)
            MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) (index % 256), EEPROM.EEPROMAddress.Profile3Name[index - 15233], (byte) (index / 256) }, MainPage.Define.MouseDevice, 9U);
          break;
        case 3:
          EEPROM.EEPROMAddress.P4L = (byte) ((uint) this.ProTextBox.Text.Length * 2U);
          EEPROM.EEPROMAddress.Profile4Name = new byte[64];
          for (int index = 0; bytes.Length > index; ++index)
          {
            EEPROM.EEPROMAddress.ProfileName[index] = bytes[index];
            EEPROM.EEPROMAddress.Profile4Name[index] = bytes[index];
          }
          MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) 192, EEPROM.EEPROMAddress.P4L, (byte) 59 }, MainPage.Define.MouseDevice, 9U);
          for (int index = 15297; 15343 > index; ++index)
            MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) (index % 256), EEPROM.EEPROMAddress.Profile4Name[index - 15297], (byte) (index / 256) }, MainPage.Define.MouseDevice, 9U);
          break;
        case 4:
          EEPROM.EEPROMAddress.P5L = (byte) ((uint) this.ProTextBox.Text.Length * 2U);
          EEPROM.EEPROMAddress.Profile5Name = new byte[64];
          for (int index = 0; bytes.Length > index; ++index)
          {
            EEPROM.EEPROMAddress.ProfileName[index] = bytes[index];
            EEPROM.EEPROMAddress.Profile5Name[index] = bytes[index];
          }
          MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) 0, EEPROM.EEPROMAddress.P5L, (byte) 60 }, MainPage.Define.MouseDevice, 9U);
          for (int index = 15361; 15407 > index; ++index)
            MainPage.Functions.SetFeature(new byte[5] { (byte) 0, (byte) 222, (byte) (index % 256), EEPROM.EEPROMAddress.Profile5Name[index - 15361], (byte) (index / 256) }, MainPage.Define.MouseDevice, 9U);
          break;
      }
      EEPROM.EEPROMAddress.PL = (byte) ((uint) this.ProTextBox.Text.Length * 2U);
      // File.Move renames the selected file to the name box's text. With no selection,
      // WriteProfileData instead creates a file under that name.
      if (this.ProfileList.SelectedIndex > -1)
      {
        byte[] bytes1 = File.ReadAllBytes(this.ProfileFolder + ((ComboBoxItem) this.ProfileList.Items[this.ProfileList.SelectedIndex]).ToolTip.ToString() + ".pf");
        bytes1[87] = EEPROM.EEPROMAddress.PL;
        bytes1[134] = EEPROM.EEPROMAddress.PL;
        for (int index = 0; 46 > index; ++index)
        {
          bytes1[index + 135] = EEPROM.EEPROMAddress.ProfileName[index];
          bytes1[index + 88] = EEPROM.EEPROMAddress.ProfileName[index];
        }
        File.WriteAllBytes(this.ProfileFolder + ((ComboBoxItem) this.ProfileList.Items[this.ProfileList.SelectedIndex]).ToolTip.ToString() + ".pf", bytes1);
        System.IO.File.Move(this.ProfileFolder + ((ComboBoxItem) this.ProfileList.Items[this.ProfileList.SelectedIndex]).ToolTip.ToString() + ".pf", this.ProfileFolder + this.ProTextBox.Text + ".pf");
      }
      else
        this.WriteProfileData((object) this.ApplyB, false);
      // The list is rebuilt so the renamed file shows, and the match is selected with windowactive
      // cleared so the file is not reloaded.
      this.ListProfile();
      for (int index = 0; this.ProfileList.Items.Count > index; ++index)
      {
        if (((ComboBoxItem) this.ProfileList.Items[index]).Content.ToString() == this.ProTextBox.Text.ToString())
        {
          this.windowactive = false;
          this.ProfileList.SelectedIndex = index;
          this.windowactive = true;
          break;
        }
        if (this.ProfileList.Items.Count == index + 1)
          this.ProfileList.SelectedIndex = -1;
      }
      this.Cursor = (Cursor) null;
    }

    /// <summary>
    /// The Key enum's name for Enter is "Return", which is the only value SaveProfileName acts on.
    /// </summary>
    private void ProTextBox_KeyDown(object sender, KeyEventArgs e)
    {
      this.SaveProfileName(sender, e.Key.ToString());
    }

    /// <summary>
    /// Keeps the name usable as a file name. Each pass removes every occurrence of one forbidden
    /// character. Setting Text raises TextChanged again, so the remaining kinds are removed on
    /// later passes.
    /// </summary>
    private void ProTextBox_TextChanged(object sender, TextChangedEventArgs e)
    {
      TextBox textBox = (TextBox) sender;
      if (textBox.Text.Contains("\\"))
        textBox.Text = textBox.Text.Replace("\\", "");
      else if (textBox.Text.Contains("/"))
        textBox.Text = textBox.Text.Replace("/", "");
      else if (textBox.Text.Contains(":"))
        textBox.Text = textBox.Text.Replace(":", "");
      else if (textBox.Text.Contains("*"))
        textBox.Text = textBox.Text.Replace("*", "");
      else if (textBox.Text.Contains("?"))
        textBox.Text = textBox.Text.Replace("?", "");
      else if (textBox.Text.Contains<char>('"'))
      {
        char ch = '"';
        textBox.Text = textBox.Text.Replace(ch.ToString(), "");
      }
      else if (textBox.Text.Contains("<"))
        textBox.Text = textBox.Text.Replace("<", "");
      else if (textBox.Text.Contains(">"))
        textBox.Text = textBox.Text.Replace(">", "");
      else if (textBox.Text.Contains("|"))
        textBox.Text = textBox.Text.Replace("|", "");
      // Names of 15 or more characters are cut to 14, and the caret is moved to the end since
      // replacing Text resets it.
      if (textBox.Text.Length >= 15)
        textBox.Text = textBox.Text.Substring(0, 14);
      textBox.Select(textBox.Text.Length, 0);
    }

    /// <summary>
    /// Shows the selected name in the box. When windowactive is true, it also loads the file into
    /// the editing buffers and the current profile's caches, then writes it to the device and saves
    /// the name.
    /// </summary>
    private void ProfileList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      Mouse.OverrideCursor = Cursors.Wait;
      if (this.ProfileList.SelectedIndex > -1)
      {
        // The box gets the truncated display text, Content, while the file path below uses the
        // full name from ToolTip.
        this.ProfileList.ToolTip = ((ComboBoxItem) this.ProfileList.Items[this.ProfileList.SelectedIndex]).Content;
        this.ProTextBox.Text = this.ProfileList.ToolTip.ToString();
        this.ProTextBox.ToolTip = (object) this.ProfileList.ToolTip.ToString();
        if (this.windowactive)
        {
          // Settings come from file offsets 6–83 and the name from offsets 88–151, a 64-byte read
          // that runs past the 46-byte name copy.
          byte[] bytes = File.ReadAllBytes(this.ProfileFolder + ((ComboBoxItem) this.ProfileList.Items[this.ProfileList.SelectedIndex]).ToolTip.ToString() + ".pf");
          for (int index = 0; EEPROM.EEPROMAddress.ProfileData.Length > index; ++index)
            EEPROM.EEPROMAddress.ProfileData[index] = bytes[6 + index];
          for (int index = 0; EEPROM.EEPROMAddress.ProfileName.Length > index; ++index)
            EEPROM.EEPROMAddress.ProfileName[index] = bytes[88 + index];
          // A file shorter than the 2809-byte image is read as 240-byte macro blocks, otherwise as
          // 292-byte blocks. For example, with stride 240 macro 2 comes from offsets 421–660. In a
          // 240-stride read the rest of each 292-byte buffer keeps old data.
          int stride = this.ProfileAllData.Length > bytes.Length ? 240 : 292;
          for (int index = 181; 181 + stride > index; ++index)
            EEPROM.EEPROMAddress.ProfileMacro1[index - 181] = bytes[index];
          for (int index = 181 + stride; 181 + stride * 2 > index; ++index)
            EEPROM.EEPROMAddress.ProfileMacro2[index - 181 - stride] = bytes[index];
          for (int index = 181 + stride * 2; 181 + stride * 3 > index; ++index)
            EEPROM.EEPROMAddress.ProfileMacro3[index - 181 - stride * 2] = bytes[index];
          for (int index = 181 + stride * 3; 181 + stride * 4 > index; ++index)
            EEPROM.EEPROMAddress.ProfileMacro4[index - 181 - stride * 3] = bytes[index];
          for (int index = 181 + stride * 4; 181 + stride * 5 > index; ++index)
            EEPROM.EEPROMAddress.ProfileMacro5[index - 181 - stride * 4] = bytes[index];
          for (int index = 181 + stride * 5; 181 + stride * 6 > index; ++index)
            EEPROM.EEPROMAddress.ProfileMacro6[index - 181 - stride * 5] = bytes[index];
          for (int index = 181 + stride * 6; 181 + stride * 7 > index; ++index)
            EEPROM.EEPROMAddress.ProfileMacro7[index - 181 - stride * 6] = bytes[index];
          for (int index = 181 + stride * 7; 181 + stride * 8 > index; ++index)
            EEPROM.EEPROMAddress.ProfileMacro8[index - 181 - stride * 7] = bytes[index];
          // Macro 9 is read only from a full-size file and is zero-filled otherwise.
          for (int index = 2517; 2809 > index; ++index)
            EEPROM.EEPROMAddress.ProfileMacro9[index - 181 - 2336] = stride == 292 ? bytes[index] : (byte) 0;
          // The current profile's caches take the settings, the length byte at 87, the name, and
          // macros 1 through 8 from the buffers just filled.
          switch (this.NowProfile)
          {
            case 0:
              for (int index = 0; EEPROM.EEPROMAddress.Profile1Data.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile1Data[index] = bytes[6 + index];
              EEPROM.EEPROMAddress.P1L = bytes[87];
              for (int index = 0; EEPROM.EEPROMAddress.Profile1Name.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile1Name[index] = bytes[88 + index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro1.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile1Macro1[index] = EEPROM.EEPROMAddress.ProfileMacro1[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro2.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile1Macro2[index] = EEPROM.EEPROMAddress.ProfileMacro2[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro3.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile1Macro3[index] = EEPROM.EEPROMAddress.ProfileMacro3[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro4.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile1Macro4[index] = EEPROM.EEPROMAddress.ProfileMacro4[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro5.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile1Macro5[index] = EEPROM.EEPROMAddress.ProfileMacro5[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro6.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile1Macro6[index] = EEPROM.EEPROMAddress.ProfileMacro6[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro7.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile1Macro7[index] = EEPROM.EEPROMAddress.ProfileMacro7[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro8.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile1Macro8[index] = EEPROM.EEPROMAddress.ProfileMacro8[index];
              break;
            case 1:
              for (int index = 0; EEPROM.EEPROMAddress.Profile2Data.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile2Data[index] = bytes[6 + index];
              EEPROM.EEPROMAddress.P2L = bytes[87];
              for (int index = 0; EEPROM.EEPROMAddress.Profile2Name.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile2Name[index] = bytes[88 + index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro1.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile2Macro1[index] = EEPROM.EEPROMAddress.ProfileMacro1[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro2.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile2Macro2[index] = EEPROM.EEPROMAddress.ProfileMacro2[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro3.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile2Macro3[index] = EEPROM.EEPROMAddress.ProfileMacro3[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro4.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile2Macro4[index] = EEPROM.EEPROMAddress.ProfileMacro4[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro5.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile2Macro5[index] = EEPROM.EEPROMAddress.ProfileMacro5[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro6.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile2Macro6[index] = EEPROM.EEPROMAddress.ProfileMacro6[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro7.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile2Macro7[index] = EEPROM.EEPROMAddress.ProfileMacro7[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro8.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile2Macro8[index] = EEPROM.EEPROMAddress.ProfileMacro8[index];
              break;
            case 2:
              for (int index = 0; EEPROM.EEPROMAddress.Profile3Data.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile3Data[index] = bytes[6 + index];
              EEPROM.EEPROMAddress.P3L = bytes[87];
              for (int index = 0; EEPROM.EEPROMAddress.Profile3Name.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile3Name[index] = bytes[88 + index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro1.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile3Macro1[index] = EEPROM.EEPROMAddress.ProfileMacro1[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro2.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile3Macro2[index] = EEPROM.EEPROMAddress.ProfileMacro2[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro3.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile3Macro3[index] = EEPROM.EEPROMAddress.ProfileMacro3[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro4.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile3Macro4[index] = EEPROM.EEPROMAddress.ProfileMacro4[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro5.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile3Macro5[index] = EEPROM.EEPROMAddress.ProfileMacro5[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro6.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile3Macro6[index] = EEPROM.EEPROMAddress.ProfileMacro6[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro7.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile3Macro7[index] = EEPROM.EEPROMAddress.ProfileMacro7[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro8.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile3Macro8[index] = EEPROM.EEPROMAddress.ProfileMacro8[index];
              break;
            case 3:
              for (int index = 0; EEPROM.EEPROMAddress.Profile4Data.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile4Data[index] = bytes[6 + index];
              EEPROM.EEPROMAddress.P4L = bytes[87];
              for (int index = 0; EEPROM.EEPROMAddress.Profile4Name.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile4Name[index] = bytes[88 + index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro1.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile4Macro1[index] = EEPROM.EEPROMAddress.ProfileMacro1[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro2.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile4Macro2[index] = EEPROM.EEPROMAddress.ProfileMacro2[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro3.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile4Macro3[index] = EEPROM.EEPROMAddress.ProfileMacro3[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro4.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile4Macro4[index] = EEPROM.EEPROMAddress.ProfileMacro4[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro5.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile4Macro5[index] = EEPROM.EEPROMAddress.ProfileMacro5[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro6.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile4Macro6[index] = EEPROM.EEPROMAddress.ProfileMacro6[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro7.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile4Macro7[index] = EEPROM.EEPROMAddress.ProfileMacro7[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro8.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile4Macro8[index] = EEPROM.EEPROMAddress.ProfileMacro8[index];
              break;
            case 4:
              for (int index = 0; EEPROM.EEPROMAddress.Profile5Data.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile5Data[index] = bytes[6 + index];
              EEPROM.EEPROMAddress.P5L = bytes[87];
              for (int index = 0; EEPROM.EEPROMAddress.Profile5Name.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile5Name[index] = bytes[88 + index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro1.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile5Macro1[index] = EEPROM.EEPROMAddress.ProfileMacro1[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro2.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile5Macro2[index] = EEPROM.EEPROMAddress.ProfileMacro2[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro3.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile5Macro3[index] = EEPROM.EEPROMAddress.ProfileMacro3[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro4.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile5Macro4[index] = EEPROM.EEPROMAddress.ProfileMacro4[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro5.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile5Macro5[index] = EEPROM.EEPROMAddress.ProfileMacro5[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro6.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile5Macro6[index] = EEPROM.EEPROMAddress.ProfileMacro6[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro7.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile5Macro7[index] = EEPROM.EEPROMAddress.ProfileMacro7[index];
              for (int index = 0; EEPROM.EEPROMAddress.ProfileMacro8.Length > index; ++index)
                EEPROM.EEPROMAddress.Profile5Macro8[index] = EEPROM.EEPROMAddress.ProfileMacro8[index];
              break;
          }
          // The label refresh must come before WriteProfileData, which saves the loaded bytes to
          // the file and device. SaveProfileName then stores the name, and a final 196 report
          // follows.
          this.ShowDeviceSetting();
          this.WriteProfileData((object) this.ApplyB, true);
          this.SaveProfileName((object) this.ProTextBox, "Return");
          MainPage.Functions.SetFeature(new byte[3] { (byte) 0, (byte) 196, (byte) 0 }, MainPage.Define.MouseDevice, 9U);
        }
      }
      Mouse.OverrideCursor = Cursors.Arrow;
    }

    /// <summary>
    /// Hover colour for the macro label.
    /// </summary>
    private void MacroP_MouseEnter(object sender, MouseEventArgs e)
    {
      this.MacroP.Foreground = (Brush) Brushes.Red;
    }

    private void MacroP_MouseLeave(object sender, MouseEventArgs e)
    {
      this.MacroP.Foreground = (Brush) Brushes.White;
    }

    /// <summary>
    /// Opens the macro editor owned by this window.
    /// </summary>
    private void MacroP_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      this.MacroP.Foreground = (Brush) Brushes.Red;
      MainPage.Functions.ShowWindow((Window) new MacroPage(), (Window) this);
    }

    /// <summary>
    /// Records TRUE as the current profile's link flag, which ShowDeviceSetting reads back. Because
    /// ShowDeviceSetting sets this box itself, a refresh can rewrite the same value.
    /// </summary>
    private void LinkB_Checked(object sender, RoutedEventArgs e)
    {
      RegistryKey currentUser = Registry.CurrentUser;
      RegistryKey subKey1 = currentUser.OpenSubKey("Software", true).CreateSubKey("PelbeRex");
      RegistryKey registryKey1 = Registry.CurrentUser;
      RegistryKey registryKey2 = registryKey1.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true).CreateSubKey("GAMING MOUSE");
      RegistryKey registryKey3 = Registry.CurrentUser;
      RegistryKey registryKey4 = registryKey3.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true).OpenSubKey("GAMING MOUSE", true).CreateSubKey(VENTUS.ModelName);
      RegistryKey registryKey5 = Registry.CurrentUser;
      RegistryKey registryKey6 = registryKey5.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true).OpenSubKey("GAMING MOUSE", true).OpenSubKey(VENTUS.ModelName, true);
      switch (this.NowProfile)
      {
        case 0:
          registryKey6.SetValue("Profile0LinkON", (object) "TRUE");
          break;
        case 1:
          registryKey6.SetValue("Profile1LinkON", (object) "TRUE");
          break;
        case 2:
          registryKey6.SetValue("Profile2LinkON", (object) "TRUE");
          break;
        case 3:
          registryKey6.SetValue("Profile3LinkON", (object) "TRUE");
          break;
        case 4:
          registryKey6.SetValue("Profile4LinkON", (object) "TRUE");
          break;
      }
    }

    /// <summary>
    /// Records FALSE as the current profile's link flag. This also runs when ShowDeviceSetting
    /// falls back to unchecked, which may create a missing value.
    /// </summary>
    private void LinkB_Unchecked(object sender, RoutedEventArgs e)
    {
      RegistryKey currentUser = Registry.CurrentUser;
      RegistryKey subKey1 = currentUser.OpenSubKey("Software", true).CreateSubKey("PelbeRex");
      RegistryKey registryKey1 = Registry.CurrentUser;
      RegistryKey registryKey2 = registryKey1.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true).CreateSubKey("GAMING MOUSE");
      RegistryKey registryKey3 = Registry.CurrentUser;
      RegistryKey registryKey4 = registryKey3.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true).OpenSubKey("GAMING MOUSE", true).CreateSubKey(VENTUS.ModelName);
      RegistryKey registryKey5 = Registry.CurrentUser;
      RegistryKey registryKey6 = registryKey5.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true).OpenSubKey("GAMING MOUSE", true).OpenSubKey(VENTUS.ModelName, true);
      switch (this.NowProfile)
      {
        case 0:
          registryKey6.SetValue("Profile0LinkON", (object) "FALSE");
          break;
        case 1:
          registryKey6.SetValue("Profile1LinkON", (object) "FALSE");
          break;
        case 2:
          registryKey6.SetValue("Profile2LinkON", (object) "FALSE");
          break;
        case 3:
          registryKey6.SetValue("Profile3LinkON", (object) "FALSE");
          break;
        case 4:
          registryKey6.SetValue("Profile4LinkON", (object) "FALSE");
          break;
      }
    }

    /// <summary>
    /// Dims the window to MainPage.Define.Opacity only while an owned window is open;
    /// Window_Activated restores full opacity.
    /// </summary>
    private void Window_Deactivated(object sender, EventArgs e)
    {
      if (this.OwnedWindows.Count <= 0)
        return;
      this.Opacity = MainPage.Define.Opacity;
    }

    /// <summary>
    /// Aborts a load still running on ReadWriteThread once the window has closed.
    /// </summary>
    private void Window_Closed(object sender, EventArgs e)
    {
      if (this.ReadWriteThread == null || this.ReadWriteThread.ThreadState != System.Threading.ThreadState.Running)
        return;
      this.ReadWriteThread.Abort();
    }

    /// <summary>
    /// Switches the UI language and translates the strings already shown. LanNumber is taken before
    /// switching so text can be converted from the old language to the new one. List indexes 0–13
    /// map to fixed codes passed to LanguageSelect. Any other index, such as -1 from the Setting
    /// handler, keeps the language but still re-translates.
    /// </summary>
    private void Lan_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      int LanNumber = MainPage.Language.LanguageReturn();
      switch (this.Lan.SelectedIndex)
      {
        case 0:
          MainPage.Language.LanguageSelect(1033, false);
          break;
        case 1:
          MainPage.Language.LanguageSelect(1049, false);
          break;
        case 2:
          MainPage.Language.LanguageSelect(1031, false);
          break;
        case 3:
          MainPage.Language.LanguageSelect(1036, false);
          break;
        case 4:
          MainPage.Language.LanguageSelect(3082, false);
          break;
        case 5:
          MainPage.Language.LanguageSelect(1029, false);
          break;
        case 6:
          MainPage.Language.LanguageSelect(1045, false);
          break;
        case 7:
          MainPage.Language.LanguageSelect(1054, false);
          break;
        case 8:
          MainPage.Language.LanguageSelect(1055, false);
          break;
        case 9:
          MainPage.Language.LanguageSelect(2070, false);
          break;
        case 10:
          MainPage.Language.LanguageSelect(1028, false);
          break;
        case 11:
          MainPage.Language.LanguageSelect(2052, false);
          break;
        case 12:
          MainPage.Language.LanguageSelect(1041, false);
          break;
        case 13:
          MainPage.Language.LanguageSelect(1042, false);
          break;
      }
      // The shared texts on MainWindow are translated along with this window's own controls.
      MainWindow.OSD.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.OSD.Text, LanNumber);
      MainWindow.AppStart.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.AppStart.Text, LanNumber);
      MainWindow.Exit.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.Exit.Text, LanNumber);
      MainWindow.Web.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.Web.Text, LanNumber);
      MainPage.Language.SetTextEX(this.MainG.Children, LanNumber);
    }

    /// <summary>
    /// Only the FP button starts the helper executable from a subfolder of the startup path, and
    /// only when no earlier instance is still tracked in P.
    /// </summary>
    private void Button_Click(object sender, RoutedEventArgs e)
    {
      if (!(((Button) sender).Name == "FP") || this.P != null)
        return;
      this.P = new Process();
      ProcessStartInfo processStartInfo = new ProcessStartInfo();
      processStartInfo.FileName = System.Windows.Forms.Application.StartupPath + "\\PLUS+\\PelbeRex PLUS+.exe";
      processStartInfo.WorkingDirectory = System.Windows.Forms.Application.StartupPath + "\\PLUS+\\";
      processStartInfo.CreateNoWindow = true;
      this.P.EnableRaisingEvents = true;
      this.P.StartInfo = processStartInfo;
      // With EnableRaisingEvents set and no synchronizing object, Exited is raised on a
      // thread-pool thread. The handler only releases P, which allows a new launch.
      this.P.Exited += new EventHandler(this.Process_Exited);
      this.P.Start();
    }

    private void Process_Exited(object sender, EventArgs e)
    {
      this.P.Close();
      this.P = (Process) null;
    }
  }
}
