/*
 * Drives a WPF settings window for one mouse model. It reads the active profile and the
 * enabled-profile mask from the device through HID feature reports, keeps five per-profile caches
 * in the shared EEPROM.EEPROMAddress fields, and shows one profile at a time through ProfileData.
 * Edits made in child windows enable ApplyB and OKB. WriteProfileData then saves ProfileData, the
 * name and the eight macros into a 2101-byte .pf image and sends them to the device in checksummed
 * packets. Picking a .pf entry in ProfileList while windowactive is true loads that file and
 * pushes it to the device. NowProfile mirrors MainPage.Define.NowProfile, which WndProc can
 * change, so several handlers re-sync the profile radios after a child window closes.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Windows;
using System.Security;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;
using MessageBox = System.Windows.Forms.MessageBox;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using TextBox = System.Windows.Controls.TextBox;
using Cursor = System.Windows.Input.Cursor;
using Cursors = System.Windows.Input.Cursors;

namespace PritaTix.WindowControl.VENTUSXBLUE
{

	public partial class VENTUSXBLUE : Window
	{
		/// <summary>
		/// Index of the profile shown, 0 to 4 for the five radios. Profile1B_Checked also parks the
		/// value 5 here while it reverts a refused switch, and none of the switch statements on
		/// this field has a case for it.
		/// </summary>
		private int NowProfile = 0;
		/// <summary>
		/// Gate for ProfileList_SelectionChanged: only while it is true does a selection read the
		/// .pf file into ProfileData and write it to the device. Code that selects an entry by
		/// itself clears it around the assignment, and Window_Activated sets it.
		/// </summary>
		private bool windowactive = false;
		/// <summary>
		/// Image of one .pf file, 2101 bytes. Bytes 0 to 5 keep the header set in the constructor,
		/// and 6 to 66 hold ProfileData[4..64]. Bytes 87 and 134 hold the name length, 88 to 133
		/// and 135 to 180 the name, and 181 onward the eight 240-byte macros, which end exactly at
		/// 2101 (181 + 8 × 240).
		/// </summary>
		private byte[] ProfileAllData = null;
		/// <summary>
		/// Process started by Button_Click. It is non-null only from that start until
		/// Process_Exited clears it, and the null check there keeps a second click from starting
		/// another copy.
		/// </summary>
		private Process P;

		#region MainPage
		/// <summary>
		/// Setting the language combo's index raises Lan_SelectionChanged. MainG's children are
		/// then passed to MainPage.Functions.PathUIString for their texts.
		/// </summary>
		private void PathUIString()
		{
            Lan.SelectedIndex = MainPage.Functions.LanNumberReturn();
			MainPage.Functions.PathUIString(MainG.Children);
		}

		/// <summary>
		/// Last pointer position relative to the window, kept by Window_MouseMove.
		/// Window_MouseLeftButtonDown reads it to decide whether a press may drag the window.
		/// </summary>
		private Point WindowMouseXY = new Point(0, 0);
		/// <summary>
		/// White brush passed along with most hover images to MainPage.LabelSet.BackGround.
		/// </summary>
		private SolidColorBrush Color1 =
			new SolidColorBrush(Color.FromRgb(255, 255, 255));

		/// <summary>
		/// Enabled-profile mask as an eight-character string of 0 and 1. The last character belongs
		/// to Profile1BT and each place to the left to the next profile, down to index 3 for
		/// Profile5BT. Each edit rebuilds the first three characters as "000".
		/// </summary>
		private String ProfileOFF = "";
		/// <summary>
		/// Folder for macro files under the user's Documents folder. It is handed to
		/// MainPage.Define and created by the constructor before any list is built.
		/// </summary>
		private String MacroFolder = Environment.GetFolderPath(
			Environment.SpecialFolder.Personal) +
			"\\PelbeRex\\GAMING MOUSE\\VENTUSXPLUS\\Macro\\";
		/// <summary>
		/// Folder that ListProfile searches, subfolders included, for .pf files. A file's path
		/// relative to it, without the extension, is the key that each list item's ToolTip carries
		/// and that every file path here is rebuilt from.
		/// </summary>
		private String ProfileFolder = Environment.GetFolderPath(
			Environment.SpecialFolder.Personal) +
			"\\PelbeRex\\GAMING MOUSE\\VENTUSXPLUS\\Profile\\";

		/// <summary>
		/// Sets the model name, macro folder and command delay in MainPage.Define before anything
		/// else, so the calls below see them. It then prepares the shared buffers, reads the active
		/// profile and mask from the device, ticks the matching checkboxes and radios, and fills
		/// the profile list.
		/// </summary>
		public VENTUSXBLUE()
		{
			InitializeComponent();

			MainPage.Define.ModelName = "VENTUSXPLUS";
			MainPage.Define.MacroFolder = MacroFolder;
			MainPage.Define.CommandDelay = 12;
			PathUIString();

			// 2101 bytes, the full .pf size that WriteProfileData fills. The six fixed bytes form
			// the header every image written here starts with; the load path skips them by reading
			// settings from offset 6.
			ProfileAllData = new byte[2100 + 1];
			ProfileAllData[0] = 109;
			ProfileAllData[1] = 41;
			ProfileAllData[2] = 176;
			ProfileAllData[3] = 119;
			ProfileAllData[4] = 41;
			ProfileAllData[5] = 33;

			// Working macro buffers for the shown profile, 256 bytes each, although the copies
			// into and out of the .pf image move only the first 240 of each.
			EEPROM.EEPROMAddress.ProfileMacro1 = new byte[240 + 16];
			EEPROM.EEPROMAddress.ProfileMacro2 = new byte[240 + 16];
			EEPROM.EEPROMAddress.ProfileMacro3 = new byte[240 + 16];
			EEPROM.EEPROMAddress.ProfileMacro4 = new byte[240 + 16];
			EEPROM.EEPROMAddress.ProfileMacro5 = new byte[240 + 16];
			EEPROM.EEPROMAddress.ProfileMacro6 = new byte[240 + 16];
			EEPROM.EEPROMAddress.ProfileMacro7 = new byte[240 + 16];
			EEPROM.EEPROMAddress.ProfileMacro8 = new byte[240 + 16];

			// Per-profile macro caches. ProfileList_SelectionChanged copies the working buffers
			// into the set that belongs to NowProfile after it loads a file.
			EEPROM.EEPROMAddress.Profile1Macro1 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile1Macro2 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile1Macro3 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile1Macro4 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile1Macro5 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile1Macro6 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile1Macro7 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile1Macro8 = new byte[240 + 16];

			EEPROM.EEPROMAddress.Profile2Macro1 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile2Macro2 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile2Macro3 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile2Macro4 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile2Macro5 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile2Macro6 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile2Macro7 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile2Macro8 = new byte[240 + 16];

			EEPROM.EEPROMAddress.Profile3Macro1 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile3Macro2 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile3Macro3 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile3Macro4 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile3Macro5 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile3Macro6 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile3Macro7 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile3Macro8 = new byte[240 + 16];

			EEPROM.EEPROMAddress.Profile4Macro1 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile4Macro2 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile4Macro3 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile4Macro4 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile4Macro5 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile4Macro6 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile4Macro7 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile4Macro8 = new byte[240 + 16];

			EEPROM.EEPROMAddress.Profile5Macro1 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile5Macro2 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile5Macro3 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile5Macro4 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile5Macro5 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile5Macro6 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile5Macro7 = new byte[240 + 16];
			EEPROM.EEPROMAddress.Profile5Macro8 = new byte[240 + 16];

			// CreateDirectory does nothing when the folder already exists. It must run before
			// ListProfile calls Directory.GetFiles, which throws DirectoryNotFoundException for a
			// missing folder.
			Directory.CreateDirectory(ProfileFolder);
			Directory.CreateDirectory(MacroFolder);

			// Null caches make LoadProfileData read each profile from the device the first time it
			// is shown, rather than reuse what the shared fields already hold.
			EEPROM.EEPROMAddress.Profile1Data = null;
			EEPROM.EEPROMAddress.Profile2Data = null;
			EEPROM.EEPROMAddress.Profile3Data = null;
			EEPROM.EEPROMAddress.Profile4Data = null;
			EEPROM.EEPROMAddress.Profile5Data = null;
			// The 46-byte names that LoadProfileData fills.
			EEPROM.EEPROMAddress.ProfileName = new byte[46];
			EEPROM.EEPROMAddress.Profile1Name = new byte[46];
			EEPROM.EEPROMAddress.Profile2Name = new byte[46];
			EEPROM.EEPROMAddress.Profile3Name = new byte[46];
			EEPROM.EEPROMAddress.Profile4Name = new byte[46];
			EEPROM.EEPROMAddress.Profile5Name = new byte[46];

			//讀Profile
			MainPage.Functions.SetFeature(
				new byte[5] { 0, 223, 25, 0, 0 }, MainPage.Define.MouseDevice, 9);
			// The request above selects what to read, and GetFeature returns the reply. Byte 5 of
			// the reply carries the active profile in its low hex digit.
			byte[] TempData = MainPage.Functions.GetFeature(
				0, MainPage.Define.MouseDevice, 9);
			// Keeps only the second hex digit of byte 5. For 0x12, the format gives "12",
			// Substring(1, 1) gives "2", and NowProfile becomes 2; the high digit is dropped.
			NowProfile = Convert.ToInt16(
				string.Format("{0:X2}", TempData[5]).Substring(1, 1), 16);
			//0-4  (0-Profile1, 1-Profile2, 2-Profile3, 3-Profile4, 4-Profile5)

			//讀內容
			MainPage.Functions.SetFeature(
				new byte[5] { 0, 223, 24, 0, 0 }, MainPage.Define.MouseDevice, 9);
			// Same request-then-read pattern with another command byte; byte 5 of this reply is
			// the enabled-profile mask.
			TempData = MainPage.Functions.GetFeature(
				0, MainPage.Define.MouseDevice, 9);
			// Convert.ToString(x, 2) omits leading zeros, so 5 gives "101". The loop pads it to
			// "00000101", which ticks Profile1BT and Profile3BT below.
			ProfileOFF = Convert.ToString(TempData[5], 2);
			//歸零
			int Zero = 0;
			while (ProfileOFF.Length < 8)
			{ ProfileOFF = "0" + ProfileOFF; Zero++; }

			//找出啟動Profile
			if (ProfileOFF.Substring(7, 1) == "1")
			{ Profile1BT.IsChecked = true; } else
			{ Profile1BT.IsChecked = false; }
			// Each checkbox reads one character of the mask, one place further left per profile.
			// The first three characters are not read.
			if (ProfileOFF.Substring(6, 1) == "1")
			{ Profile2BT.IsChecked = true; } else
			{ Profile2BT.IsChecked = false; }
			if (ProfileOFF.Substring(5, 1) == "1")
			{ Profile3BT.IsChecked = true; } else
			{ Profile3BT.IsChecked = false; }
			if (ProfileOFF.Substring(4, 1) == "1")
			{ Profile4BT.IsChecked = true; } else
			{ Profile4BT.IsChecked = false; }
			if (ProfileOFF.Substring(3, 1) == "1")
			{ Profile5BT.IsChecked = true; } else
			{ Profile5BT.IsChecked = false; }

			// switchProfile checks the radio for the profile read from the device. ListProfile
			// then fills the list and selects the entry that matches ProTextBox.
			switchProfile(); ListProfile();
		}

		/// <summary>
		/// Rebuilds ProfileList from the .pf files and reselects the entry whose shown text equals
		/// ProTextBox. windowactive is cleared around the assignment, so this selection does not
		/// load the file into the device. With no match, the selection becomes -1.
		/// </summary>
		private void ListProfile()
		{
			// Clearing the items raises SelectionChanged with index -1, which only clears
			// ProfileList.ToolTip.
			ProfileList.Items.Clear();

			//檢查
			string[] Profiles = Directory.GetFiles(ProfileFolder, "*.pf", SearchOption.AllDirectories);
			// With no .pf file anywhere under the folder, Default.pf is created from the Default
			// resource, so the list below has at least one entry.
			if (Profiles.Length == 0)
			{ NewFile(".pf", PritaTix.Properties.Resources.Default,
				  ProfileFolder, "Default", ""); }

			//列出
			Profiles = Directory.GetFiles(ProfileFolder, "*.pf", SearchOption.AllDirectories);
			// Builds one item per file, in the order Directory.GetFiles returns them.
			for (int i = 0; Profiles.Length > i; i++)
			{
				ComboBoxItem Pro = new ComboBoxItem();
				Pro.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
				Pro.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
				Pro.Width = 190; Pro.Height = 25;
				Pro.MaxWidth = 190; Pro.MinHeight = 190;
				Pro.MaxHeight = 25; Pro.MinHeight = 25;
				Pro.Style = (Style)TryFindResource("TtComboBoxItemII"); Pro.FontSize = 14;
				// The shown text is the path relative to ProfileFolder without ".pf", cut to 28
				// characters by SmallerString; files in subfolders show as "sub\name". The ToolTip
				// keeps the full text, and every path to a listed file is built from it; Content
				// serves only as the shown name.
				Pro.Content = MainPage.Functions.SmallerString(
					Profiles[i].Replace(@"\\", @"\").Replace(ProfileFolder, "").Replace(".pf", ""), 28);
				Pro.ToolTip = Profiles[i].Replace(@"\\", @"\").Replace(ProfileFolder, "").Replace(".pf", "");
				ProfileList.Items.Add(Pro); Pro = null;
			}

			// Matches on Content, the shown and possibly shortened text. Setting windowactive to
			// true afterwards arms later user selections even if it was false before this call.
			for (int i = 0; ProfileList.Items.Count > i; i++)
			{
				if (((ComboBoxItem)ProfileList.Items[i]).Content.ToString() ==
					ProTextBox.Text.ToString())
				{ windowactive = false;
					ProfileList.SelectedIndex = i; windowactive = true; break;}
				else if (ProfileList.Items.Count == i + 1)
				{ ProfileList.SelectedIndex = -1; }
			}
		}

		/// <summary>
		/// Same rebuild as ListProfile(), with two differences. An empty folder is seeded from the
		/// Default1 resource. The match against SelectName sets SelectedIndex without clearing
		/// windowactive, so while the window is active that selection loads the file into
		/// ProfileData and the device.
		/// </summary>
		private void ListProfile(string SelectName)
		{
			ProfileList.Items.Clear();

			//檢查
			string[] Profiles = Directory.GetFiles(ProfileFolder, "*.pf", SearchOption.AllDirectories);
			if (Profiles.Length == 0)
			{ NewFile(".pf", PritaTix.Properties.Resources.Default1,
				  ProfileFolder, "Default", ""); }

			//列出
			Profiles = Directory.GetFiles(ProfileFolder, "*.pf", SearchOption.AllDirectories);
			for (int i = 0; Profiles.Length > i; i++)
			{
				ComboBoxItem Pro = new ComboBoxItem();
				Pro.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
				Pro.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
				Pro.Width = 190; Pro.Height = 25;
				Pro.MaxWidth = 190; Pro.MinHeight = 190;
				Pro.MaxHeight = 25; Pro.MinHeight = 25;
				Pro.Style = (Style)TryFindResource("TtComboBoxItemII"); Pro.FontSize = 14;
				Pro.Content = MainPage.Functions.SmallerString(
                    Profiles[i].Replace(@"\\", @"\").Replace(ProfileFolder, "").Replace(".pf", ""), 28);
                Pro.ToolTip = Profiles[i].Replace(@"\\", @"\").Replace(ProfileFolder, "").Replace(".pf", "");
				ProfileList.Items.Add(Pro); Pro = null;
			}

			for (int i = 0; ProfileList.Items.Count > i; i++)
			{
				// SelectName is compared with each item's shown Content, not with its ToolTip.
				if (((ComboBoxItem)ProfileList.Items[i]).Content.ToString() ==
					SelectName)
				{ ProfileList.SelectedIndex = i; break; }
				else if (ProfileList.Items.Count == i + 1)
				{ ProfileList.SelectedIndex = -1; }
			}
		}

		/// <summary>
		/// Checks the radio for NowProfile and copies the value into MainPage.Define.NowProfile. A
		/// value outside 0 to 4 changes neither. Checking a radio raises its Checked event.
		/// </summary>
		private void switchProfile()
		{
			switch (NowProfile)
			{
				case 0:
					MainPage.Define.NowProfile = 0; NowProfile = 0;
					Profile1B.IsChecked = true;
					break;
				case 1:
					MainPage.Define.NowProfile = 1; NowProfile = 1;
					Profile2B.IsChecked = true;
					break;
				case 2:
					MainPage.Define.NowProfile = 2; NowProfile = 2;
					Profile3B.IsChecked = true;
					break;
				case 3:
					MainPage.Define.NowProfile = 3; NowProfile = 3;
					Profile4B.IsChecked = true;
					break;
				case 4:
					MainPage.Define.NowProfile = 4; NowProfile = 4;
					Profile5B.IsChecked = true;
					break;
			}
		}

		/// <summary>
		/// Rebuilds the controls from ProfileData. Byte 23 of 0, 1 or 2 shows Normal; bytes 23 and
		/// 25 both equal to 3 show Battle; any other pair leaves the radios as they are. The radios
		/// are set with BattleB_Checked detached, so showing stored data neither sends bytes 23 and
		/// 25 nor enables ApplyB and OKB.
		/// </summary>
		private void ShowDeviceSetting()
		{
			if (EEPROM.EEPROMAddress.ProfileData[23] == 2 ||
				EEPROM.EEPROMAddress.ProfileData[23] == 0 || EEPROM.EEPROMAddress.ProfileData[23] == 1)
			{
				NormalB.Checked -= new RoutedEventHandler(BattleB_Checked);
				NormalB.IsChecked = true;
				NormalB.Checked += new RoutedEventHandler(BattleB_Checked);
			}
			else if (EEPROM.EEPROMAddress.ProfileData[23] == 3 && EEPROM.EEPROMAddress.ProfileData[25] == 3)
			{
				BattleB.Checked -= new RoutedEventHandler(BattleB_Checked);
				BattleB.IsChecked = true;
				BattleB.Checked += new RoutedEventHandler(BattleB_Checked);
			}

			// Each CreateSubKey call creates one level of the vendor key path when it is missing.
			// The chain is reopened from HKCU with write access after each level, so Hkcu ends at
			// the model's key named by MainPage.Define.ModelName.
			try
			{
				//註冊表
				RegistryKey Hkcu = Registry.CurrentUser;
				Hkcu = Hkcu.OpenSubKey("Software", true); Hkcu = Hkcu.CreateSubKey("PelbeRex");
				Hkcu = Registry.CurrentUser;
				Hkcu = Hkcu.OpenSubKey("Software", true); Hkcu = Hkcu.OpenSubKey("PelbeRex", true);
				Hkcu = Hkcu.CreateSubKey("GAMING MOUSE");
				Hkcu = Registry.CurrentUser;
				Hkcu = Hkcu.OpenSubKey("Software", true); Hkcu = Hkcu.OpenSubKey("PelbeRex", true);
				Hkcu = Hkcu.OpenSubKey("GAMING MOUSE", true); Hkcu = Hkcu.CreateSubKey(MainPage.Define.ModelName);
				Hkcu = Registry.CurrentUser;
				Hkcu = Hkcu.OpenSubKey("Software", true); Hkcu = Hkcu.OpenSubKey("PelbeRex", true);
				Hkcu = Hkcu.OpenSubKey("GAMING MOUSE", true); Hkcu = Hkcu.OpenSubKey(MainPage.Define.ModelName, true);

				// Registry value names count 0 to 4 like NowProfile, not 1 to 5 like the radios. A
				// missing value makes GetValue return null; ToString then throws
				// NullReferenceException, a SystemException, and the catch unchecks LinkB.
				switch (NowProfile)
				{
					case 0:
						// Changing LinkB here raises LinkB_Checked or LinkB_Unchecked, which write
						// "TRUE" or "FALSE" back for the same profile. When the state does not
						// change, no event fires and nothing is written.
						if (Hkcu.GetValue("Profile0LinkON").ToString() == "TRUE")
						{ LinkB.IsChecked = true; }
						else { LinkB.IsChecked = false; }
						break;
					case 1:
						if (Hkcu.GetValue("Profile1LinkON").ToString() == "TRUE")
						{ LinkB.IsChecked = true; }
						else { LinkB.IsChecked = false; }
						break;
					case 2:
						if (Hkcu.GetValue("Profile2LinkON").ToString() == "TRUE")
						{ LinkB.IsChecked = true; }
						else { LinkB.IsChecked = false; }
						break;
					case 3:
						if (Hkcu.GetValue("Profile3LinkON").ToString() == "TRUE")
						{ LinkB.IsChecked = true; }
						else { LinkB.IsChecked = false; }
						break;
					case 4:
						if (Hkcu.GetValue("Profile4LinkON").ToString() == "TRUE")
						{ LinkB.IsChecked = true; }
						else { LinkB.IsChecked = false; }
						break;
				}
			}
			catch (SystemException) { LinkB.IsChecked = false; }

			// Each slot takes five bytes starting at index 27, so slot n uses bytes 27 + 5n to 31
			// + 5n. B1 is slot 0 at 27..31 and WD is slot 7 at 62..66. The slot number goes to
			// LoadKey for its macro and program lookups.
			B1.Content = LoadKey(
				EEPROM.EEPROMAddress.ProfileData[27], EEPROM.EEPROMAddress.ProfileData[28],
				EEPROM.EEPROMAddress.ProfileData[29], EEPROM.EEPROMAddress.ProfileData[30],
				EEPROM.EEPROMAddress.ProfileData[31], 0);
			B1.ToolTip = B1.Content;
			B2.Content = LoadKey(
				EEPROM.EEPROMAddress.ProfileData[32], EEPROM.EEPROMAddress.ProfileData[33],
				EEPROM.EEPROMAddress.ProfileData[34], EEPROM.EEPROMAddress.ProfileData[35],
				EEPROM.EEPROMAddress.ProfileData[36], 1);
			B2.ToolTip = B2.Content;
			B3.Content = LoadKey(
				EEPROM.EEPROMAddress.ProfileData[37], EEPROM.EEPROMAddress.ProfileData[38],
				EEPROM.EEPROMAddress.ProfileData[39], EEPROM.EEPROMAddress.ProfileData[40],
				EEPROM.EEPROMAddress.ProfileData[41], 2);
			B3.ToolTip = B3.Content;
			B4.Content = LoadKey(
				EEPROM.EEPROMAddress.ProfileData[42], EEPROM.EEPROMAddress.ProfileData[43],
				EEPROM.EEPROMAddress.ProfileData[44], EEPROM.EEPROMAddress.ProfileData[45],
				EEPROM.EEPROMAddress.ProfileData[46], 3);
			B4.ToolTip = B4.Content;
			B5.Content = LoadKey(
				EEPROM.EEPROMAddress.ProfileData[47], EEPROM.EEPROMAddress.ProfileData[48],
				EEPROM.EEPROMAddress.ProfileData[49], EEPROM.EEPROMAddress.ProfileData[50],
				EEPROM.EEPROMAddress.ProfileData[51], 4);
			B5.ToolTip = B5.Content;
			B6.Content = LoadKey(
				EEPROM.EEPROMAddress.ProfileData[52], EEPROM.EEPROMAddress.ProfileData[53],
				EEPROM.EEPROMAddress.ProfileData[54], EEPROM.EEPROMAddress.ProfileData[55],
				EEPROM.EEPROMAddress.ProfileData[56], 5);
			B6.ToolTip = B6.Content;
			WU.Content = LoadKey(
				EEPROM.EEPROMAddress.ProfileData[57], EEPROM.EEPROMAddress.ProfileData[58],
				EEPROM.EEPROMAddress.ProfileData[59], EEPROM.EEPROMAddress.ProfileData[60],
				EEPROM.EEPROMAddress.ProfileData[61], 6);
			WU.ToolTip = WU.Content;
			WD.Content = LoadKey(
				EEPROM.EEPROMAddress.ProfileData[62], EEPROM.EEPROMAddress.ProfileData[63],
				EEPROM.EEPROMAddress.ProfileData[64], EEPROM.EEPROMAddress.ProfileData[65],
				EEPROM.EEPROMAddress.ProfileData[66], 7);
			WD.ToolTip = WD.Content;

			// Tooltips are reassigned on each call, so they follow the language texts current at
			// that moment.
			Profile1B.ToolTip = MainPage.Language.Text042;
			Profile2B.ToolTip = MainPage.Language.Text043;
			Profile3B.ToolTip = MainPage.Language.Text044;
			Profile4B.ToolTip = MainPage.Language.Text045;
			Profile5B.ToolTip = MainPage.Language.Text046;
			Profile1BT.ToolTip = MainPage.Language.Text096;
			Profile2BT.ToolTip = MainPage.Language.Text096;
			Profile3BT.ToolTip = MainPage.Language.Text096;
			Profile4BT.ToolTip = MainPage.Language.Text096;
			Profile5BT.ToolTip = MainPage.Language.Text096;
			ApplyB.ToolTip = MainPage.Language.Text068;
			CancelB.ToolTip = MainPage.Language.Text161;
			OKB.ToolTip = MainPage.Language.Text067;
		}

		/// <summary>
		/// Turns one five-byte slot into its display text. Data1 picks the kind, and Data2 and
		/// Data3 refine it; Data4 and Data5 are not read. A kind with no matching subcase, and
		/// kinds 0x05, 0x07, 0x08 and 0x11 to 0x14, give an empty string. Data1 above 0x15 gives
		/// the translated "Disable". ButtonNum matters only for kinds 0x06 and 0x0F.
		/// </summary>
		private string LoadKey(byte Data1, byte Data2, byte Data3, byte Data4, byte Data5, int ButtonNum)
		{
			string KeyValue = ""; switch (Data1)
			{
				// Kind 0x00: Data2 0 and 1 give the two scroll directions; any other Data2 leaves
				// the text empty.
				case 0x00: switch (Data2)
					{
						case 0x00:
							KeyValue = MainPage.Language.ReturnToolTipMultiLan("Scroll Up"); break;
						case 0x01:
							KeyValue = MainPage.Language.ReturnToolTipMultiLan("Scroll Down"); break;
					} break;
				// Kind 0x01: Data2 holds a single bit. The pair (0x01, 0x01) is the Click that
				// MButtomLeftButtonUp counts before it lets a slot be reassigned.
				case 0x01: switch (Data2)
				{
					case 0x01: KeyValue = MainPage.Language.ReturnToolTipMultiLan("Click"); break;
					case 0x02: KeyValue = MainPage.Language.ReturnToolTipMultiLan("Right Button"); break;
					case 0x04: KeyValue = MainPage.Language.ReturnToolTipMultiLan("Scroll Button"); break;
					case 0x08: KeyValue = MainPage.Language.ReturnToolTipMultiLan("Backward"); break;
					case 0x10: KeyValue = MainPage.Language.ReturnToolTipMultiLan("Forward"); break;
				} break;
				// Kind 0x02: Data2 is 0 or a single bit from 0x01 to 0x80, and Data3 is a key
				// code. Data2 0 names the key through GetKeyData(Data3), except 0x3E. For the
				// bits, a few Data3 values have fixed names; otherwise GetKeyData(0x70 + bit
				// number) is shown untranslated. So Data2 0x08 with Data3 0x07 gives Show Desktop,
				// and with any other Data3 the name for 0x73. A Data2 with several bits set gives
				// an empty string.
				case 0x02: switch (Data2)
					{
						case 0x00:
							if (Data3 == 0x3E)
							{ KeyValue = MainPage.Language.ReturnToolTipMultiLan("Web Browser refresh"); }
							else
							{ KeyValue = MainPage.Language.ReturnToolTipMultiLan(MainPage.Macro.GetKeyData(Data3)[0]); }
							break;
						case 0x01:
							if (Data3 == 0x06)
							{ KeyValue = MainPage.Language.ReturnToolTipMultiLan("Copy"); }
							else if (Data3 == 0x19)
							{ KeyValue = MainPage.Language.ReturnToolTipMultiLan("Paste"); }
							else { KeyValue = MainPage.Macro.GetKeyData(0x70)[0]; }
							break;
						case 0x02:
							KeyValue = MainPage.Macro.GetKeyData(0x71)[0];
							break;
						case 0x04:
							if (Data3 == 0x4A)
							{ KeyValue = MainPage.Language.ReturnToolTipMultiLan("Web Browser Home"); }
							else if (Data3 == 0x2B)
							{ KeyValue = MainPage.Language.ReturnToolTipMultiLan("Alt-Tab"); }
							else { KeyValue = MainPage.Macro.GetKeyData(0x72)[0]; }
							break;
						case 0x08:
							if (Data3 == 0x07)
							{ KeyValue = MainPage.Language.ReturnToolTipMultiLan("Show Desktop"); }
							else { KeyValue = MainPage.Macro.GetKeyData(0x73)[0]; }
							break;
						case 0x10:
							KeyValue = MainPage.Macro.GetKeyData(0x74)[0];
							break;
						case 0x20:
							KeyValue = MainPage.Macro.GetKeyData(0x75)[0];
							break;
						case 0x40:
							KeyValue = MainPage.Macro.GetKeyData(0x76)[0];
							break;
						case 0x80:
							KeyValue = MainPage.Macro.GetKeyData(0x77)[0];
							break;
					} break;
				// Kind 0x03 switches on Data3 first and then on Data2, the reverse of kind 0x02.
				// Data3 0 covers the five media entries, while Data3 1 and 2 each accept one Data2
				// value.
				case 0x03: switch (Data3)
					{
						case 0x00:
							switch (Data2)
							{
								case 0xEA:
									KeyValue = MainPage.Language.ReturnToolTipMultiLan("Volume Down");
									break;
								case 0xE9:
									KeyValue = MainPage.Language.ReturnToolTipMultiLan("Volume Up");
									break;
								case 0xB5:
									KeyValue = MainPage.Language.ReturnToolTipMultiLan("Next Track");
									break;
								case 0xB6:
									KeyValue = MainPage.Language.ReturnToolTipMultiLan("Prev Track");
									break;
								case 0xCD:
									KeyValue = MainPage.Language.ReturnToolTipMultiLan("Play/ Pause");
									break;
							}
							break;
						case 0x01:
							if (Data2 == 0x83)
							{ KeyValue = MainPage.Language.ReturnToolTipMultiLan("Media Player"); }
							break;
						case 0x02:
							if (Data2 == 0x23)
							{ KeyValue = MainPage.Language.ReturnToolTipMultiLan("Web Browser"); }
							break;
					} break;
				case 0x04:
					KeyValue = MainPage.Language.ReturnToolTipMultiLan("Double Click");
					break;
				case 0x05:
					break;
				// Kind 0x06 shows the first element of GetMacro for this profile and slot.
				// WriteProfileData checks for the same type byte before it uploads a slot's macro.
				case 0x06:
					KeyValue = MainPage.Functions.GetMacro(NowProfile, ButtonNum)[0];
					break;
				case 0x07:
					break;
				case 0x08:
					break;
				case 0x09:
					KeyValue = MainPage.Language.ReturnToolTipMultiLan("Sensitivity-Up");
					break;
				case 0x0A:
					KeyValue = MainPage.Language.ReturnToolTipMultiLan("Sensitivity-Down");
					break;
				case 0x0B:
					KeyValue = MainPage.Language.ReturnToolTipMultiLan("Rotate [+]");
					break;
				case 0x0C:
					KeyValue = MainPage.Language.ReturnToolTipMultiLan("Rotate [-]");
					break;
				case 0x0D:
					KeyValue = MainPage.Language.ReturnToolTipMultiLan("Profile Switch [+]");
					break;
				case 0x0E:
					KeyValue = MainPage.Language.ReturnToolTipMultiLan("Profile Switch [-]");
					break;
				// Kind 0x0F passes MainPage.Define.NowProfile to RunApp, where kind 0x06 uses the
				// NowProfile field, and shows element 1 of the result.
				case 0x0F:
					KeyValue = MainPage.Functions.RunApp(
						MainPage.Define.NowProfile, ButtonNum, false, MainPage.Define.ModelName)[1];
					break;
				case 0x10:
					KeyValue = MainPage.Language.ReturnToolTipMultiLan("Temporary");
					break;
				case 0x11:
					break;
				case 0x12:
					break;
				case 0x13:
					break;
				case 0x14:
					break;
				case 0x15:
					KeyValue = MainPage.Language.ReturnToolTipMultiLan("On The Fly");
					break;
				// Any type byte above 0x15 reaches this default.
				default:
					KeyValue = MainPage.Language.ReturnToolTipMultiLan("Disable");
					break;
			}
			return KeyValue;
		}

		//EEPROMLoad
		private void LoadProfileData(byte P)
		{
			// Makes profile P the one held in ProfileData, ProfileName and ProTextBox. On the
			// first request the cache is null, so two device reads fetch the name and the
			// settings, and the settings are copied into a new cache. Later calls copy the cache
			// back into ProfileData in place. The byte parameter P hides the Process field of the
			// same name inside this method.
			switch (P)
			{
				case 0:
					if (EEPROM.EEPROMAddress.Profile1Data == null)
					{
						// A read whose last request byte is 0x02 returns the name block. The code
						// takes byte 4 as the name's length in bytes and bytes 5 to 50 as the 46
						// name bytes.
						byte[] TempData = MainPage.Functions.HIDSetFeature(
							new byte[5] { 0, 196, 12, P, 0x02 },
							MainPage.Define.MouseDevice, MainPage.Define.HIDDevice,
							78, 5, 0, 78, 150);
						//Profile Name
						for (int i = 0; EEPROM.EEPROMAddress.Profile1Name.Length > i; i++)
						{
							// The name goes into the shared ProfileName, which WriteProfileData
							// saves, and into this profile's own copy, which later visits reuse.
							EEPROM.EEPROMAddress.ProfileName[i] =
								TempData[i + 5];
							EEPROM.EEPROMAddress.Profile1Name[i] =
								TempData[i + 5];
						}
						// P1L keeps the length so the cached branch can cut the name the same way.
						// PL is the copy WriteProfileData stores in the .pf image.
						EEPROM.EEPROMAddress.P1L = TempData[4];
						EEPROM.EEPROMAddress.PL = TempData[4];
						//顯示於文字方塊裡
						try
						{ ProTextBox.Text = Encoding.Unicode.GetString(
							  EEPROM.EEPROMAddress.Profile1Name).Remove(
							  EEPROM.EEPROMAddress.P1L / 2); }
						catch (System.Exception) {
							// The name is decoded as UTF-16 into 23 characters and cut to length /
							// 2 characters, so a length byte of 10 keeps 5. A length of 48 or more
							// makes Remove throw ArgumentOutOfRangeException, and this fallback
							// name is shown instead.
							ProTextBox.Text = "Profile#1";
							ProTextBox.ToolTip = ProTextBox.Text;
						}
						//與新EE設定資料
						EEPROM.EEPROMAddress.ProfileData =
							MainPage.Functions.HIDSetFeature(
								new byte[5] { 0, 196, 12, P, 0x00 },
								MainPage.Define.MouseDevice, MainPage.Define.HIDDevice,
								78, 5, 0, 78, 150);
						//新設EE_Data
						EEPROM.EEPROMAddress.Profile1Data =
							new byte[EEPROM.EEPROMAddress.ProfileData.Length];
						// The cache is a separate array of the reply's length. Edits made later
						// through ProfileData reach it only when WriteProfileData copies them
						// over.
						for (int i = 0;
							EEPROM.EEPROMAddress.Profile1Data.Length > i; i++)
						{
							EEPROM.EEPROMAddress.Profile1Data[i] =
								EEPROM.EEPROMAddress.ProfileData[i];
						}
					}
					else
					{
						//更新
						for (int i = 0;
							EEPROM.EEPROMAddress.Profile1Data.Length > i; i++)
						{
							// On later visits the cache is copied into the existing ProfileData
							// array rather than replacing it, so references to ProfileData taken
							// elsewhere see the new contents.
							EEPROM.EEPROMAddress.ProfileData[i] =
								EEPROM.EEPROMAddress.Profile1Data[i];
						}
						//更新Name
						for (int i = 0;
							EEPROM.EEPROMAddress.Profile1Name.Length > i; i++)
						{
							EEPROM.EEPROMAddress.ProfileName[i] =
								EEPROM.EEPROMAddress.Profile1Name[i];
						}
						//顯示於文字方塊裡
						try
						{ ProTextBox.Text = Encoding.Unicode.GetString(
							  EEPROM.EEPROMAddress.Profile1Name).Remove(
							  EEPROM.EEPROMAddress.P1L / 2); }
						catch (System.Exception) {
							ProTextBox.Text = "Profile#1";
							ProTextBox.ToolTip = ProTextBox.Text;
						}
					}
					break;
				// From profile 2 on, the settings block is read before the name is copied out of
				// the first reply. The buffers end up filled the same way as for profile 1.
				case 1:
					if (EEPROM.EEPROMAddress.Profile2Data == null)
					{
						byte[] TempData = MainPage.Functions.HIDSetFeature(
							new byte[5] { 0, 196, 12, P, 0x02 },
							MainPage.Define.MouseDevice, MainPage.Define.HIDDevice,
							78, 5, 0, 78, 150);
						//與新EE設定資料
						EEPROM.EEPROMAddress.ProfileData =
							MainPage.Functions.HIDSetFeature(
								new byte[5] { 0, 196, 12, P, 0x00 },
							   MainPage.Define.MouseDevice, MainPage.Define.HIDDevice,
							   78, 5, 0, 78, 150);
						//Profile Name
						for (int i = 0; EEPROM.EEPROMAddress.Profile2Name.Length > i;
							i++)
						{
							EEPROM.EEPROMAddress.ProfileName[i] =
								TempData[i + 5];
							EEPROM.EEPROMAddress.Profile2Name[i] =
								TempData[i + 5];
						}
						EEPROM.EEPROMAddress.P2L = TempData[4];
						EEPROM.EEPROMAddress.PL = TempData[4];
						//顯示於文字方塊裡
						try
						{ ProTextBox.Text = Encoding.Unicode.GetString(
							  EEPROM.EEPROMAddress.Profile2Name).Remove(
							  EEPROM.EEPROMAddress.P2L / 2); }
						catch (System.Exception) {
							ProTextBox.Text = "Profile#2";
							ProTextBox.ToolTip = ProTextBox.Text;
						}
						//新設EE_Data
						EEPROM.EEPROMAddress.Profile2Data =
							new byte[EEPROM.EEPROMAddress.ProfileData.Length];
						for (int i = 0;
							EEPROM.EEPROMAddress.Profile2Data.Length > i; i++)
						{
							EEPROM.EEPROMAddress.Profile2Data[i] =
								EEPROM.EEPROMAddress.ProfileData[i];
						}
					}
					else
					{
						//更新
						for (int i = 0;
							EEPROM.EEPROMAddress.Profile2Data.Length > i; i++)
						{
							EEPROM.EEPROMAddress.ProfileData[i] =
								EEPROM.EEPROMAddress.Profile2Data[i];
						}
						//更新Name
						for (int i = 0;
							EEPROM.EEPROMAddress.Profile2Name.Length > i; i++)
						{
							EEPROM.EEPROMAddress.ProfileName[i] =
								EEPROM.EEPROMAddress.Profile2Name[i];
						}
						//顯示於文字方塊裡
						try
						{ ProTextBox.Text = Encoding.Unicode.GetString(
							  EEPROM.EEPROMAddress.Profile2Name).Remove(
							  EEPROM.EEPROMAddress.P2L / 2); }
						catch (System.Exception) {
							ProTextBox.Text = "Profile#2";
							ProTextBox.ToolTip = ProTextBox.Text;
						}
					}
					break;
				case 2:
					if (EEPROM.EEPROMAddress.Profile3Data == null)
					{
						byte[] TempData = MainPage.Functions.HIDSetFeature(
							new byte[5] { 0, 196, 12, P, 0x02 },
							MainPage.Define.MouseDevice, MainPage.Define.HIDDevice,
							78, 5, 0, 78, 150);
						//與新EE設定資料
						EEPROM.EEPROMAddress.ProfileData =
							MainPage.Functions.HIDSetFeature(
								new byte[5] { 0, 196, 12, P, 0x00 },
							   MainPage.Define.MouseDevice, MainPage.Define.HIDDevice,
							   78, 5, 0, 78, 150);
						//Profile Name
						for (int i = 0; EEPROM.EEPROMAddress.Profile3Name.Length > i;
							i++)
						{
							EEPROM.EEPROMAddress.ProfileName[i] =
								TempData[i + 5];
							EEPROM.EEPROMAddress.Profile3Name[i] =
								TempData[i + 5];
						}
						EEPROM.EEPROMAddress.P3L = TempData[4];
						EEPROM.EEPROMAddress.PL = TempData[4];
						//顯示於文字方塊裡
						try
						{ ProTextBox.Text = Encoding.Unicode.GetString(
							  EEPROM.EEPROMAddress.Profile3Name).Remove(
							  EEPROM.EEPROMAddress.P3L / 2); }
						catch (System.Exception) {
							ProTextBox.Text = "Profile#3";
							ProTextBox.ToolTip = ProTextBox.Text;
						}
						//新設EE_Data
						EEPROM.EEPROMAddress.Profile3Data =
							new byte[EEPROM.EEPROMAddress.ProfileData.Length];
						for (int i = 0;
							EEPROM.EEPROMAddress.Profile3Data.Length > i; i++)
						{
							EEPROM.EEPROMAddress.Profile3Data[i] =
								EEPROM.EEPROMAddress.ProfileData[i];
						}
					}
					else
					{
						//更新
						for (int i = 0;
							EEPROM.EEPROMAddress.Profile3Data.Length > i; i++)
						{
							EEPROM.EEPROMAddress.ProfileData[i] =
								EEPROM.EEPROMAddress.Profile3Data[i];
						}
						//更新Name
						for (int i = 0;
							EEPROM.EEPROMAddress.Profile3Name.Length > i; i++)
						{
							EEPROM.EEPROMAddress.ProfileName[i] =
								EEPROM.EEPROMAddress.Profile3Name[i];
						}
						//顯示於文字方塊裡
						try
						{ ProTextBox.Text = Encoding.Unicode.GetString(
							  EEPROM.EEPROMAddress.Profile3Name).Remove(
							  EEPROM.EEPROMAddress.P3L / 2); }
						catch (System.Exception) {
							ProTextBox.Text = "Profile#3";
							ProTextBox.ToolTip = ProTextBox.Text;
						}
					}
					break;
				case 3:
					if (EEPROM.EEPROMAddress.Profile4Data == null)
					{
						byte[] TempData = MainPage.Functions.HIDSetFeature(
							new byte[5] { 0, 196, 12, P, 0x02 },
							MainPage.Define.MouseDevice, MainPage.Define.HIDDevice,
							78, 5, 0, 78, 150);
						//與新EE設定資料
						EEPROM.EEPROMAddress.ProfileData =
							MainPage.Functions.HIDSetFeature(
								new byte[5] { 0, 196, 12, P, 0x00 },
							   MainPage.Define.MouseDevice, MainPage.Define.HIDDevice,
							   78, 5, 0, 78, 150);
						//Profile Name
						for (int i = 0; EEPROM.EEPROMAddress.Profile4Name.Length > i;
							i++)
						{
							EEPROM.EEPROMAddress.ProfileName[i] =
								TempData[i + 5];
							EEPROM.EEPROMAddress.Profile4Name[i] =
								TempData[i + 5];
						}
						EEPROM.EEPROMAddress.P4L = TempData[4];
						EEPROM.EEPROMAddress.PL = TempData[4];
						//顯示於文字方塊裡
						try
						{ ProTextBox.Text = Encoding.Unicode.GetString(
							  EEPROM.EEPROMAddress.Profile4Name).Remove(
							  EEPROM.EEPROMAddress.P4L / 2); }
						catch (System.Exception) {
							ProTextBox.Text = "Profile#4";
							ProTextBox.ToolTip = ProTextBox.Text;
						}
						//新設EE_Data
						EEPROM.EEPROMAddress.Profile4Data =
							new byte[EEPROM.EEPROMAddress.ProfileData.Length];
						for (int i = 0;
							EEPROM.EEPROMAddress.Profile4Data.Length > i; i++)
						{
							EEPROM.EEPROMAddress.Profile4Data[i] =
								EEPROM.EEPROMAddress.ProfileData[i];
						}
					}
					else
					{
						//更新
						for (int i = 0;
							EEPROM.EEPROMAddress.Profile4Data.Length > i; i++)
						{
							EEPROM.EEPROMAddress.ProfileData[i] =
								EEPROM.EEPROMAddress.Profile4Data[i];
						}
						//更新Name
						for (int i = 0;
							EEPROM.EEPROMAddress.Profile4Name.Length > i; i++)
						{
							EEPROM.EEPROMAddress.ProfileName[i] =
								EEPROM.EEPROMAddress.Profile4Name[i];
						}
						//顯示於文字方塊裡
						try
						{ ProTextBox.Text = Encoding.Unicode.GetString(
							  EEPROM.EEPROMAddress.Profile4Name).Remove(
							  EEPROM.EEPROMAddress.P4L / 2); }
						catch (System.Exception) {
							ProTextBox.Text = "Profile#4";
							ProTextBox.ToolTip = ProTextBox.Text;
						}
					}
					break;
				case 4:
					if (EEPROM.EEPROMAddress.Profile5Data == null)
					{
						byte[] TempData = MainPage.Functions.HIDSetFeature(
							new byte[5] { 0, 196, 12, P, 0x02 },
							MainPage.Define.MouseDevice, MainPage.Define.HIDDevice,
							78, 5, 0, 78, 150);
						//與新EE設定資料
						EEPROM.EEPROMAddress.ProfileData =
							MainPage.Functions.HIDSetFeature(
								new byte[5] { 0, 196, 12, P, 0x00 },
							   MainPage.Define.MouseDevice, MainPage.Define.HIDDevice,
							   78, 5, 0, 78, 150);
						//Profile Name
						for (int i = 0; EEPROM.EEPROMAddress.Profile5Name.Length > i;
							i++)
						{
							EEPROM.EEPROMAddress.ProfileName[i] =
								TempData[i + 5];
							EEPROM.EEPROMAddress.Profile5Name[i] =
								TempData[i + 5];
						}
						EEPROM.EEPROMAddress.P5L = TempData[4];
						EEPROM.EEPROMAddress.PL = TempData[4];
						//顯示於文字方塊裡
						try
						{ ProTextBox.Text = Encoding.Unicode.GetString(
							  EEPROM.EEPROMAddress.Profile5Name).Remove(
							  EEPROM.EEPROMAddress.P5L / 2); }
						catch (System.Exception) {
							ProTextBox.Text = "Profile#5";
							ProTextBox.ToolTip = ProTextBox.Text;
						}
						//新設EE_Data
						EEPROM.EEPROMAddress.Profile5Data =
							new byte[EEPROM.EEPROMAddress.ProfileData.Length];
						for (int i = 0;
							EEPROM.EEPROMAddress.Profile5Data.Length > i; i++)
						{
							EEPROM.EEPROMAddress.Profile5Data[i] =
								EEPROM.EEPROMAddress.ProfileData[i];
						}
					}
					else
					{
						//更新
						for (int i = 0;
							EEPROM.EEPROMAddress.Profile5Data.Length > i; i++)
						{
							EEPROM.EEPROMAddress.ProfileData[i] =
								EEPROM.EEPROMAddress.Profile5Data[i];
						}
						//更新Name
						for (int i = 0;
							EEPROM.EEPROMAddress.Profile5Name.Length > i; i++)
						{
							EEPROM.EEPROMAddress.ProfileName[i] =
								EEPROM.EEPROMAddress.Profile5Name[i];
						}
						//顯示於文字方塊裡
						try
						{ ProTextBox.Text = Encoding.Unicode.GetString(
							  EEPROM.EEPROMAddress.Profile5Name).Remove(
							  EEPROM.EEPROMAddress.P5L / 2); }
						catch (System.Exception) {
							ProTextBox.Text = "Profile#5";
							ProTextBox.ToolTip = ProTextBox.Text;
						}
					}
					break;
			}

			// Reselects the list entry whose shown text equals the loaded name. windowactive is
			// cleared so the selection does not write the file back to the device; with no match
			// the selection is cleared.
			for (int i = 0; ProfileList.Items.Count > i; i++)
			{
				if (((ComboBoxItem)ProfileList.Items[i]).Content.ToString() ==
					ProTextBox.Text.ToString())
				{ windowactive = false;
					ProfileList.SelectedIndex = i; windowactive = true; break;}
				else if (ProfileList.Items.Count == i + 1)
				{ ProfileList.SelectedIndex = -1; }
			}
		}
		#endregion

		#region Page	
		//系統訊息
		private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam,
			IntPtr lParam, ref bool handled)
		{
			// Handles only message 0xFF. The hook returns IntPtr.Zero without setting handled, so
			// WPF still processes every message.
			if (Msg == 0xFF)
			{
				// Formats lParam as at least six hex digits. Substring(2, 2) picks the third and
				// fourth digits, which for values up to 0xFFFFFF are bits 8 to 15. lParam 0x000203
				// yields "02", so profile index 2.
				string HLParam = string.Format("{0:X6}", (int)lParam);
				int HWParam = (int)wParam;

				switch (HWParam)
				{
					// For wParam 41475, Define.NowProfile is set before the radio is checked. The
					// radio's Checked handler then sees it differ from NowProfile and loads that
					// profile; MainG stays disabled meanwhile.
					case 41475:
						Cursor = Cursors.Wait;
						MainPage.Define.NowProfile = Convert.ToByte(
							HLParam.Substring(2, 2), 16);
						MainG.IsEnabled = false;
						switch (MainPage.Define.NowProfile)
						{
							case 0:
								Profile1B.IsChecked = true;
								break;
							case 1:
								Profile2B.IsChecked = true;
								break;
							case 2:
								Profile3B.IsChecked = true;
								break;
							case 3:
								Profile4B.IsChecked = true;
								break;
							case 4:
								Profile5B.IsChecked = true;
								break;
						}
						MainG.IsEnabled = true;
						Cursor = null;
						break;
					// For wParam 41731, 0x40 plus the lParam value (0 to 3) is stored in
					// ProfileData[7]. Other values leave the byte as it was, and nothing is sent
					// to the device here.
					case 41731:
						switch (Convert.ToByte(HLParam.Substring(2, 2), 16))
						{
							case 0x00:
								EEPROM.EEPROMAddress.ProfileData[7] = 0x40;
								break;
							case 0x01:
								EEPROM.EEPROMAddress.ProfileData[7] = 0x41;
								break;
							case 0x02:
								EEPROM.EEPROMAddress.ProfileData[7] = 0x42;
								break;
							case 0x03:
								EEPROM.EEPROMAddress.ProfileData[7] = 0x43;
								break;
						}
						break;
				}
				
				// Each 0xFF message is then posted on to the first owned window, if there is one,
				// with the same parameters, so an open child window receives it too.
				if (this.OwnedWindows.Count > 0)
				{	MainPage.NativeMethods.PostMessage(
                    new WindowInteropHelper(OwnedWindows[0]).Handle,
						Msg, wParam, lParam);
				}
			}

			return IntPtr.Zero;
		}
		#endregion

		#region Window
		//視窗Loaded
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			//加入訊息
			HwndSource hwndSource = HwndSource.FromHwnd(
				new WindowInteropHelper(this).Handle);
            // The hook needs the window's handle, which WindowInteropHelper provides only once the
            // window's source exists, so it is added in Loaded rather than in the constructor.
            hwndSource.AddHook(WndProc);

			// Nothing has been edited yet. Profile1B_Checked reads ApplyB.IsEnabled as the
			// unsaved-changes flag.
			ApplyB.IsEnabled = false;
			OKB.IsEnabled = false;

			// Same level-by-level key creation as in ShowDeviceSetting, stopping at the shared key
			// one level above the model's key. This window's handle is stored there under a fixed
			// value name.
			Microsoft.Win32.RegistryKey Hkcu = Microsoft.Win32.Registry.CurrentUser;
			Hkcu = Hkcu.OpenSubKey("Software", true); Hkcu = Hkcu.CreateSubKey("PelbeRex");
			Hkcu = Microsoft.Win32.Registry.CurrentUser;
			Hkcu = Hkcu.OpenSubKey("Software", true); Hkcu = Hkcu.OpenSubKey("PelbeRex", true);
			Hkcu = Hkcu.CreateSubKey("GAMING MOUSE");
			Hkcu = Microsoft.Win32.Registry.CurrentUser;
			Hkcu = Hkcu.OpenSubKey("Software", true); Hkcu = Hkcu.OpenSubKey("PelbeRex", true);
			Hkcu = Hkcu.OpenSubKey("GAMING MOUSE", true); Hkcu.SetValue("VENTUSXPLUSHandle",
				new WindowInteropHelper(this).Handle);
		}

		//視窗關閉
		private void Window_Closing(object sender, CancelEventArgs e)
		{
			// Closes every owned window so child dialogs do not outlive this one. CloseB only
			// hides the window and does not reach this handler.
			WindowCollection Win = OwnedWindows;

			for (int i = 0; Win.Count > i; i++)
			{ Win[i].Close(); }
		}

		//視窗獲得焦點
		private void Window_Activated(object sender, EventArgs e)
		{
			// Full opacity returns when there is no owned window, when the first owned window has
			// a DialogResult, or when reading it throws. Window_Deactivated dims the window while
			// children are open.
			if (OwnedWindows.Count > 0)
			{
				try
				{
					if (OwnedWindows[0].DialogResult != null)
					{ Opacity = 1; }
				}
				catch (System.Exception) { Opacity = 1; }
			}
			else
			{ Opacity = 1; }

			// Activation arms ProfileList_SelectionChanged, so selections the user makes from now
			// on load files into the device.
			windowactive = true;
		}

		//視窗移動
		private void Window_MouseMove(object sender, MouseEventArgs e)
		{
			// Besides the pointer position, MainPage.Define receives the window's screen position
			// on every move.
			WindowMouseXY = Mouse.GetPosition(this);

            MainPage.Define.Top = Top;
            MainPage.Define.Left = Left;
		}

		//視窗移動
		private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			try
			{
				// Drags only from the top strip, x below 1048 and y below 45. DragMove throws
				// InvalidOperationException when the left button is not down, and that exception
				// is ignored.
				if (WindowMouseXY.X < 1048 && WindowMouseXY.Y < 45)
				{ DragMove(); }
			}
			catch (InvalidOperationException) { }
		}
		#endregion

		#region Button
		//防止LabelB按下齒輪被顯示出來
		private void MouseDownHandle(object sender, MouseButtonEventArgs e)
		{ e.Handled = true; }

		//滑鼠移進Label
		private void MButtonEnter(object sender, MouseEventArgs e)
		{
			// Hover look for the six side labels: the label gets its own image, and MouseLine gets
			// a line image chosen by the label's name. WU and WD have handlers of their own.
			MainPage.LabelSet.BackGround((Label)sender, new Uri(
				"pack://application:,,,/Resources/VENTUSX/MButtonON.png"), Color1);

			if (((Label)sender).Name == "B1") { MainPage.LabelSet.BackGround(MouseLine,
				new Uri("pack://application:,,,/Resources/VENTUSX/MButtonLineB1.png"), Color1); }
			else if (((Label)sender).Name == "B2") { MainPage.LabelSet.BackGround(MouseLine,
				new Uri("pack://application:,,,/Resources/VENTUSX/MButtonLineB2.png"), Color1); }
			else if (((Label)sender).Name == "B3") { MainPage.LabelSet.BackGround(MouseLine,
				new Uri("pack://application:,,,/Resources/VENTUSX/MButtonLineB3.png"), Color1); }
			else if (((Label)sender).Name == "B4") { MainPage.LabelSet.BackGround(MouseLine,
				new Uri("pack://application:,,,/Resources/VENTUSX/MButtonLineB4.png"), Color1); }
			else if (((Label)sender).Name == "B5") { MainPage.LabelSet.BackGround(MouseLine,
				new Uri("pack://application:,,,/Resources/VENTUSX/MButtonLineB5.png"), Color1); }
			else if (((Label)sender).Name == "B6") { MainPage.LabelSet.BackGround(MouseLine,
				new Uri("pack://application:,,,/Resources/VENTUSX/MButtonLineB6.png"), Color1); }
		}

		//滑鼠移出Label
		private void MButtonLeave(object sender, MouseEventArgs e)
		{
			// Restores the off image and removes whatever line image the enter handler set.
			MainPage.LabelSet.BackGround((Label)sender, new Uri(
				"pack://application:,,,/Resources/VENTUSX/MButtonOFF.png"), Color1);
			MouseLine.Background = null;
		}

		//滑鼠左鍵放開Label
		private void MButtomLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			//檢查
			if (((Label)sender).Content.ToString()
				== MainPage.Language.Text001)
			{
				// When the clicked label shows Language.Text001, counts the slots whose first two
				// bytes are 0x01, 0x01, the pair LoadKey shows as Click. If exactly one such slot
				// exists, a popup is shown and no editor opens, so the last such slot cannot be
				// reassigned.
				int DPICount = 0;
				if (EEPROM.EEPROMAddress.ProfileData[27] == 0x01 &&
					EEPROM.EEPROMAddress.ProfileData[28] == 0x01) { DPICount += 1; }
				if (EEPROM.EEPROMAddress.ProfileData[32] == 0x01 &&
					EEPROM.EEPROMAddress.ProfileData[33] == 0x01) { DPICount += 1; }
				if (EEPROM.EEPROMAddress.ProfileData[37] == 0x01 &&
					EEPROM.EEPROMAddress.ProfileData[38] == 0x01) { DPICount += 1; }
				if (EEPROM.EEPROMAddress.ProfileData[42] == 0x01 &&
					EEPROM.EEPROMAddress.ProfileData[43] == 0x01) { DPICount += 1; }
				if (EEPROM.EEPROMAddress.ProfileData[47] == 0x01 &&
					EEPROM.EEPROMAddress.ProfileData[48] == 0x01) { DPICount += 1; }
				if (EEPROM.EEPROMAddress.ProfileData[52] == 0x01 &&
					EEPROM.EEPROMAddress.ProfileData[53] == 0x01) { DPICount += 1; }
				if (EEPROM.EEPROMAddress.ProfileData[57] == 0x01 &&
					EEPROM.EEPROMAddress.ProfileData[58] == 0x01) { DPICount += 1; }
				if (EEPROM.EEPROMAddress.ProfileData[62] == 0x01 &&
					EEPROM.EEPROMAddress.ProfileData[63] == 0x01) { DPICount += 1; }

				if (DPICount == 1)
				{ MainPage.Functions.ShowPopOneWindow(MainPage.Language.Text106, MainPage.Language.Text101, this);
					return; }
			}

			//讀位址
			int ButtonNum = 0;
			// Maps the label name to the slot index 0 to 7 that the editor and LoadKey use; an
			// unknown name keeps slot 0.
			if (((Label)sender).Name == "B1") { ButtonNum = 0; }
			else if (((Label)sender).Name == "B2") { ButtonNum = 1; }
			else if (((Label)sender).Name == "B3") { ButtonNum = 2; }
			else if (((Label)sender).Name == "B4") { ButtonNum = 3; }
			else if (((Label)sender).Name == "B5") { ButtonNum = 4; }
			else if (((Label)sender).Name == "B6") { ButtonNum = 5; }
			else if (((Label)sender).Name == "WU") { ButtonNum = 6; }
			else if (((Label)sender).Name == "WD") { ButtonNum = 7; }

			//開視窗
            if (MainPage.Functions.ShowWindow(new ButtonAssBackGround(
            EEPROM.EEPROMAddress.ProfileData, ButtonNum),this))
			{ ApplyB.IsEnabled = true; OKB.IsEnabled = true; }

			//目前顯示與Fly不一致
			if (NowProfile != MainPage.Define.NowProfile)
			{
				// The editor received the ProfileData array itself, not a copy, and a true result
				// enables Apply and OK. If WndProc changed Define.NowProfile while the editor was
				// open, the matching radio is checked and NowProfile catches up.
				switch (MainPage.Define.NowProfile)
				{
					case 0: Profile1B.IsChecked = true; break;
					case 1: Profile2B.IsChecked = true; break;
					case 2: Profile3B.IsChecked = true; break;
					case 3: Profile4B.IsChecked = true; break;
					case 4: Profile5B.IsChecked = true; break;
				}
				NowProfile = MainPage.Define.NowProfile;
			}

			// Redraws all eight slot texts and the mode and link controls from ProfileData,
			// picking up whatever the editor changed.
			ShowDeviceSetting();
		}

		//滑鼠進入UP
		private void WU_MouseEnter(object sender, MouseEventArgs e)
		{
			// The wheel labels use their own on and off images plus the up or down line image.
			MainPage.LabelSet.BackGround((Label)sender, new Uri(
				"pack://application:,,,/Resources/VENTUSX/MSCROLLUON.png"), Color1);

			if (((Label)sender).Name == "WU") { MainPage.LabelSet.BackGround(MouseLine,
				new Uri("pack://application:,,,/Resources/VENTUSX/MButtonLineUp.png"), Color1); }
		}

		//滑鼠離開UP
		private void WU_MouseLeave(object sender, MouseEventArgs e)
		{
			MainPage.LabelSet.BackGround((Label)sender, new Uri(
				"pack://application:,,,/Resources/VENTUSX/MSCROLLUOFF.png"), Color1);
			MouseLine.Background = null;
		}

		//滑鼠進入DOWN
		private void WD_MouseEnter(object sender, MouseEventArgs e)
		{
			MainPage.LabelSet.BackGround((Label)sender, new Uri(
				"pack://application:,,,/Resources/VENTUSX/MSCROLLDON.png"), Color1);

			if (((Label)sender).Name == "WD") {	MainPage.LabelSet.BackGround(MouseLine,
				new Uri("pack://application:,,,/Resources/VENTUSX/MButtonLineDown.png"), Color1); }
		}

		//滑鼠離開WD
		private void WD_MouseLeave(object sender, MouseEventArgs e)
		{
			MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MSCROLLDOFF.png"), Color1);
			MouseLine.Background = null;
		}

		//滑鼠進入CloseB
		private void CloseB_MouseEnter(object sender, MouseEventArgs e)
		{
			// One hover handler serves these five labels and picks the image by name; an unlisted
			// name changes nothing.
			Label L = (Label)sender;
			if (L.Name == "CloseB") { MainPage.LabelSet.BackGround((Label)sender, new Uri(
				"pack://application:,,,/Resources/VENTUSX/CloseON.png"), Color1); }
			else if (L.Name == "HelpB") { MainPage.LabelSet.BackGround((Label)sender, new Uri(
				"pack://application:,,,/Resources/VENTUSX/HelpON.png"), Color1); }
			else if (L.Name == "WebB") { MainPage.LabelSet.BackGround((Label)sender, new Uri(
				"pack://application:,,,/Resources/VENTUSX/WebON.png"), Color1); }
			else if (L.Name == "RestoreB") { MainPage.LabelSet.BackGround((Label)sender, new Uri(
				"pack://application:,,,/Resources/VENTUSX/RestoreON.png"), Color1); }
			else if (L.Name == "Setting") { MainPage.LabelSet.BackGround((Label)sender, new Uri(
				"pack://application:,,,/Resources/Setting_D.png"), Color1); }
		}

		//滑鼠離開CloseB
		private void CloseB_MouseLeave(object sender, MouseEventArgs e)
		{
			Label L = (Label)sender;
			if (L.Name == "CloseB") { MainPage.LabelSet.BackGround((Label)sender, new Uri(
				"pack://application:,,,/Resources/VENTUSX/CloseOFF.png"), Color1); }
			else if (L.Name == "HelpB") { MainPage.LabelSet.BackGround((Label)sender, new Uri(
				"pack://application:,,,/Resources/VENTUSX/HelpOFF.png"), Color1); }
			else if (L.Name == "WebB") { MainPage.LabelSet.BackGround((Label)sender, new Uri(
				"pack://application:,,,/Resources/VENTUSX/WebOFF.png"), Color1); }
			else if (L.Name == "RestoreB") { MainPage.LabelSet.BackGround((Label)sender, new Uri(
				"pack://application:,,,/Resources/VENTUSX/RestoreOFF.png"), Color1); }
			else if (L.Name == "Setting") { MainPage.LabelSet.BackGround((Label)sender, new Uri(
				"pack://application:,,,/Resources/Setting_N.png"), Color1); }
		}

		//點擊Setting
		private void Setting_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Opens the language dialog modally. On true, Lan is set to -1, then to the old index,
			// then to the new one, so Lan_SelectionChanged runs even when they match. With old 0
			// and new 3 it runs three times: -1 selects no language but refreshes the texts, 0
			// applies index 0 again, and 3 applies the new one.
			Language LanP = new Language(); LanP.Owner = this; LanP.ShowDialog();
			if (LanP.DialogResult.Value == true)
			{
				int NewLan = MainPage.Functions.LanNumberReturn();
				int OldLan = Lan.SelectedIndex;
				Lan.SelectedIndex = -1; Lan.SelectedIndex = OldLan;
				Lan.SelectedIndex = NewLan;
				return;
			}
			// A cancelled dialog still re-selects the current index through -1, so the page texts
			// are applied again.
			int SelectLan = Lan.SelectedIndex;
			Lan.SelectedIndex = -1; Lan.SelectedIndex = SelectLan;
		}

		//滑鼠進入FileB
		private void FileB_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
		{
			// FileB swaps its images the other way round from the rest: the OFF image on enter and
			// the ON image on leave.
			Label L = (Label)sender;
			if (L.Name == "FileB") { MainPage.LabelSet.BackGround((Label)sender, new Uri(
				"pack://application:,,,/Resources/VENTUSX/FileOFF.png"), Color1); }
			else if (L.Name == "DeleteB") { MainPage.LabelSet.BackGround((Label)sender, new Uri(
				"pack://application:,,,/Resources/VENTUSX/deleteON.png"), Color1); }
			else if (L.Name == "CopyB") { MainPage.LabelSet.BackGround((Label)sender, new Uri(
				"pack://application:,,,/Resources/VENTUSX/copyON.png"), Color1); }
			else if (L.Name == "ImportB") { MainPage.LabelSet.BackGround((Label)sender, new Uri(
				"pack://application:,,,/Resources/VENTUSX/importON.png"), Color1); }
			else if (L.Name == "ExportB") { MainPage.LabelSet.BackGround((Label)sender, new Uri(
				"pack://application:,,,/Resources/VENTUSX/exportON.png"), Color1); }
		}

		//滑鼠離開FileB
		private void FileB_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
		{
			Label L = (Label)sender;
			if (L.Name == "FileB") { MainPage.LabelSet.BackGround((Label)sender, new Uri(
				"pack://application:,,,/Resources/VENTUSX/FileON.png"), Color1); }
			else if (L.Name == "DeleteB") { MainPage.LabelSet.BackGround((Label)sender, new Uri(
				"pack://application:,,,/Resources/VENTUSX/deleteOFF.png"), Color1); }
			else if (L.Name == "CopyB") { MainPage.LabelSet.BackGround((Label)sender, new Uri(
				"pack://application:,,,/Resources/VENTUSX/copyOFF.png"), Color1); }
			else if (L.Name == "ImportB") { MainPage.LabelSet.BackGround((Label)sender, new Uri(
				"pack://application:,,,/Resources/VENTUSX/importOFF.png"), Color1); }
			else if (L.Name == "ExportB") { MainPage.LabelSet.BackGround((Label)sender, new Uri(
				"pack://application:,,,/Resources/VENTUSX/exportOFF.png"), Color1); }
		}

		//滑鼠進入PerformaceB
		private void PerformaceB_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
		{ MainPage.LabelSet.BackGround((Label)sender, new Uri(
			"pack://application:,,,/Resources/VENTUSX/PerformaceON.png"), Color1); }

		//滑鼠離開PerformaceB
		private void PerformaceB_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
		{ MainPage.LabelSet.BackGround((Label)sender, new Uri(
			"pack://application:,,,/Resources/VENTUSX/PerformaceOFF.png"), Color1); }

		//滑鼠進入Profile1BT
		private void Profile1BT_MouseEnter(object sender, MouseEventArgs e)
		{
			// Hovering a profile checkbox highlights its radio rather than itself. The same
			// handler also serves ApplyB, CancelB and OKB, which highlight themselves.
			Control C = (Control)sender;
			if (C.Name == "Profile1BT") { MainPage.LabelSet.BackGround(Profile1B,
				new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png")); }
			else if (C.Name == "Profile2BT") { MainPage.LabelSet.BackGround(Profile2B,
				new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png")); }
			else if (C.Name == "Profile3BT") { MainPage.LabelSet.BackGround(Profile3B,
				new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png")); }
			else if (C.Name == "Profile4BT") { MainPage.LabelSet.BackGround(Profile4B,
				new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png")); }
			else if (C.Name == "Profile5BT") { MainPage.LabelSet.BackGround(Profile5B,
				new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png")); }
			
			if (C.Name == "ApplyB") { MainPage.LabelSet.BackGround(ApplyB,
				new Uri("pack://application:,,,/Resources/VENTUSXOP/MainApplyON.png"), Color1); }
			else if (C.Name == "CancelB") { MainPage.LabelSet.BackGround(CancelB,
				new Uri("pack://application:,,,/Resources/VENTUSXOP/MainCancelON.png"), Color1); }
			else if (C.Name == "OKB") { MainPage.LabelSet.BackGround(OKB,
				new Uri("pack://application:,,,/Resources/VENTUSXOP/MainOKON.png"), Color1); }
		}

		//滑鼠離開Profile1BT
		private void Profile1BT_MouseLeave(object sender, MouseEventArgs e)
		{
			Control C = (Control)sender;
			if (C.Name == "Profile1BT") { MainPage.LabelSet.BackGround(Profile1B,
				new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png")); }
			else if (C.Name == "Profile2BT") { MainPage.LabelSet.BackGround(Profile2B,
				new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png")); }
			else if (C.Name == "Profile3BT") { MainPage.LabelSet.BackGround(Profile3B,
				new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png")); }
			else if (C.Name == "Profile4BT") { MainPage.LabelSet.BackGround(Profile4B,
				new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png")); }
			else if (C.Name == "Profile5BT") { MainPage.LabelSet.BackGround(Profile5B,
				new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png")); }

			if (C.Name == "ApplyB") { MainPage.LabelSet.BackGround(ApplyB,
				new Uri("pack://application:,,,/Resources/VENTUSXOP/MainApplyOFF.png"), Color1); }
			else if (C.Name == "CancelB") { MainPage.LabelSet.BackGround(CancelB,
				new Uri("pack://application:,,,/Resources/VENTUSXOP/MainCancelOFF.png"), Color1); }
			else if (C.Name == "OKB") { MainPage.LabelSet.BackGround(OKB,
				new Uri("pack://application:,,,/Resources/VENTUSXOP/MainOKOFF.png"), Color1); }
		}

		//滑鼠左鍵按下CloseB
		private void CloseB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{ Hide(); }

		//Choose Profile#
		private void Profile1B_Checked(object sender, RoutedEventArgs e)
		{
			// Runs when a profile radio becomes checked, with ApplyB.IsEnabled as the
			// unsaved-changes flag. With changes pending, a warning is shown and the old radio is
			// checked again with NowProfile set to 5. Without pending changes, the chosen profile
			// is loaded if its enabled checkbox is ticked.
			Cursor = Cursors.Wait;

			if (ApplyB.IsEnabled == false)
			{
				// NowProfile is 5 only inside the revert branch below, so this is the nested call
				// made by re-checking the old radio. It re-enables ApplyB and restores NowProfile,
				// leaving the edited ProfileData untouched.
				if (NowProfile == 5)
				{ ApplyB.IsEnabled = true; NowProfile =
					MainPage.Define.NowProfile;
                    System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
					return; }

				// Equal values mean the user picked the radio. The profile is loaded only if its
				// checkbox is ticked, and the device is then told to switch with command byte 7.
				// For an unticked profile the current one is reloaded, and the switch below moves
				// the check back to it.
				if (NowProfile == MainPage.Define.NowProfile)
				{
					byte Pro = 0x00;
					bool ProfileLoaded = false;
					if (((RadioButton)sender).Name == "Profile1B")
					{ if (Profile1BT.IsChecked == true) {
							Pro = 0x00;
							MainPage.Define.NowProfile = 0x00;
							NowProfile = Pro;
							LoadProfileData(Pro);
							MainPage.Functions.SetFeature(
								new byte[4] { 0, 196, 7, Pro },
								MainPage.Define.MouseDevice, 9);
							ProfileLoaded = true;
						}
					}
					else if (((RadioButton)sender).Name == "Profile2B")
					{ if (Profile2BT.IsChecked == true) {
							Pro = 0x01;
							MainPage.Define.NowProfile = 0x01;
							NowProfile = Pro;
							LoadProfileData(Pro);
							MainPage.Functions.SetFeature(
								new byte[4] { 0, 196, 7, Pro },
								MainPage.Define.MouseDevice, 9);
							ProfileLoaded = true;
						}
					}
					else if (((RadioButton)sender).Name == "Profile3B")
					{ if (Profile3BT.IsChecked == true) {
							Pro = 0x02;
							MainPage.Define.NowProfile = 0x02;
							NowProfile = Pro;
							LoadProfileData(Pro);
							MainPage.Functions.SetFeature(
								new byte[4] { 0, 196, 7, Pro },
								MainPage.Define.MouseDevice, 9);
							ProfileLoaded = true;
						}
					}
					else if (((RadioButton)sender).Name == "Profile4B")
					{ if (Profile4BT.IsChecked == true) {
							Pro = 0x03;
							MainPage.Define.NowProfile = 0x03;
							NowProfile = Pro;
							LoadProfileData(Pro);
							MainPage.Functions.SetFeature(
								new byte[4] { 0, 196, 7, Pro },
								MainPage.Define.MouseDevice, 9);
							ProfileLoaded = true;
						}
					}
					else if (((RadioButton)sender).Name == "Profile5B")
					{ if (Profile5BT.IsChecked == true) {
							Pro = 0x04;
							MainPage.Define.NowProfile = 0x04;
							NowProfile = Pro;
							LoadProfileData(Pro);
							MainPage.Functions.SetFeature(
								new byte[4] { 0, 196, 7, Pro },
								MainPage.Define.MouseDevice, 9);
							ProfileLoaded = true;
						}
					}

					if (ProfileLoaded == false)
					{ LoadProfileData((byte)NowProfile); }
				}
				else
				{ NowProfile = MainPage.Define.NowProfile;
					// A different value means MainPage.Define.NowProfile changed elsewhere, for
					// example in WndProc. The window adopts it and loads that profile without
					// sending a switch command.
					LoadProfileData(MainPage.Define.NowProfile); }
			}
			else
			{
				//啟動訊息
				if (MainPage.Functions.ShowPopOneWindow(
				 "Warning!",
				 "Please save the setting by each individual game profile", this))
                { ApplyB.IsEnabled = false;
                // ApplyB was just disabled so that the nested Checked call takes the NowProfile ==
                // 5 path. Checking the old radio unchecks the one just chosen.
                switch (NowProfile)
                {
                    case 0:
                        NowProfile = 5;
                        Profile1B.IsChecked = true;
                        break;
                    case 1:
                        NowProfile = 5;
                        Profile2B.IsChecked = true;
                        break;
                    case 2:
                        NowProfile = 5;
                        Profile3B.IsChecked = true;
                        break;
                    case 3:
                        NowProfile = 5;
                        Profile4B.IsChecked = true;
                        break;
                    case 4:
                        NowProfile = 5;
                        Profile5B.IsChecked = true;
                        break;
                }
				return; }
			}

			//switchProfile
			switch (NowProfile)
			{
				// Keeps the checked radio in step with NowProfile after a load; a radio that is
				// already checked raises no new event.
				case 0: Profile1B.IsChecked = true; break;
				case 1: Profile2B.IsChecked = true; break;
				case 2: Profile3B.IsChecked = true; break;
				case 3: Profile4B.IsChecked = true; break;
				case 4: Profile5B.IsChecked = true; break;
			}

			// Redraws the page from the ProfileData the load left behind.
			ShowDeviceSetting();
			Cursor = null;
		}

		/// <summary>
		/// Saves the shown profile to the per-profile cache, to the .pf file chosen by the list
		/// selection, and to the device. When savemacro is set, each macro whose slot type is 0x06
		/// is sent first, then the 78-byte settings packet. sender decides whether the window
		/// hides, and at the end the list is rebuilt and Apply and OK are disabled.
		/// </summary>
		private void WriteProfileData(object sender, bool savemacro)
		{
			Cursor = Cursors.Wait;

			// Packet for the device: bytes 0 to 3 become the header and checksum further down, and
			// bytes 4 to 77 copy ProfileData.
			byte[] TempData=new byte[78];

			//複製
			for (int i = 4; i < 78; i++) { TempData[i] =
				EEPROM.EEPROMAddress.ProfileData[i]; }
			// Overwrites the cache of the shown profile, which LoadProfileData created on its
			// first load, so a later visit shows these values.
			if (NowProfile == 0) { for (int i = 0; EEPROM.EEPROMAddress.ProfileData.Length > i; i++)
				{ EEPROM.EEPROMAddress.Profile1Data[i] = EEPROM.EEPROMAddress.ProfileData[i];} }
			if (NowProfile == 1) { for (int i = 0; EEPROM.EEPROMAddress.ProfileData.Length > i; i++)
				{ EEPROM.EEPROMAddress.Profile2Data[i] = EEPROM.EEPROMAddress.ProfileData[i];} }
			if (NowProfile == 2) { for (int i = 0; EEPROM.EEPROMAddress.ProfileData.Length > i; i++)
				{ EEPROM.EEPROMAddress.Profile3Data[i] = EEPROM.EEPROMAddress.ProfileData[i];} }
			if (NowProfile == 3) { for (int i = 0; EEPROM.EEPROMAddress.ProfileData.Length > i; i++)
				{ EEPROM.EEPROMAddress.Profile4Data[i] = EEPROM.EEPROMAddress.ProfileData[i];} }
			if (NowProfile == 4) { for (int i = 0; EEPROM.EEPROMAddress.ProfileData.Length > i; i++)
				{ EEPROM.EEPROMAddress.Profile5Data[i] = EEPROM.EEPROMAddress.ProfileData[i];} }
			
			// In the image, file offset equals data index + 2: bytes 6 to 66 receive
			// ProfileData[4..64], 61 bytes in all.
			for (int i = 6; i < 6 + 61; i++) { ProfileAllData[i] =
				EEPROM.EEPROMAddress.ProfileData[i - 2]; }

			// The name is stored twice, each copy after its own length byte: 87 then 88 to 133,
			// and 134 then 135 to 180.
			ProfileAllData[87] = EEPROM.EEPROMAddress.PL;
			ProfileAllData[134] = EEPROM.EEPROMAddress.PL;

			for (int i = 88; i < 88 + 46; i++) { ProfileAllData[i] =
				EEPROM.EEPROMAddress.ProfileName[i - 88]; }
			for (int i = 135; i < 135 + 46; i++) { ProfileAllData[i] =
				EEPROM.EEPROMAddress.ProfileName[i - 135]; }

			// Macro n (1 to 8) fills bytes 181 + 240(n - 1) to 180 + 240n, so macro 8 ends at byte
			// 2100, the last of the 2101.
			for (int i = 181; i < 181 + 240; i++) { ProfileAllData[i] =
				EEPROM.EEPROMAddress.ProfileMacro1[i - 181]; }
			for (int i = (181 + 240); i < (181 + 240 + 240); i++) { ProfileAllData[i] =
				EEPROM.EEPROMAddress.ProfileMacro2[i - 181 - 240]; }
			for (int i = (181 + 240 * 2); i < (181 + 240 * 2 + 240); i++) { ProfileAllData[i] =
				EEPROM.EEPROMAddress.ProfileMacro3[i - 181 - 240 * 2]; }
			for (int i = (181 + 240 * 3); i < (181 + 240 * 3 + 240); i++) { ProfileAllData[i] =
				EEPROM.EEPROMAddress.ProfileMacro4[i - 181 - 240 * 3]; }
			for (int i = (181 + 240 * 4); i < (181 + 240 * 4 + 240); i++) { ProfileAllData[i] =
				EEPROM.EEPROMAddress.ProfileMacro5[i - 181 - 240 * 4]; }
			for (int i = (181 + 240 * 5); i < (181 + 240 * 5 + 240); i++) { ProfileAllData[i] =
				EEPROM.EEPROMAddress.ProfileMacro6[i - 181 - 240 * 5]; }
			for (int i = (181 + 240 * 6); i < (181 + 240 * 6 + 240); i++) { ProfileAllData[i] =
				EEPROM.EEPROMAddress.ProfileMacro7[i - 181 - 240 * 6]; }
			// After the last macro the image is written whole, to the selected item's ToolTip path
			// or, with no selection, to ProTextBox's text, replacing any file of that name.
			for (int i = (181 + 240 * 7); i < (181 + 240 * 7 + 240); i++) { ProfileAllData[i] =
				EEPROM.EEPROMAddress.ProfileMacro8[i - 181 - 240 * 7]; }

			//F檔
			if (ProfileList.SelectedIndex < 0)
			{ File.WriteAllBytes(ProfileFolder + ProTextBox.Text +
				".pf", ProfileAllData); }
			else
			{ File.WriteAllBytes(ProfileFolder +
				((ComboBoxItem)ProfileList.Items[
				ProfileList.SelectedIndex]).ToolTip + ".pf", ProfileAllData); }

			#region SaveMacro
			// Only ProfileList_SelectionChanged passes true here; Apply and the restore path send
			// the settings packet alone.
			if (savemacro)
			{
				// Macro packet: 0x04, 0x1A, the profile index, a checksum byte, then the 240 macro
				// bytes, 244 in all.
				byte[] TempMacro = new byte[244];
				TempMacro[0] = 0x04;
				TempMacro[1] = 0x1A;
				TempMacro[2] = MainPage.Define.NowProfile;
				byte Xor = 00;

				// A slot's macro is sent only when its type byte, ProfileData[27 + 5n] for slot n,
				// is 0x06.
				if (EEPROM.EEPROMAddress.ProfileData[27] == 0x06)
				{
					//存巨集
					for (int i = 4; i < 4 + 240; i++)
					{ TempMacro[i] = EEPROM.EEPROMAddress.ProfileMacro1[i - 4]; }
					// The checksum makes the 240 bytes plus byte 3 sum to zero modulo 256. The
					// byte sum wraps, and a nonzero sum s becomes 256 - s: s = 0x30 gives 0xD0,
					// and 0x30 + 0xD0 = 0x100.
					for (int i = 4; i < 4 + 240; i++)
					{ Xor += TempMacro[i]; }
					if (Convert.ToInt16(Xor) != 0)
					{ Xor = Convert.ToByte(0xFF - Xor + 0x01); }
					TempMacro[3] = Convert.ToByte(Xor);
					
					// The select command carries profile × 8 + slot, since 0x0D - 5 is 8: profile
					// 2 slot 0 gives 16, and slot 3 of the same profile gives 19. DelayTime(300)
					// separates it from the data packet that follows.
					MainPage.Functions.SetFeature(
						new byte[5] { 0, 196, 11, (byte)(MainPage.Define.NowProfile * (0x0D - 5)), 1 },
						MainPage.Define.MouseDevice, 9);
					MainPage.Functions.DelayTime(300);
					MainPage.Functions.HIDSetFeature(TempMacro,
						MainPage.Define.HIDDevice, MainPage.Define.MouseDevice,
						2049 + 4, 0x04, 0x01, 2049 + 4, 500);
				}

				// The other slots repeat the same steps, resetting the header bytes and the
				// checksum and adding their slot number to the index.
				if (EEPROM.EEPROMAddress.ProfileData[32] == 0x06)
				{
					TempMacro[0] = 0x04; TempMacro[1] = 0x1A; Xor = 00;
					//存巨集
					for (int i = 4; i < 4 + 240; i++)
					{ TempMacro[i] = EEPROM.EEPROMAddress.ProfileMacro2[i - 4]; }
					for (int i = 4; i < 4 + 240; i++)
					{ Xor += TempMacro[i]; }
					if (Convert.ToInt16(Xor) != 0)
					{ Xor = Convert.ToByte(0xFF - Xor + 0x01); }
					TempMacro[3] = Convert.ToByte(Xor);

					MainPage.Functions.SetFeature(
						new byte[5] { 0, 196, 11, (byte)(0x01 + MainPage.Define.NowProfile * (0x0D - 5)), 1 },
						MainPage.Define.MouseDevice, 9);
					MainPage.Functions.DelayTime(300);
					MainPage.Functions.HIDSetFeature(TempMacro,
						MainPage.Define.HIDDevice, MainPage.Define.MouseDevice,
						2049 + 4, 0x04, 0x01, 2049 + 4, 500);
				}

				if (EEPROM.EEPROMAddress.ProfileData[37] == 0x06)
				{
					TempMacro[0] = 0x04; TempMacro[1] = 0x1A; Xor = 00;
					//存巨集
					for (int i = 4; i < 4 + 240; i++)
					{ TempMacro[i] = EEPROM.EEPROMAddress.ProfileMacro3[i - 4]; }
					for (int i = 4; i < 4 + 240; i++)
					{ Xor += TempMacro[i]; }
					if (Convert.ToInt16(Xor) != 0)
					{ Xor = Convert.ToByte(0xFF - Xor + 0x01); }
					TempMacro[3] = Convert.ToByte(Xor);

					MainPage.Functions.SetFeature(
						new byte[5] { 0, 196, 11, (byte)(0x02 + MainPage.Define.NowProfile * (0x0D - 5)), 1 },
						MainPage.Define.MouseDevice, 9);
					MainPage.Functions.DelayTime(300);
					MainPage.Functions.HIDSetFeature(TempMacro,
						MainPage.Define.HIDDevice, MainPage.Define.MouseDevice,
						2049 + 4, 0x04, 0x01, 2049 + 4, 500);
				}

				if (EEPROM.EEPROMAddress.ProfileData[42] == 0x06)
				{
					TempMacro[0] = 0x04; TempMacro[1] = 0x1A; Xor = 00;
					//存巨集
					for (int i = 4; i < 4 + 240; i++)
					{ TempMacro[i] = EEPROM.EEPROMAddress.ProfileMacro4[i - 4]; }
					for (int i = 4; i < 4 + 240; i++)
					{ Xor += TempMacro[i]; }
					if (Convert.ToInt16(Xor) != 0)
					{ Xor = Convert.ToByte(0xFF - Xor + 0x01); }
					TempMacro[3] = Convert.ToByte(Xor);

					MainPage.Functions.SetFeature(
						new byte[5] { 0, 196, 11, (byte)(0x03 + MainPage.Define.NowProfile * (0x0D - 5)), 1 },
						MainPage.Define.MouseDevice, 9);
					MainPage.Functions.DelayTime(300);
					MainPage.Functions.HIDSetFeature(TempMacro,
						MainPage.Define.HIDDevice, MainPage.Define.MouseDevice,
						2049 + 4, 0x04, 0x01, 2049 + 4, 500);
				}

				if (EEPROM.EEPROMAddress.ProfileData[47] == 0x06)
				{
					TempMacro[0] = 0x04; TempMacro[1] = 0x1A; Xor = 00;
					//存巨集
					for (int i = 4; i < 4 + 240; i++)
					{ TempMacro[i] = EEPROM.EEPROMAddress.ProfileMacro5[i - 4]; }
					for (int i = 4; i < 4 + 240; i++)
					{ Xor += TempMacro[i]; }
					if (Convert.ToInt16(Xor) != 0)
					{ Xor = Convert.ToByte(0xFF - Xor + 0x01); }
					TempMacro[3] = Convert.ToByte(Xor);

					MainPage.Functions.SetFeature(
						new byte[5] { 0, 196, 11, (byte)(0x04 + MainPage.Define.NowProfile * (0x0D - 5)), 1 },
						MainPage.Define.MouseDevice, 9);
					MainPage.Functions.DelayTime(300);
					MainPage.Functions.HIDSetFeature(TempMacro,
						MainPage.Define.HIDDevice, MainPage.Define.MouseDevice,
						2049 + 4, 0x04, 0x01, 2049 + 4, 500);
				}

				if (EEPROM.EEPROMAddress.ProfileData[52] == 0x06)
				{
					TempMacro[0] = 0x04; TempMacro[1] = 0x1A; Xor = 00;
					//存巨集
					for (int i = 4; i < 4 + 240; i++)
					{ TempMacro[i] = EEPROM.EEPROMAddress.ProfileMacro6[i - 4]; }
					for (int i = 4; i < 4 + 240; i++)
					{ Xor += TempMacro[i]; }
					if (Convert.ToInt16(Xor) != 0)
					{ Xor = Convert.ToByte(0xFF - Xor + 0x01); }
					TempMacro[3] = Convert.ToByte(Xor);

					MainPage.Functions.SetFeature(
						new byte[5] { 0, 196, 11, (byte)(0x05 + MainPage.Define.NowProfile * (0x0D - 5)), 1 },
						MainPage.Define.MouseDevice, 9);
					MainPage.Functions.DelayTime(300);
					MainPage.Functions.HIDSetFeature(TempMacro,
						MainPage.Define.HIDDevice, MainPage.Define.MouseDevice,
						2049 + 4, 0x04, 0x01, 2049 + 4, 500);
				}

				if (EEPROM.EEPROMAddress.ProfileData[57] == 0x06)
				{
					TempMacro[0] = 0x04; TempMacro[1] = 0x1A; Xor = 00;
					//存巨集
					for (int i = 4; i < 4 + 240; i++)
					{ TempMacro[i] = EEPROM.EEPROMAddress.ProfileMacro7[i - 4]; }
					for (int i = 4; i < 4 + 240; i++)
					{ Xor += TempMacro[i]; }
					if (Convert.ToInt16(Xor) != 0)
					{ Xor = Convert.ToByte(0xFF - Xor + 0x01); }
					TempMacro[3] = Convert.ToByte(Xor);

					MainPage.Functions.SetFeature(
						new byte[5] { 0, 196, 11, (byte)(0x06 + MainPage.Define.NowProfile * (0x0D - 5)), 1 },
						MainPage.Define.MouseDevice, 9);
					MainPage.Functions.DelayTime(300);
					MainPage.Functions.HIDSetFeature(TempMacro,
						MainPage.Define.HIDDevice, MainPage.Define.MouseDevice,
						2049 + 4, 0x04, 0x01, 2049 + 4, 500);
				}

				if (EEPROM.EEPROMAddress.ProfileData[62] == 0x06)
				{
					TempMacro[0] = 0x04; TempMacro[1] = 0x1A; Xor = 00;
					//存巨集
					for (int i = 4; i < 4 + 240; i++)
					{ TempMacro[i] = EEPROM.EEPROMAddress.ProfileMacro8[i - 4]; }
					for (int i = 4; i < 4 + 240; i++)
					{ Xor += TempMacro[i]; }
					if (Convert.ToInt16(Xor) != 0)
					{ Xor = Convert.ToByte(0xFF - Xor + 0x01); }
					TempMacro[3] = Convert.ToByte(Xor);

					MainPage.Functions.SetFeature(
						new byte[5] { 0, 196, 11, (byte)(0x07 + MainPage.Define.NowProfile * (0x0D - 5)), 1 },
						MainPage.Define.MouseDevice, 9);
					MainPage.Functions.DelayTime(300);
					MainPage.Functions.HIDSetFeature(TempMacro,
						MainPage.Define.HIDDevice, MainPage.Define.MouseDevice,
						2049 + 4, 0x04, 0x01, 2049 + 4, 500);
				}
			}
			#endregion

			#region W EE
			// Settings packet header: 0x05, 0x1A and the profile index, then the checksum over
			// bytes 4 to 77, worked out as for the macros.
			TempData[0] = 0x05;
			TempData[1] = 0x1A;
			TempData[2] = (byte)NowProfile;
			byte Sum = 00;

			for (int i = 4; i < 78; i++) { Sum += TempData[i]; }
			if (Convert.ToInt16(Sum) != 0)
			{ Sum = Convert.ToByte(0xFF - Sum + 0x01); }
			TempData[3] = Convert.ToByte(Sum);

			// A select command carrying NowProfile and a last byte of 0x01 precedes the data,
			// followed by the same wait.
			MainPage.Functions.SetFeature(
				new byte[5] { 0, 196, 0x0C, (byte)NowProfile, 0x01 },
				MainPage.Define.MouseDevice, 9);
			MainPage.Functions.DelayTime(300);

			// Every branch sends the same packet; only OKB hides the window afterwards.
			if (((Label)sender).Name == "ApplyB")
			{
				MainPage.Functions.HIDSetFeature(
					TempData, MainPage.Define.HIDDevice, MainPage.Define.MouseDevice,
					78, 0, 0x01, 78, 150);
			}
			else if (((Label)sender).Name == "OKB")
			{
				MainPage.Functions.HIDSetFeature(
					TempData, MainPage.Define.HIDDevice, MainPage.Define.MouseDevice,
					78, 0, 0x01, 78, 150);
				Hide();
			}
			else
			{
				MainPage.Functions.HIDSetFeature(
					TempData, MainPage.Define.HIDDevice, MainPage.Define.MouseDevice,
					78, 0, 0x01, 78, 150);
			}
			#endregion

			// The command {0, 196, 0} follows the data here, as it also does in RestoreB.
			// ListProfile then picks up a newly written file name and reselects the entry that
			// matches ProTextBox.
			MainPage.Functions.SetFeature(
				new byte[3] { 0, 196, 0x00 }, MainPage.Define.MouseDevice, 9);
			ListProfile();
			// Everything has been saved, so the unsaved-changes flag that Profile1B_Checked reads
			// is cleared.
			ApplyB.IsEnabled = false;
			OKB.IsEnabled = false;
			Cursor = null;
		}

		//點擊ApplyB
		private void ApplyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Apply saves the settings but not the macros; only ProfileList_SelectionChanged asks
			// WriteProfileData for the macros.
			WriteProfileData(sender,false);
		}

		/// <summary>
		/// Handles both mode radios. BattleB asks for confirmation unless bytes 23 and 25 are
		/// already 3, then sets both to 3 and sends each at once; a refusal checks NormalB, which
		/// re-enters this handler. NormalB moves byte 23 from 2 or 3 to 2 and byte 25 from 1 or 3
		/// to 1, sending only the bytes it changes.
		/// </summary>
		private void BattleB_Checked(object sender, RoutedEventArgs e)
		{
			if (((RadioButton)sender).Name == "BattleB")
			{
				if (EEPROM.EEPROMAddress.ProfileData[23] != 3 ||
					EEPROM.EEPROMAddress.ProfileData[25] != 3)
				{
					if (MainPage.Functions.ShowPopWindow(
						"Warning!",
						"When switched to battle mode, the illumination effects will change according to the clicking frequency", this))
					{
						EEPROM.EEPROMAddress.ProfileData[23] = 3;
						EEPROM.EEPROMAddress.ProfileData[25] = 3;
						MainPage.Functions.SetFeature(
							new byte[6] { 0, 196, 15, 0x00, 0x13, EEPROM.EEPROMAddress.ProfileData[23] },
							MainPage.Define.MouseDevice, 9);
						MainPage.Functions.SetFeature(
							new byte[6] { 0, 196, 15, 0x00, 0x15, EEPROM.EEPROMAddress.ProfileData[25] },
							MainPage.Define.MouseDevice, 9);

					}
					else
					{ NormalB.IsChecked = true; }
				}
			}
			else if (((RadioButton)sender).Name == "NormalB")
			{
				if (EEPROM.EEPROMAddress.ProfileData[23] == 2 ||
					EEPROM.EEPROMAddress.ProfileData[23] == 3)
				{
					EEPROM.EEPROMAddress.ProfileData[23] = 2;
					MainPage.Functions.SetFeature(
						new byte[6] { 0, 196, 15, 0x00, 0x13, EEPROM.EEPROMAddress.ProfileData[23] },
						MainPage.Define.MouseDevice, 9);
				}
				if (EEPROM.EEPROMAddress.ProfileData[25] == 1 ||
					EEPROM.EEPROMAddress.ProfileData[25] == 3)
				{
					EEPROM.EEPROMAddress.ProfileData[25] = 1;
					MainPage.Functions.SetFeature(
						new byte[6] { 0, 196, 15, 0x00, 0x15, EEPROM.EEPROMAddress.ProfileData[25] },
						MainPage.Define.MouseDevice, 9);
				}
			}
			// Apply and OK are enabled on every call, also after a refused switch to battle mode,
			// because the re-entered NormalB call reaches this line too.
			ApplyB.IsEnabled = true;
			OKB.IsEnabled = true;
		}

		//光效調整
		private void LightOptionB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// LightOption receives the ProfileData array itself. A true result marks unsaved
			// changes, and the re-sync below follows a profile change that WndProc made while the
			// window was open.
			if (MainPage.Functions.ShowWindow(new LightOption(
				EEPROM.EEPROMAddress.ProfileData),this))
			{ ApplyB.IsEnabled = true; OKB.IsEnabled = true; }

			//目前顯示與Fly不一致
			if (NowProfile != MainPage.Define.NowProfile)
			{
				switch (MainPage.Define.NowProfile)
				{
					case 0: Profile1B.IsChecked = true; break;
					case 1: Profile2B.IsChecked = true; break;
					case 2: Profile3B.IsChecked = true; break;
					case 3: Profile4B.IsChecked = true; break;
					case 4: Profile5B.IsChecked = true; break;
				}
				NowProfile = MainPage.Define.NowProfile;
			}
		}

		//效能調整
		private void PerformaceB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Define.NowProfile is aligned with NowProfile before the window opens, so only a
			// change made while it is open triggers the re-sync below.
			MainPage.Define.NowProfile = (byte)NowProfile;

			if (MainPage.Functions.ShowWindow(new Performace(
				EEPROM.EEPROMAddress.ProfileData), this))
			{ ApplyB.IsEnabled = true; OKB.IsEnabled = true; }

			//目前顯示與Fly不一致
			if (NowProfile != MainPage.Define.NowProfile)
			{
				switch (MainPage.Define.NowProfile)
				{
					case 0: Profile1B.IsChecked = true; break;
					case 1: Profile2B.IsChecked = true; break;
					case 2: Profile3B.IsChecked = true; break;
					case 3: Profile4B.IsChecked = true; break;
					case 4: Profile5B.IsChecked = true; break;
				}
				NowProfile = MainPage.Define.NowProfile;
			}
		}

		//OFF設定
		private void Profile1BT_Checked(object sender, RoutedEventArgs e)
		{
			// Sets this checkbox's character in ProfileOFF to 1, keeping the other four, and
			// writes the mask to the device. For "00000101" and Profile2BT, "000" + "001" + "1" +
			// "1" gives "00000111", which is sent as 7. switchProfile then re-checks the radio for
			// NowProfile.
			Control C = (Control)sender;
			if (C.Name == "Profile1BT") { ProfileOFF = "000" + ProfileOFF.Substring(3, 4) + "1"; }
			else if (C.Name == "Profile2BT") { ProfileOFF = "000" + ProfileOFF.Substring(3, 3) + "1" + ProfileOFF.Substring(7, 1); }
			else if (C.Name == "Profile3BT") { ProfileOFF = "000" + ProfileOFF.Substring(3, 2) + "1" + ProfileOFF.Substring(6, 2); }
			else if (C.Name == "Profile4BT") { ProfileOFF = "000" + ProfileOFF.Substring(3, 1) + "1" + ProfileOFF.Substring(5, 3); }
			else if (C.Name == "Profile5BT") { ProfileOFF = "000" + ProfileOFF.Substring(3, 0) + "1" + ProfileOFF.Substring(4, 4); }
			// Command 0xDE with 0x18 writes the byte that the constructor reads with 0xDF and
			// 0x18; the four-byte 0xC4 command follows it.
			MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDE, 0x18, 0x00, Convert.ToByte(ProfileOFF, 2) }
				, MainPage.Define.MouseDevice, 9);
			MainPage.Functions.SetFeature(new byte[4] { 0x00, 0xC4, 0x00, 0x00 }, MainPage.Define.MouseDevice, 9);
			switchProfile();
		}

		//OFF設定
		private void Profile1BT_Unchecked(object sender, RoutedEventArgs e)
		{
			// Refuses to clear the last enabled profile. Among the five profile characters, more
			// than three zeros means only this one is still 1, so the box is ticked again and
			// nothing is sent.
			CheckBox CB = (CheckBox)sender;
			if (ProfileOFF.Substring(3, 5).Replace("1", "").Length > 3)
			{ CB.IsChecked = true; return; }

			// Same character rebuild as Profile1BT_Checked, with 0 for this profile.
			if (CB.Name == "Profile1BT") { ProfileOFF = "000" + ProfileOFF.Substring(3, 4) + "0"; }
			else if (CB.Name == "Profile2BT") { ProfileOFF = "000" + ProfileOFF.Substring(3, 3) + "0" + ProfileOFF.Substring(7, 1); }
			else if (CB.Name == "Profile3BT") { ProfileOFF = "000" + ProfileOFF.Substring(3, 2) + "0" + ProfileOFF.Substring(6, 2); }
			else if (CB.Name == "Profile4BT") { ProfileOFF = "000" + ProfileOFF.Substring(3, 1) + "0" + ProfileOFF.Substring(5, 3); }
			else if (CB.Name == "Profile5BT") { ProfileOFF = "000" + ProfileOFF.Substring(3, 0) + "0" + ProfileOFF.Substring(4, 4); }
			MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDE, 0x18, 0x00, Convert.ToByte(ProfileOFF, 2) }
				, MainPage.Define.MouseDevice, 9);
			MainPage.Functions.SetFeature(new byte[4] { 0x00, 0xC4, 0x00, 0x00 }, MainPage.Define.MouseDevice, 9);
			//跳選擇的
			if (Profile1BT.IsChecked == false && NowProfile == 0)
			{
				// When the profile just disabled is the one shown, the lowest-numbered profile
				// still enabled has its radio checked, which raises that radio's Checked event.
				if (Profile2BT.IsChecked == true)
				{ Profile2B.IsChecked = true; }
				else if (Profile3BT.IsChecked == true)
				{ Profile3B.IsChecked = true; }
				else if (Profile4BT.IsChecked == true)
				{ Profile4B.IsChecked = true; }
				else if (Profile5BT.IsChecked == true)
				{ Profile5B.IsChecked = true; }
			}
			else if (Profile2BT.IsChecked == false && NowProfile == 1)
			{
				if (Profile1BT.IsChecked == true)
				{ Profile1B.IsChecked = true; }
				else if (Profile3BT.IsChecked == true)
				{ Profile3B.IsChecked = true; }
				else if (Profile4BT.IsChecked == true)
				{ Profile4B.IsChecked = true; }
				else if (Profile5BT.IsChecked == true)
				{ Profile5B.IsChecked = true; }
			}
			else if (Profile3BT.IsChecked == false && NowProfile == 2)
			{
				if (Profile1BT.IsChecked == true)
				{ Profile1B.IsChecked = true; }
				else if (Profile2BT.IsChecked == true)
				{Profile2B.IsChecked = true; }
				else if (Profile4BT.IsChecked == true)
				{ Profile4B.IsChecked = true; }
				else if (Profile5BT.IsChecked == true)
				{ Profile5B.IsChecked = true; }
			}
			else if (Profile4BT.IsChecked == false && NowProfile == 3)
			{
				if (Profile1BT.IsChecked == true)
				{ Profile1B.IsChecked = true; }
				else if (Profile2BT.IsChecked == true)
				{ Profile2B.IsChecked = true; }
				else if (Profile3BT.IsChecked == true)
				{ Profile3B.IsChecked = true; }
				else if (Profile5BT.IsChecked == true)
				{ Profile5B.IsChecked = true; }
			}
			else if (Profile5BT.IsChecked == false && NowProfile == 4)
			{
				if (Profile1BT.IsChecked == true)
				{ Profile1B.IsChecked = true; }
				else if (Profile2BT.IsChecked == true)
				{ Profile2B.IsChecked = true; }
				else if (Profile3BT.IsChecked == true)
				{ Profile3B.IsChecked = true; }
				else if (Profile4BT.IsChecked == true)
				{ Profile4B.IsChecked = true; }
			}
		}

		//點擊HelpB
		private void HelpB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// The help page is opened by a path under the program folder. A missing file or no
			// handler raises a SystemException-derived error, and it is ignored.
			try
			{ Process.Start(System.Windows.Forms.Application.StartupPath + @"\VENTUS X\Help\QIG_en.html"); }
			catch (SystemException) { }
		}

		//點擊WebB
		private void WebB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{ Process.Start("http://my.vendor.example/"); }

		//點擊RestoreB
		private void RestoreB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Nothing changes unless the warning is confirmed.
			if (MainPage.Functions.ShowPopWindow(
				"Warning!",
				"Press ''OK'' and the device will be reset to the original default, all settings will be lost", this) == false) return;

			Cursor = Cursors.Wait;

			// Bytes 4 to 64 of ProfileData and of the shown profile's cache take the first 61
			// bytes of the _321EEPROM resource; bytes 65 to 77 keep their values.
			switch (NowProfile)
			{
				case 0:
					for (int i = 4; i < (64 + 1); i++)
					{
						EEPROM.EEPROMAddress.ProfileData[i] =
							PritaTix.Properties.Resources._321EEPROM[i - 4];
						EEPROM.EEPROMAddress.Profile1Data[i] =
							EEPROM.EEPROMAddress.ProfileData[i];
					}
					break;
				case 1:
					for (int i = 4; i < (64 + 1); i++)
					{
						EEPROM.EEPROMAddress.ProfileData[i] =
							PritaTix.Properties.Resources._321EEPROM[i - 4];
						EEPROM.EEPROMAddress.Profile2Data[i] =
							EEPROM.EEPROMAddress.ProfileData[i];
					}
					break;
				case 2:
					for (int i = 4; i < (64 + 1); i++)
					{
						EEPROM.EEPROMAddress.ProfileData[i] =
							PritaTix.Properties.Resources._321EEPROM[i - 4];
						EEPROM.EEPROMAddress.Profile3Data[i] =
							EEPROM.EEPROMAddress.ProfileData[i];
					}
					break;
				case 3:
					for (int i = 4; i < (64 + 1); i++)
					{
						EEPROM.EEPROMAddress.ProfileData[i] =
							PritaTix.Properties.Resources._321EEPROM[i - 4];
						EEPROM.EEPROMAddress.Profile4Data[i] =
							EEPROM.EEPROMAddress.ProfileData[i];
					}
					break;
				case 4:
					for (int i = 4; i < (64 + 1); i++)
					{
						EEPROM.EEPROMAddress.ProfileData[i] =
							PritaTix.Properties.Resources._321EEPROM[i - 4];
						EEPROM.EEPROMAddress.Profile5Data[i] =
							EEPROM.EEPROMAddress.ProfileData[i];
					}
					break;
			}

			// Passing ApplyB makes WriteProfileData send the settings without macros and without
			// hiding the window. The page is then redrawn from the restored data.
			WriteProfileData(ApplyB, false);
			MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x00 }, MainPage.Define.MouseDevice, 9);
			ShowDeviceSetting();
			Cursor = null;
		}

		//點擊LinkToPB
		private void LinkToPB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			//獲取選擇值
			string[] SelectR;

			//紀錄連結程模組引路徑
			Microsoft.Win32.RegistryKey Hkcu = Microsoft.Win32.Registry.CurrentUser;
			Hkcu = Hkcu.OpenSubKey("Software", true); Hkcu = Hkcu.CreateSubKey("PelbeRex");
			Hkcu = Microsoft.Win32.Registry.CurrentUser;
			Hkcu = Hkcu.OpenSubKey("Software", true); Hkcu = Hkcu.OpenSubKey("PelbeRex", true);
			Hkcu = Hkcu.CreateSubKey("GAMING MOUSE");
			Hkcu = Microsoft.Win32.Registry.CurrentUser;
			Hkcu = Hkcu.OpenSubKey("Software", true); Hkcu = Hkcu.OpenSubKey("PelbeRex", true);
			Hkcu = Hkcu.OpenSubKey("GAMING MOUSE", true); Hkcu = Hkcu.CreateSubKey(MainPage.Define.ModelName);
			Hkcu = Microsoft.Win32.Registry.CurrentUser;
			Hkcu = Hkcu.OpenSubKey("Software", true); Hkcu = Hkcu.OpenSubKey("PelbeRex", true);
			Hkcu = Hkcu.OpenSubKey("GAMING MOUSE", true); Hkcu = Hkcu.OpenSubKey(MainPage.Define.ModelName, true);
			// Whatever the third element of SelectLinkFile's result holds, an empty string
			// included, is stored as this profile's link name.
			SelectR = MainPage.WinFormControls.SelectLinkFile(true);
			switch (NowProfile)
			{
				case 0: Hkcu.SetValue("Profile0LinkName", SelectR[2]); break;
				case 1: Hkcu.SetValue("Profile1LinkName", SelectR[2]); break;
				case 2: Hkcu.SetValue("Profile2LinkName", SelectR[2]); break;
				case 3: Hkcu.SetValue("Profile3LinkName", SelectR[2]); break;
				case 4: Hkcu.SetValue("Profile4LinkName", SelectR[2]); break;
			}

			// Setting LinkB to the opposite state first makes sure LinkB_Checked or
			// LinkB_Unchecked runs and rewrites the flag, even when LinkB already had the final
			// state.
			if (SelectR[2] != "")
			{
				LinkB.IsChecked = false;
				LinkB.IsChecked = true;
			}
			else
			{
				LinkB.IsChecked = true;
				LinkB.IsChecked = false;
			}
		}

		//點擊ExportB
		private void ExportB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// The dialog's result is not checked; FileName starts empty and changes only when a
			// path is chosen.
			Microsoft.Win32.SaveFileDialog FileDialog = new Microsoft.Win32.SaveFileDialog();
			FileDialog.FileName = ""; FileDialog.InitialDirectory = ProfileFolder;
			FileDialog.Filter = "Profile File(*.Pf)|*.pf";
			FileDialog.ShowDialog();

			//讀取物項
			ComboBoxItem CBI = new ComboBoxItem();
			// Without a selection the method ends here. With one, the copy is tried at once; an
			// empty target name makes File.Copy throw, and the catch absorbs it.
			if (ProfileList.Items.Count > 0 && ProfileList.SelectedIndex > -1)
			{
				CBI = (ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex];
				try
				{ File.Copy(ProfileFolder + CBI.ToolTip.ToString() + ".pf", FileDialog.FileName, true); }
				catch (System.Exception) { }
			}
			else { CBI = null; return; }

			//檔案選擇路徑不為空
			if (FileDialog.FileName != string.Empty)
			{
				// The copy is repeated when a target name exists, overwriting what the first
				// attempt wrote.
				try
				{ File.Copy(ProfileFolder + CBI.ToolTip.ToString() + ".pf", FileDialog.FileName, true); }
				catch (SystemException) { }
			}

			CBI = null;
		}

		//點擊ImportB
		private void ImportB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Copies the chosen file into the profile folder under its own name, replacing a file
			// of that name. It then selects the file through ListProfile(string), which, while the
			// window is active, loads it into ProfileData and the device, and finally renames the
			// profile to ProTextBox's text.
			Microsoft.Win32.OpenFileDialog FileDialog = new Microsoft.Win32.OpenFileDialog();
			FileDialog.FileName = ""; FileDialog.InitialDirectory = ProfileFolder;
			FileDialog.Filter = "Profile File(*.Pf)|*.pf";
			if (FileDialog.ShowDialog() != true)
				return;

			//檔案選擇路徑不為空
			if (FileDialog.FileName != string.Empty)
			{
				try
				{ File.Copy(FileDialog.FileName, ProfileFolder + FileDialog.SafeFileName, true); }
				catch (SystemException) { }
			}
			// SafeFileName without ".pf" is compared with each item's shown Content; no match
			// leaves the selection at -1.
			ListProfile(FileDialog.SafeFileName.Replace(".pf", ""));

			#region IF
			Cursor = Cursors.Wait;

			//轉換EE
			byte[] TempCharByte = Encoding.Unicode.GetBytes(ProTextBox.Text);
			// Fresh 46-byte buffers leave every byte past the new name at zero.
			// ProTextBox_TextChanged caps the text at 14 characters, so the UTF-16 name takes at
			// most 28 bytes.
			EEPROM.EEPROMAddress.ProfileName = new byte[46];
			//寫入EE
			byte[] TempData = new byte[78];

			switch (NowProfile)
			{
				case 0:
					// The length byte counts UTF-16 bytes, two per character, so "Game" stores 8.
					EEPROM.EEPROMAddress.P1L = (byte)(ProTextBox.Text.Length * 2);
					TempData[4] = EEPROM.EEPROMAddress.P1L;
					EEPROM.EEPROMAddress.Profile1Name = new byte[46];
					for (int i = 0; TempCharByte.Length > i; i++)
					{
						EEPROM.EEPROMAddress.ProfileName[i] = TempCharByte[i];
						EEPROM.EEPROMAddress.Profile1Name[i] = TempCharByte[i];
					}
					break;
				case 1:
					EEPROM.EEPROMAddress.P2L = (byte)(ProTextBox.Text.Length * 2);
					TempData[4] = EEPROM.EEPROMAddress.P2L;
					EEPROM.EEPROMAddress.Profile2Name = new byte[46];
					for (int i = 0; TempCharByte.Length > i; i++)
					{
						EEPROM.EEPROMAddress.ProfileName[i] = TempCharByte[i];
						EEPROM.EEPROMAddress.Profile2Name[i] = TempCharByte[i];
					}
					break;
				case 2:
					EEPROM.EEPROMAddress.P3L = (byte)(ProTextBox.Text.Length * 2);
					TempData[4] = EEPROM.EEPROMAddress.P3L;
					EEPROM.EEPROMAddress.Profile3Name = new byte[46];
					for (int i = 0; TempCharByte.Length > i; i++)
					{
						EEPROM.EEPROMAddress.ProfileName[i] = TempCharByte[i];
						EEPROM.EEPROMAddress.Profile3Name[i] = TempCharByte[i];
					}
					break;
				case 3:
					EEPROM.EEPROMAddress.P4L = (byte)(ProTextBox.Text.Length * 2);
					TempData[4] = EEPROM.EEPROMAddress.P4L;
					EEPROM.EEPROMAddress.Profile4Name = new byte[46];
					for (int i = 0; TempCharByte.Length > i; i++)
					{
						EEPROM.EEPROMAddress.ProfileName[i] = TempCharByte[i];
						EEPROM.EEPROMAddress.Profile4Name[i] = TempCharByte[i];
					}
					break;
				case 4:
					EEPROM.EEPROMAddress.P5L = (byte)(ProTextBox.Text.Length * 2);
					TempData[4] = EEPROM.EEPROMAddress.P5L;
					EEPROM.EEPROMAddress.Profile5Name = new byte[46];
					for (int i = 0; TempCharByte.Length > i; i++)
					{
						EEPROM.EEPROMAddress.ProfileName[i] = TempCharByte[i];
						EEPROM.EEPROMAddress.Profile5Name[i] = TempCharByte[i];
					}
					break;
			}

			// PL follows the shown profile's length, and the image and packet below use it.
			EEPROM.EEPROMAddress.PL = TempData[4];

			// The selected file gets the new name at both name positions and is then moved to
			// ProTextBox's name. File.Move throws IOException when a different file already has
			// that name.
			if (ProfileList.SelectedIndex > -1)
			{
				// The 2101-byte array is replaced by what ReadAllBytes returns, so the file keeps
				// its own length.
				byte[] TempFile = new byte[2101];

				TempFile = File.ReadAllBytes(ProfileFolder +
					((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
				TempFile[87] = EEPROM.EEPROMAddress.PL;
				TempFile[134] = EEPROM.EEPROMAddress.PL;

				for (int i = 0; i < 46; i++)
				{
					TempFile[i + (135)] = EEPROM.EEPROMAddress.ProfileName[i];
					TempFile[i + (88)] = EEPROM.EEPROMAddress.ProfileName[i];
				}
				File.WriteAllBytes(ProfileFolder +
					((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf", TempFile);

				File.Move(ProfileFolder +
					((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf", ProfileFolder +
					ProTextBox.Text + ".pf");
			}

			// Name packet: 0x06, 0x1A, the profile index, the checksum at byte 3, the length at
			// byte 4 and the 46 name bytes at 5 to 50; bytes 51 to 77 stay zero.
			for (int i = 0; i < 46; i++) { TempData[i + 5] = EEPROM.EEPROMAddress.ProfileName[i]; }
			TempData[0] = 0x06;
			TempData[1] = 0x1A;
			TempData[2] = (byte)NowProfile;
			byte Sum = 00;
			for (int i = 4; i < 78; i++) { Sum += TempData[i]; }
			if (Convert.ToInt16(Sum) != 0)
			{ Sum = Convert.ToByte(0xFF - Sum + 0x01); }
			TempData[3] = Convert.ToByte(Sum);

			// A select command with a last byte of 0x03 precedes the 78-byte name packet.
			MainPage.Functions.SetFeature(new byte[5] { 0, 196, 12, (byte)NowProfile, 0x03 }, MainPage.Define.MouseDevice, 9);
			MainPage.Functions.HIDSetFeature(TempData, MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, 78, 0, 1, 78, 150);
			#endregion
		}

		//建立檔案
		private void CopyFile(string FileName, int FileCount, string Extension)
		{
			// Looks for the first free "_N" name from FileCount upward and copies FileName +
			// Extension to it. With "A_1.pf" present and "A_2.pf" missing, a start of 1 copies
			// A.pf to A_2.pf. Recursive calls pass ".pf" whatever extension came in.
			if (File.Exists(FileName + "_" + FileCount + Extension))
			{ FileCount++; CopyFile(FileName, FileCount, ".pf"); }
			else
			{ File.Copy(FileName + Extension, FileName + "_" + FileCount + Extension); }
        }

		//點擊CopyB
		private void CopyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (ProfileList.Items.Count > 0 && ProfileList.SelectedIndex > -1)
			{
				//讀取物項
				ComboBoxItem CBI = (ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex];
				// The copy is named from the name up to the first underscore, so copying "Game_1"
				// copies "Game_1.pf" to the next free "Game_N.pf"; without a "Game.pf" the full
				// name is kept. Without an underscore, Remove(-1) throws
				// ArgumentOutOfRangeException and the catch uses the full name.
				try
				{
					string Base = ProfileFolder + CBI.ToolTip.ToString().Remove(CBI.ToolTip.ToString().IndexOf("_"));
					if (!File.Exists(Base + ".pf")) Base = ProfileFolder + CBI.ToolTip;
					int N = 1;
					while (File.Exists(Base + "_" + N + ".pf")) N++;
					File.Copy(ProfileFolder + CBI.ToolTip + ".pf", Base + "_" + N + ".pf");
				}
				catch (SystemException) { CopyFile(ProfileFolder + CBI.ToolTip.ToString(), 1, ".pf"); }
				// Relisting shows the new copy; the selection stays on the entry matching
				// ProTextBox, not on the copy.
				ListProfile();
				CBI = null;
			}
		}

		//點擊DeleteB
		private void DeleteB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Requires at least two entries, so the only remaining profile cannot be deleted.
			if (ProfileList.Items.Count > 1 && ProfileList.SelectedIndex > -1)
			{
				//讀取物項
				ComboBoxItem CBI = (ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex];

				// The selected file is deleted by its ToolTip path. ProTextBox still holds the
				// deleted name, so ListProfile finds no match unless another entry shows the same
				// text.
				File.Delete(ProfileFolder + CBI.ToolTip + ".pf");
				ListProfile();
				CBI = null;
				// If the selection changes and the window is active, SelectionChanged loads entry 0
				// into the device.
				ProfileList.SelectedIndex = 0;
			}
		}

		//建立檔案
		private void NewFile(String FileExtension, byte[] File, String FileFloder, string FileName, string FileCount)
		{
			// Creates FileFloder\FileName + FileCount + FileExtension with FileMode.CreateNew and
			// writes the File bytes, with the name placed at both name positions. File is the
			// byte-array parameter here, not System.IO.File. When the name is taken, CreateNew
			// throws IOException and the catch retries with a two-digit count.
			try
			{
				// filecount is reset to 1 only after a file with count "01" has been created. When
				// Profile#01 already exists, the retry counts on from whatever filecount earlier
				// calls left.
				FileStream FileS = new FileStream(FileFloder + @"\" + FileName + FileCount +
					FileExtension, System.IO.FileMode.CreateNew); if (FileCount == "01") { filecount = 1; }

				using (BinaryWriter BW = new BinaryWriter(FileS))
				{
					// T[0] is set to TN.Length × 2, where TN already holds two bytes per
					// character: "Default" gives 14 bytes and a length byte of 28. T[1..] holds
					// the name, and T[0..45] is copied to offsets 87 and 134.
					byte[] TN = Encoding.Unicode.GetBytes(FileName + FileCount);
					byte[] T = new byte[46 + 1];
					T[0] = (byte)(TN.Length * 2);
					for (int i = 1; TN.Length + 1 > i; i++)
					{
						T[i] = TN[i - 1];
					}
					for (int i = 0; 46 > i; i++)
					{ File[i + 134] = T[i]; File[i + 87] = T[i]; }
					// The bytes are written one at a time through BaseStream; closing the writer
					// also closes FileS.
					for (int i = 0; File.Length > i; i++)
					{
						BW.BaseStream.WriteByte(File[i]);
					}
					BW.Close();
				} FileS.Dispose();
			}
			catch (IOException) {
				// An empty count retries with the current filecount. A count adds one first, up to
				// 99: with filecount at 1 and Profile#01 taken, the next try is Profile#02. At 100
				// the method stops without creating a file.
				if (FileCount == "")
				{ NewFile(FileExtension, File, FileFloder, FileName, string.Format("{0:00}", filecount)); }
				else
				{ filecount++; if (filecount < 100)
					{ NewFile(FileExtension, File, FileFloder, FileName, string.Format("{0:00}", filecount)); }
				}
			}
		}

		/// <summary>
		/// Next suffix NewFile tries. It is shared across calls and reset only when a file with
		/// count "01" is created.
		/// </summary>
		int filecount = 1;
		//點擊FileB
		private void FileB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Adds a profile file from the Default resource, named Profile#01 or the next numbered
			// name NewFile finds free, then relists; the selection stays on the entry matching
			// ProTextBox.
			Cursor = Cursors.Wait;
			NewFile(".pf", PritaTix.Properties.Resources.Default,
				ProfileFolder, "Profile#", "01");
			ListProfile(); Cursor = null;
		}

		//儲存Text
		private void SaveProfileName(object sender, string e)
		{
			//inputkey
			if (e == "Return")
			{
				// Acts only for the key name "Return". It renames the shown profile: the name
				// buffers, the selected .pf file and the device copy all take ProTextBox's text,
				// and then the list is rebuilt and reselected without loading.
				Cursor = Cursors.Wait;

				//轉換EE
				byte[] TempCharByte = Encoding.Unicode.GetBytes(ProTextBox.Text);
				// Zero-filled buffers, so nothing of a longer old name survives past the new one.
				EEPROM.EEPROMAddress.ProfileName = new byte[46];
				byte[] TempData = new byte[78];
				
				switch (NowProfile)
				{
					case 0:
						EEPROM.EEPROMAddress.P1L = (byte)(ProTextBox.Text.Length * 2);
						TempData[4] = EEPROM.EEPROMAddress.P1L;
						EEPROM.EEPROMAddress.Profile1Name = new byte[46];
						for (int i = 0; TempCharByte.Length > i; i++)
						{
							EEPROM.EEPROMAddress.ProfileName[i] = TempCharByte[i];
							EEPROM.EEPROMAddress.Profile1Name[i] = TempCharByte[i];
						}
						break;
					case 1:
						EEPROM.EEPROMAddress.P2L = (byte)(ProTextBox.Text.Length * 2);
						TempData[4] = EEPROM.EEPROMAddress.P2L;
						EEPROM.EEPROMAddress.Profile2Name = new byte[46];
						for (int i = 0; TempCharByte.Length > i; i++)
						{
							EEPROM.EEPROMAddress.ProfileName[i] = TempCharByte[i];
							EEPROM.EEPROMAddress.Profile2Name[i] = TempCharByte[i];
						}
						break;
					case 2:
						EEPROM.EEPROMAddress.P3L = (byte)(ProTextBox.Text.Length * 2);
						TempData[4] = EEPROM.EEPROMAddress.P3L;
						EEPROM.EEPROMAddress.Profile3Name = new byte[46];
						for (int i = 0; TempCharByte.Length > i; i++)
						{
							EEPROM.EEPROMAddress.ProfileName[i] = TempCharByte[i];
							EEPROM.EEPROMAddress.Profile3Name[i] = TempCharByte[i];
						}
						break;
					case 3:
						EEPROM.EEPROMAddress.P4L = (byte)(ProTextBox.Text.Length * 2);
						TempData[4] = EEPROM.EEPROMAddress.P4L;
						EEPROM.EEPROMAddress.Profile4Name = new byte[46];
						for (int i = 0; TempCharByte.Length > i; i++)
						{
							EEPROM.EEPROMAddress.ProfileName[i] = TempCharByte[i];
							EEPROM.EEPROMAddress.Profile4Name[i] = TempCharByte[i];
						}
						break;
					case 4:
						EEPROM.EEPROMAddress.P5L = (byte)(ProTextBox.Text.Length * 2);
						TempData[4] = EEPROM.EEPROMAddress.P5L;
						EEPROM.EEPROMAddress.Profile5Name = new byte[46];
						for (int i = 0; TempCharByte.Length > i; i++)
						{
							EEPROM.EEPROMAddress.ProfileName[i] = TempCharByte[i];
							EEPROM.EEPROMAddress.Profile5Name[i] = TempCharByte[i];
						}
						break;
				}

				EEPROM.EEPROMAddress.PL = TempData[4];

				// Without a selection, only the buffers and the device get the new name; no file
				// is touched.
				if (ProfileList.SelectedIndex > -1)
				{
					byte[] TempFile = new byte[2101];

					TempFile = File.ReadAllBytes(ProfileFolder +
						((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
					TempFile[87] = EEPROM.EEPROMAddress.PL;
					TempFile[134] = EEPROM.EEPROMAddress.PL;

					for (int i = 0; i < 46; i++)
					{
						TempFile[i + (135)] = EEPROM.EEPROMAddress.ProfileName[i];
						TempFile[i + (88)] = EEPROM.EEPROMAddress.ProfileName[i];
					}
					File.WriteAllBytes(ProfileFolder +
						((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf", TempFile);

					// Another file that has the new name is replaced, as the other models' rename does.
					if (!string.Equals(ProTextBox.Text, ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip.ToString(), StringComparison.OrdinalIgnoreCase))
					{ File.Delete(ProfileFolder + ProTextBox.Text + ".pf"); }
					File.Move(ProfileFolder +
						((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf", ProfileFolder +
						ProTextBox.Text + ".pf");
				}

				//寫入EE
				for (int i = 0; i < 46; i++) { TempData[i + 5] = EEPROM.EEPROMAddress.ProfileName[i]; }
				// Writes the name one byte per report: 47 bytes from TempData[4], the length and
				// then the name, each to address 337 + 128 × profile + i split into low and high
				// bytes. Profile 1 with i = 0 gives 465, sent as 0xD1 and 0x01.
				for (int i = 0; 47 > i; i++)
				{ 
					MainPage.Functions.SetFeature(
						new byte[6] { 0, 222, (byte)((i + 337 + 128 * NowProfile) % 0x100),
							(byte)((i + 337 + 128 * NowProfile) / 0x100), TempData[i + 4],
							0 }, MainPage.Define.MouseDevice, 9);
				}

				// Relisting picks up the renamed file. The loop below repeats ListProfile's own
				// reselection and also resets the cursor.
				ListProfile();
				for (int i = 0; ProfileList.Items.Count > i; i++)
				{
					if (((ComboBoxItem)ProfileList.Items[i]).Content.ToString() ==
						ProTextBox.Text.ToString())
					{ windowactive = false;
						ProfileList.SelectedIndex = i; windowactive = true; Cursor = null; break;}
					else if (ProfileList.Items.Count == i + 1)
					{ ProfileList.SelectedIndex = -1; }
				}

				Cursor = null;
			}
		}

		//TextKeyDown
		private void ProTextBox_KeyDown(object sender, KeyEventArgs e)
		{
			// Passes the key's name, so only Enter, whose Key name is "Return", saves the name.
			SaveProfileName(sender, e.Key.ToString());
		}

		//TextChanged
		private void ProTextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Each pass removes one kind of character that Windows forbids in file names.
			// Assigning Text raises TextChanged again, so nested passes remove the other kinds:
			// "a:b*c" becomes "ab*c" and then "abc". Text of 15 or more characters is cut to 14,
			// and the caret moves to the end.
			TextBox T = (TextBox)sender;
			if (T.Text.Contains(@"\"))
			{ T.Text = T.Text.Replace(@"\", ""); }
			else if (T.Text.Contains("/"))
			{ T.Text = T.Text.Replace("/", ""); }
			else if (T.Text.Contains(":"))
			{ T.Text = T.Text.Replace(":", ""); }
			else if (T.Text.Contains("*"))
			{ T.Text = T.Text.Replace("*", ""); }
			else if (T.Text.Contains("?"))
			{ T.Text = T.Text.Replace("?", ""); }
			else if (T.Text.Contains('"'))
			{ T.Text = T.Text.Replace('"'.ToString(), ""); }
			else if (T.Text.Contains("<"))
			{ T.Text = T.Text.Replace("<", ""); }
			else if (T.Text.Contains(">"))
			{ T.Text = T.Text.Replace(">", ""); }
			else if (T.Text.Contains("|"))
			{ T.Text = T.Text.Replace("|", ""); }

			if (T.Text.Length >= 15)
			{ T.Text = T.Text.Substring(0, 14); }

			T.Select(T.Text.Length, 0);
		}
		
		//正在選擇
		private void ProfileList_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// A selection made while windowactive is true reads the chosen .pf file, makes it the
			// shown profile, and writes it to the device. Index -1 only clears the list's ToolTip.
			System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

			if (ProfileList.SelectedIndex > -1)
			{
				// Content is the shown name, possibly shortened by SmallerString; the file is
				// opened by the item's ToolTip, which holds the full name.
				ProfileList.ToolTip = ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).Content;
				// Setting ProTextBox raises ProTextBox_TextChanged, which can strip characters and
				// cut the name to 14. The rename in SaveProfileName later uses that edited text.
				ProTextBox.Text = ProfileList.ToolTip.ToString(); ProTextBox.ToolTip = ProfileList.ToolTip.ToString();
				if (windowactive)
				{
					// The reads below use offsets up to 2100, the end of a 2101-byte image.
					byte[] TempData = File.ReadAllBytes(ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");

					// Inverse of WriteProfileData's layout: ProfileData[i] = file[i + 2] from i =
					// 4 to the end of ProfileData, the name from offset 88, and the macros from
					// offset 181.
					for (int i = 4; EEPROM.EEPROMAddress.ProfileData.Length > i; i++)
					{ EEPROM.EEPROMAddress.ProfileData[i] = TempData[6 + i - 4]; }
					for (int i = 0; EEPROM.EEPROMAddress.ProfileName.Length > i; i++)
					{ EEPROM.EEPROMAddress.ProfileName[i] = TempData[88 + i]; }
					for (int i = 181; i < 181 + 240; i++)
					{ EEPROM.EEPROMAddress.ProfileMacro1[i - 181] = TempData[i]; }
					for (int i = (181 + 240); i < (181 + 240 + 240); i++)
					{ EEPROM.EEPROMAddress.ProfileMacro2[i - 181 - 240] = TempData[i]; }
					for (int i = (181 + 240 * 2); i < (181 + 240 * 2 + 240); i++)
					{ EEPROM.EEPROMAddress.ProfileMacro3[i - 181 - 240 * 2] = TempData[i]; }
					for (int i = (181 + 240 * 3); i < (181 + 240 * 3 + 240); i++)
					{ EEPROM.EEPROMAddress.ProfileMacro4[i - 181 - 240 * 3] = TempData[i]; }
					for (int i = (181 + 240 * 4); i < (181 + 240 * 4 + 240); i++)
					{ EEPROM.EEPROMAddress.ProfileMacro5[i - 181 - 240 * 4] = TempData[i]; }
					for (int i = (181 + 240 * 5); i < (181 + 240 * 5 + 240); i++)
					{ EEPROM.EEPROMAddress.ProfileMacro6[i - 181 - 240 * 5] = TempData[i]; }
					for (int i = (181 + 240 * 6); i < (181 + 240 * 6 + 240); i++)
					{ EEPROM.EEPROMAddress.ProfileMacro7[i - 181 - 240 * 6] = TempData[i]; }
					for (int i = (181 + 240 * 7); i < (181 + 240 * 7 + 240); i++)
					{ EEPROM.EEPROMAddress.ProfileMacro8[i - 181 - 240 * 7] = TempData[i]; }

					// The same values are copied into the shown profile's caches, so switching
					// away and back shows the loaded file.
					switch (NowProfile)
					{
						case 0:
							for (int i = 4; EEPROM.EEPROMAddress.Profile1Data.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile1Data[i] = TempData[6 + i - 4]; }
							EEPROM.EEPROMAddress.P1L = TempData[87];
							for (int i = 0; EEPROM.EEPROMAddress.Profile1Name.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile1Name[i] = TempData[88 + i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro1.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile1Macro1[i] = EEPROM.EEPROMAddress.ProfileMacro1[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro2.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile1Macro2[i] = EEPROM.EEPROMAddress.ProfileMacro2[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro3.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile1Macro3[i] = EEPROM.EEPROMAddress.ProfileMacro3[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro4.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile1Macro4[i] = EEPROM.EEPROMAddress.ProfileMacro4[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro5.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile1Macro5[i] = EEPROM.EEPROMAddress.ProfileMacro5[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro6.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile1Macro6[i] = EEPROM.EEPROMAddress.ProfileMacro6[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro7.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile1Macro7[i] = EEPROM.EEPROMAddress.ProfileMacro7[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro8.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile1Macro8[i] = EEPROM.EEPROMAddress.ProfileMacro8[i]; }
							break;
						case 1:
							for (int i = 4; EEPROM.EEPROMAddress.Profile2Data.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile2Data[i] = TempData[6 + i - 4]; }
							EEPROM.EEPROMAddress.P2L = TempData[87];
							for (int i = 0; EEPROM.EEPROMAddress.Profile2Name.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile2Name[i] = TempData[88 + i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro1.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile2Macro1[i] = EEPROM.EEPROMAddress.ProfileMacro1[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro2.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile2Macro2[i] = EEPROM.EEPROMAddress.ProfileMacro2[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro3.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile2Macro3[i] = EEPROM.EEPROMAddress.ProfileMacro3[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro4.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile2Macro4[i] = EEPROM.EEPROMAddress.ProfileMacro4[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro5.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile2Macro5[i] = EEPROM.EEPROMAddress.ProfileMacro5[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro6.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile2Macro6[i] = EEPROM.EEPROMAddress.ProfileMacro6[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro7.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile2Macro7[i] = EEPROM.EEPROMAddress.ProfileMacro7[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro8.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile2Macro8[i] = EEPROM.EEPROMAddress.ProfileMacro8[i]; }
							break;
						case 2:
							for (int i = 4; EEPROM.EEPROMAddress.Profile3Data.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile3Data[i] = TempData[6 + i - 4]; }
							EEPROM.EEPROMAddress.P3L = TempData[87];
							for (int i = 0; EEPROM.EEPROMAddress.Profile3Name.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile3Name[i] = TempData[88 + i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro1.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile3Macro1[i] = EEPROM.EEPROMAddress.ProfileMacro1[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro2.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile3Macro2[i] = EEPROM.EEPROMAddress.ProfileMacro2[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro3.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile3Macro3[i] = EEPROM.EEPROMAddress.ProfileMacro3[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro4.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile3Macro4[i] = EEPROM.EEPROMAddress.ProfileMacro4[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro5.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile3Macro5[i] = EEPROM.EEPROMAddress.ProfileMacro5[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro6.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile3Macro6[i] = EEPROM.EEPROMAddress.ProfileMacro6[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro7.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile3Macro7[i] = EEPROM.EEPROMAddress.ProfileMacro7[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro8.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile3Macro8[i] = EEPROM.EEPROMAddress.ProfileMacro8[i]; }
							break;
						case 3:
							for (int i = 4; EEPROM.EEPROMAddress.Profile4Data.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile4Data[i] = TempData[6 + i - 4]; }
							EEPROM.EEPROMAddress.P4L = TempData[87];
							for (int i = 0; EEPROM.EEPROMAddress.Profile4Name.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile4Name[i] = TempData[88 + i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro1.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile4Macro1[i] = EEPROM.EEPROMAddress.ProfileMacro1[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro2.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile4Macro2[i] = EEPROM.EEPROMAddress.ProfileMacro2[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro3.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile4Macro3[i] = EEPROM.EEPROMAddress.ProfileMacro3[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro4.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile4Macro4[i] = EEPROM.EEPROMAddress.ProfileMacro4[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro5.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile4Macro5[i] = EEPROM.EEPROMAddress.ProfileMacro5[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro6.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile4Macro6[i] = EEPROM.EEPROMAddress.ProfileMacro6[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro7.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile4Macro7[i] = EEPROM.EEPROMAddress.ProfileMacro7[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro8.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile4Macro8[i] = EEPROM.EEPROMAddress.ProfileMacro8[i]; }
							break;
						case 4:
							for (int i = 4; EEPROM.EEPROMAddress.Profile5Data.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile5Data[i] = TempData[6 + i - 4]; }
							EEPROM.EEPROMAddress.P5L = TempData[87];
							for (int i = 0; EEPROM.EEPROMAddress.Profile5Name.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile5Name[i] = TempData[88 + i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro1.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile5Macro1[i] = EEPROM.EEPROMAddress.ProfileMacro1[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro2.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile5Macro2[i] = EEPROM.EEPROMAddress.ProfileMacro2[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro3.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile5Macro3[i] = EEPROM.EEPROMAddress.ProfileMacro3[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro4.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile5Macro4[i] = EEPROM.EEPROMAddress.ProfileMacro4[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro5.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile5Macro5[i] = EEPROM.EEPROMAddress.ProfileMacro5[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro6.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile5Macro6[i] = EEPROM.EEPROMAddress.ProfileMacro6[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro7.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile5Macro7[i] = EEPROM.EEPROMAddress.ProfileMacro7[i]; }
							for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro8.Length > i; i++)
							{ EEPROM.EEPROMAddress.Profile5Macro8[i] = EEPROM.EEPROMAddress.ProfileMacro8[i]; }
							break;
					}

					// Writes the loaded data back to the file and sends the macros and settings.
					// DelayTime(500) separates that from SaveProfileName, which sends the name
					// byte by byte and renames the file to ProTextBox's text.
					WriteProfileData(ApplyB, true);
					MainPage.Functions.DelayTime(500);
					SaveProfileName(ProTextBox, "Return");
					// Redraws the page from the newly loaded ProfileData.
					ShowDeviceSetting();
				}
			}
			else { ProfileList.ToolTip = null; }

			// Clears the override cursor set at the start of this handler.
			System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
		}

		//MacroPage
		private void MacroP_MouseEnter(object sender, MouseEventArgs e)
		{ MacroP.Foreground = Brushes.Red; }

		private void MacroP_MouseLeave(object sender, MouseEventArgs e)
		{ MacroP.Foreground = Brushes.White; }

		/// <summary>
		/// Opens MacroPage through ShowWindow. Its result is not used, so the macro page does not
		/// enable Apply or OK.
		/// </summary>
		private void MacroP_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			MacroP.Foreground = Brushes.Red;
			MainPage.Functions.ShowWindow(new MacroPage(), this);
		}

		//連動事件
		private void LinkB_Checked(object sender, RoutedEventArgs e)
		{
			//註冊表
			Microsoft.Win32.RegistryKey Hkcu = Microsoft.Win32.Registry.CurrentUser;
			// Builds the key path one level at a time, as the other registry users here do. It
			// then records "TRUE" under the value for NowProfile, Profile0LinkON to
			// Profile4LinkON, which ShowDeviceSetting reads.
			Hkcu = Hkcu.OpenSubKey("Software", true); Hkcu = Hkcu.CreateSubKey("PelbeRex");
			Hkcu = Microsoft.Win32.Registry.CurrentUser;
			Hkcu = Hkcu.OpenSubKey("Software", true); Hkcu = Hkcu.OpenSubKey("PelbeRex", true);
			Hkcu = Hkcu.CreateSubKey("GAMING MOUSE");
			Hkcu = Microsoft.Win32.Registry.CurrentUser;
			Hkcu = Hkcu.OpenSubKey("Software", true); Hkcu = Hkcu.OpenSubKey("PelbeRex", true);
			Hkcu = Hkcu.OpenSubKey("GAMING MOUSE", true); Hkcu = Hkcu.CreateSubKey(MainPage.Define.ModelName);
			Hkcu = Microsoft.Win32.Registry.CurrentUser;
			Hkcu = Hkcu.OpenSubKey("Software", true); Hkcu = Hkcu.OpenSubKey("PelbeRex", true);
			Hkcu = Hkcu.OpenSubKey("GAMING MOUSE", true); Hkcu = Hkcu.OpenSubKey(MainPage.Define.ModelName, true);

			switch (NowProfile)
			{
				case 0:
					Hkcu.SetValue("Profile0LinkON", "TRUE");
					break;
				case 1:
					Hkcu.SetValue("Profile1LinkON", "TRUE");
					break;
				case 2:
					Hkcu.SetValue("Profile2LinkON", "TRUE");
					break;
				case 3:
					Hkcu.SetValue("Profile3LinkON", "TRUE");
					break;
				case 4:
					Hkcu.SetValue("Profile4LinkON", "TRUE");
					break;
			}
		}

		/// <summary>
		/// Mirror of LinkB_Checked that stores "FALSE". ShowDeviceSetting treats a missing value
		/// the same way.
		/// </summary>
		private void LinkB_Unchecked(object sender, RoutedEventArgs e)
		{
			//註冊表
			Microsoft.Win32.RegistryKey Hkcu = Microsoft.Win32.Registry.CurrentUser;
			Hkcu = Hkcu.OpenSubKey("Software", true); Hkcu = Hkcu.CreateSubKey("PelbeRex");
			Hkcu = Microsoft.Win32.Registry.CurrentUser;
			Hkcu = Hkcu.OpenSubKey("Software", true); Hkcu = Hkcu.OpenSubKey("PelbeRex", true);
			Hkcu = Hkcu.CreateSubKey("GAMING MOUSE");
			Hkcu = Microsoft.Win32.Registry.CurrentUser;
			Hkcu = Hkcu.OpenSubKey("Software", true); Hkcu = Hkcu.OpenSubKey("PelbeRex", true);
			Hkcu = Hkcu.OpenSubKey("GAMING MOUSE", true); Hkcu = Hkcu.CreateSubKey(MainPage.Define.ModelName);
			Hkcu = Microsoft.Win32.Registry.CurrentUser;
			Hkcu = Hkcu.OpenSubKey("Software", true); Hkcu = Hkcu.OpenSubKey("PelbeRex", true);
			Hkcu = Hkcu.OpenSubKey("GAMING MOUSE", true); Hkcu = Hkcu.OpenSubKey(MainPage.Define.ModelName, true);

			switch (NowProfile)
			{
				case 0:
					Hkcu.SetValue("Profile0LinkON", "FALSE");
					break;
				case 1:
					Hkcu.SetValue("Profile1LinkON", "FALSE");
					break;
				case 2:
					Hkcu.SetValue("Profile2LinkON", "FALSE");
					break;
				case 3:
					Hkcu.SetValue("Profile3LinkON", "FALSE");
					break;
				case 4:
					Hkcu.SetValue("Profile4LinkON", "FALSE");
					break;
			}
		}
		/// <summary>
		/// Dims the window to MainPage.Define.Opacity while it owns child windows; Window_Activated
		/// restores it.
		/// </summary>
		private void Window_Deactivated(object sender, EventArgs e)
		{
			if (OwnedWindows.Count > 0)
			{ Opacity = MainPage.Define.Opacity; }
		}

		/// <summary>
		/// Each combo index passes LanguageSelect its own numeric code. An index without a case,
		/// such as -1, selects nothing, but the text refresh below still runs.
		/// </summary>
		private void Lan_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
            // The language in force before the change, needed to translate the existing texts away
            // from it.
            int CurrentLan = MainPage.Language.LanguageReturn();

			switch (Lan.SelectedIndex)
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

            // The four texts on MainWindow, and then the children of MainG, are converted from the
            // old language to the one now selected.
            MainWindow.OSD.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.OSD.Text, CurrentLan);
            MainWindow.AppStart.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.AppStart.Text, CurrentLan);
            MainWindow.Exit.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.Exit.Text, CurrentLan);
            MainWindow.Web.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.Web.Text, CurrentLan);

            MainPage.Language.SetTextEX(this.MainG.Children, CurrentLan);
        }

		/// <summary>
		/// Only the button named FP acts, and only when P is null, meaning no helper process
		/// started here is still running.
		/// </summary>
		private void Button_Click(object sender, RoutedEventArgs e)
		{
			Button btn = (Button)sender;
			if (btn.Name == "FP" && P == null)
			{ P = new Process();   // New Process Object
				ProcessStartInfo processStartInfo = new ProcessStartInfo(System.Windows.Forms.Application.StartupPath + "\\PLUS+\\PelbeRex PLUS+.exe");
				processStartInfo.WorkingDirectory = System.Windows.Forms.Application.StartupPath + "\\PLUS+\\";
				processStartInfo.CreateNoWindow = true;
				// EnableRaisingEvents must be true for Exited to be raised; the handler is
				// attached before Start.
				P.EnableRaisingEvents = true;
				P.StartInfo = processStartInfo;
				P.Exited += Process_Exited;
				P.Start();
			}
		}

		/// <summary>
		/// With no SynchronizingObject set, Exited is raised on a thread-pool thread. It releases
		/// the Process and clears P so FP can start it again.
		/// </summary>
		private void Process_Exited(object sender, EventArgs e)
		{ P.Close(); P = null; }

		#endregion
	}
}
