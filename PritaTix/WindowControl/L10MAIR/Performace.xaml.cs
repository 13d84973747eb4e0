/*
 * Window that edits one profile of mouse performance settings held in a byte array: four DPI slots
 * with separate or linked X/Y values, the number of enabled slots, polling rate, sensor on/off,
 * lift-off, angle and button response. The constructor copies the data into a working array and a
 * baseline array, then initData and SwitchDPI decode the profile's bytes into control states, and
 * UpdateDPIUIValue lays out the DPI textboxes and sliders for the selected slot. Control handlers
 * re-encode each change into the working array, mostly by rebuilding padded bit strings or hex
 * digits, and enable ApplyB. Apply compares against the baseline, while OK and Cancel compare
 * against the shared EEPROM copy, and all three send changed bytes through
 * MainPage.Functions.SetFeature. Every profile byte is addressed as offset + 256 *
 * MainPage.Define.NowProfile, and windowisactive or IsActive gates handlers so that programmatic
 * control updates do not write back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Interop;
using PritaTix.MainPage;
using PritaTix.Warning;

namespace PritaTix.WindowControl.L10MAIR
{
	public partial class Performace
	{
		/// <summary>
		/// Working copy of the whole data array. Handlers edit only the 256-byte block of the
		/// current profile, and Cancel, OK and Apply compare that block against a reference to
		/// decide which bytes to send.
		/// </summary>
		private byte[] BProfileData;
		/// <summary>
		/// Baseline for Apply: it holds the bytes as loaded or as last applied, so Apply sends only
		/// bytes changed since the previous Apply. OK and Cancel ignore it and compare with the
		/// shared EEPROM array instead.
		/// </summary>
		private byte[] BProfileRawData;
		/// <summary>
		/// Gate for the DPI slider and textbox handlers. UpdateDPIUIValue and D1_MouseLeftButtonUp
		/// clear it while they set controls, so those handlers do not write intermediate values
		/// back, and set it again just before the final slider assignment.
		/// </summary>
		private bool windowisactive;

		/// <summary>
		/// Called once from the constructor after InitializeComponent, so MainG and its children
		/// already exist when the shared helper walks them.
		/// </summary>
		private void PathUIString()
		{
			MainPage.Functions.PathUIString(this.MainG.Children);
		}

		/// <summary>
		/// Last pointer position relative to the window. It is updated on every MouseMove and read
		/// by Window_MouseLeftButtonDown to decide whether a press starts a drag.
		/// </summary>
		private Point WindowMouseXY = new Point(0, 0);
		/// <summary>
		/// White brush passed along with each button background image swap on mouse enter and
		/// leave.
		/// </summary>
		private readonly SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(255, 255, 255));

		/// <summary>
		/// Data holds all profiles. initData copies it element by element, so edits made in this
		/// window never write into Data itself.
		/// </summary>
		public Performace(byte[] Data)
		{
			// InitializeComponent must run before initData, because decoding sets IsChecked, Value
			// and ZIndex on named controls that exist only after it.
			this.InitializeComponent();
			PathUIString();

			this.initData(Data);
		}

		#region 切換DPI LED UI
		/// <summary>
		/// Decodes byte 5 of the profile: the low nibble picks the active DPI slot (0 to 3) and
		/// bits 6 to 4 give the number of enabled slots (1 to 4). The active slot is marked by
		/// giving its grid ZIndex 1 and the others 0, and later handlers find it by looking for
		/// ZIndex 1. Example: byte 5 = 0x21 gives "00100001", so DLEVELS index 1 (two slots) with
		/// D2 active.
		/// </summary>
		private void SwitchDPI()
		{
			// Convert.ToString(value, 2) drops leading zeros (5 becomes "101"), so the loop
			// left-pads to 8 characters. Substring positions then map to fixed bits, with
			// character 0 being bit 7.
			string B5_b = Convert.ToString(this.BProfileData[5 + 256 * MainPage.Define.NowProfile], 2);
			if (B5_b.Length < 8)
			{
				while (B5_b.Length < 8)
				{
					B5_b = "0" + B5_b;
				}
			}
			string B5_b_Right4 = B5_b.Substring(4, 4);
			// Nibble values above 3 match no case and leave every ZIndex as it was.
			switch (Convert.ToInt32(B5_b_Right4, 2))
			{
				case 0:

					#region 1
					Panel.SetZIndex(this.D1, 1);
					Panel.SetZIndex(this.D2, 0);
					Panel.SetZIndex(this.D3, 0);
					Panel.SetZIndex(this.D4, 0);
					#endregion
					break;
				case 1:

					#region 2
					Panel.SetZIndex(this.D1, 0);
					Panel.SetZIndex(this.D2, 1);
					Panel.SetZIndex(this.D3, 0);
					Panel.SetZIndex(this.D4, 0);
					#endregion
					break;
				case 2:

					#region 3
					Panel.SetZIndex(this.D1, 0);
					Panel.SetZIndex(this.D2, 0);
					Panel.SetZIndex(this.D3, 1);
					Panel.SetZIndex(this.D4, 0);
					#endregion
					break;
				case 3:

					#region 4
					Panel.SetZIndex(this.D1, 0);
					Panel.SetZIndex(this.D2, 0);
					Panel.SetZIndex(this.D3, 0);
					Panel.SetZIndex(this.D4, 1);
					#endregion
					break;
			}

			// Characters 1 to 3 are bits 6 to 4. A value of 0 or above 4 leaves DLEVELS unchanged.
			// Setting SelectedIndex to a different index raises DLEVELS_SelectionChanged, which
			// rewrites byte 5 from the same fields.
			switch (Convert.ToInt32(B5_b.Substring(1, 3), 2))
			{
				case 1:

					#region LEVEL 1
					this.DLEVELS.SelectedIndex = 0;
					#endregion
					break;
				case 2:

					#region LEVEL 2
					this.DLEVELS.SelectedIndex = 1;
					#endregion
					break;
				case 3:

					#region LEVEL 3
					this.DLEVELS.SelectedIndex = 2;
					#endregion
					break;
				case 4:

					#region LEVEL 4
					this.DLEVELS.SelectedIndex = 3;
					#endregion
					break;
			}


			// The same nibble is passed as the slot index, so UpdateDPIUIValue lays out controls
			// for the slot just given ZIndex 1.
			this.UpdateDPIUIValue(Convert.ToByte(B5_b_Right4, 2));
		}
		#endregion

		#region 初始化User Data
		/// <summary>
		/// Copies Data into the working and baseline arrays and decodes the current profile into
		/// every control. It runs from the constructor and again from WndProc on reload, so it must
		/// set every control it owns. The byte layout it reads is the one the handlers below write.
		/// </summary>
		private void initData(byte[] Data)
		{
			// Both arrays are allocated fresh, so a reload discards any unapplied edits and resets
			// the Apply baseline to the loaded data.
			this.BProfileData = new byte[Data.Length];
			this.BProfileRawData = new byte[Data.Length];

			for (int i = 0; i < Data.Length; i++)
			{
				this.BProfileData[i] = Data[i];
				this.BProfileRawData[i] = Data[i];
			}

			// SwitchDPI runs first so the DPI slot and level controls are set before the remaining
			// settings.
			SwitchDPI();

			#region DPI LIFT SENSOR 設定UI值
			string B0_b = Convert.ToString(this.BProfileData[0 + 256 * MainPage.Define.NowProfile], 2);
			if (B0_b.Length < 8)
			{
				while (B0_b.Length < 8)
				{
					B0_b = "0" + B0_b;
				}
			}

			// The low nibble of byte 0 holds the polling rate as a single set bit: 1 selects
			// P1000, 2 P500, 4 P250 and 8 P125. Value 3, or any other value, checks no button and
			// leaves the previous choice. Example: byte 0 = 0x32 has low nibble 0010, so P500.
			switch (Convert.ToByte(B0_b.Substring(4, 4), 2))
			{
				case 1:

					#region 1000
					this.P1000.IsChecked = true;
					#endregion
					break;
				case 2:

					#region 500
					this.P500.IsChecked = true;
					#endregion
					break;
				case 4:

					#region 250
					this.P250.IsChecked = true;
					#endregion
					break;
				case 8:

					#region 125
					this.P125.IsChecked = true;
					#endregion
					break;
				case 3:
					break;
			}

			// Byte 5 is read again, now for its top bit.
			B0_b = Convert.ToString(this.BProfileData[0 + 256 * MainPage.Define.NowProfile + 5], 2);
			if (B0_b.Length < 8)
			{
				while (B0_b.Length < 8)
				{
					B0_b = "0" + B0_b;
				}
			}

			// Bit 7 of byte 5 is the sensor flag: 0 checks SON, 1 checks SOFF. The Checked handler
			// below writes nothing while the window is not active, which is the case during
			// construction.
			if (B0_b.Substring(0, 1) == "0")
			{

				#region SEN ON

				this.SON.IsChecked = true;
				#endregion
			}
			else
			{
				#region SEN OFF

				this.SOFF.IsChecked = true;
				#endregion
			}

			try
			{
				// Byte 2 stores twice the button response slider value, and integer division
				// undoes it, so 9 shows as 4 and the odd bit is lost. If the assignment throws,
				// the slider falls back to 4.
				this.BSlider.Value = this.BProfileData[2 + 256 * MainPage.Define.NowProfile] / 2;
			}
			catch (Exception)
			{
				this.BSlider.Value = 4;
			}

			// The high hex digit of byte 0 is the angle slider value; for example, 0x32 formats as
			// "32", giving 3.
			B0_b = string.Format("{0:X2}", this.BProfileData[0 + 256 * MainPage.Define.NowProfile]);

			try
			{
				this.ASlider.Value = Convert.ToInt16(B0_b.Substring(0, 1), 16);
			}
			catch (Exception)
			{
				this.ASlider.Value = 0;
			}

			// The low hex digit of byte 1 drives the lift-off slider; for example, 0x2A gives "A",
			// which is 10. Values below 7 snap to the slider Minimum. Setting this slider runs
			// LiftOFFSlider_ValueChanged, which re-encodes byte 1, because that handler only
			// checks that the array exists.
			B0_b = string.Format("{0:X2}", this.BProfileData[1 + 256 * MainPage.Define.NowProfile]);
			string LiftOFFSliderValue = B0_b.Substring(1, 1);

			if (Convert.ToInt16(LiftOFFSliderValue, 16) < 7)
			{
				this.LiftOFFSlider.Value = LiftOFFSlider.Minimum;
			}
			else if (Convert.ToInt16(LiftOFFSliderValue, 16) > 15)
			{
				this.LiftOFFSlider.Value = LiftOFFSlider.Maximum;
			}
			else
			{
				this.LiftOFFSlider.Value = Convert.ToInt16(LiftOFFSliderValue, 16);
			}
			#endregion
		}
		#endregion

		#region 更新DPI UI 值
		/// <summary>
		/// Lays out all four DPI slots from bytes 6 to 13. Each slot is a Y byte at an even offset
		/// followed by an X byte at an odd offset, both in hundreds of DPI. A slot whose two bytes
		/// are equal shows a single combined textbox TnXY; otherwise it shows its separate X and Y
		/// boxes and labels. It then sets up the link toggle and sliders for DPI_Selected (0 to 3);
		/// other values only refresh the textboxes.
		/// </summary>
		private void UpdateDPIUIValue(int DPI_Selected)
		{
			// Cleared so the textbox and slider handlers triggered by the assignments below do not
			// write values back into the profile.
			this.windowisactive = false;

			string LinkB2ImageS = ((ImageBrush)this.LinkB2.Background).ImageSource.ToString();

			#region DPI 控制
			#region DPI1
			if (this.BProfileData[6 + 256 * MainPage.Define.NowProfile] == this.BProfileData[7 + 256 * MainPage.Define.NowProfile])
			{

				this.T1X.Visibility = Visibility.Hidden;
				this.T1Y.Visibility = Visibility.Hidden;
				this.LT1X.Visibility = Visibility.Hidden;
				this.LT1Y.Visibility = Visibility.Hidden;

				this.T1X.IsEnabled = false;
				this.T1Y.IsEnabled = false;
				this.LT1X.IsEnabled = false;
				this.LT1Y.IsEnabled = false;

				this.T1XY.Visibility = Visibility.Visible;
				this.T1XY.IsEnabled = true;
			}
			else
			{

				this.T1X.Visibility = Visibility.Visible;
				this.T1Y.Visibility = Visibility.Visible;
				this.LT1X.Visibility = Visibility.Visible;
				this.LT1Y.Visibility = Visibility.Visible;

				this.T1X.IsEnabled = true;
				this.T1Y.IsEnabled = true;
				this.LT1X.IsEnabled = true;
				this.LT1Y.IsEnabled = true;

				this.T1XY.Visibility = Visibility.Hidden;
				this.T1XY.IsEnabled = false;
			}
			#endregion

			#region DPI2
			if (this.BProfileData[8 + 256 * MainPage.Define.NowProfile] == this.BProfileData[9 + 256 * MainPage.Define.NowProfile])
			{
				this.T2X.Visibility = Visibility.Hidden;
				this.T2Y.Visibility = Visibility.Hidden;
				this.LT2X.Visibility = Visibility.Hidden;
				this.LT2Y.Visibility = Visibility.Hidden;

				this.T2X.IsEnabled = false;
				this.T2Y.IsEnabled = false;
				this.LT2X.IsEnabled = false;
				this.LT2Y.IsEnabled = false;

				this.T2XY.Visibility = Visibility.Visible;
				this.T2XY.IsEnabled = true;
			}
			else
			{
				this.T2X.Visibility = Visibility.Visible;
				this.T2Y.Visibility = Visibility.Visible;
				this.LT2X.Visibility = Visibility.Visible;
				this.LT2Y.Visibility = Visibility.Visible;

				this.T2X.IsEnabled = true;
				this.T2Y.IsEnabled = true;
				this.LT2X.IsEnabled = true;
				this.LT2Y.IsEnabled = true;

				this.T2XY.Visibility = Visibility.Hidden;
				this.T2XY.IsEnabled = false;
			}
			#endregion

			#region DPI3
			if (this.BProfileData[10 + 256 * MainPage.Define.NowProfile] == this.BProfileData[11 + 256 * MainPage.Define.NowProfile])
			{
				this.T3X.Visibility = Visibility.Hidden;
				this.T3Y.Visibility = Visibility.Hidden;
				this.LT3X.Visibility = Visibility.Hidden;
				this.LT3Y.Visibility = Visibility.Hidden;

				this.T3X.IsEnabled = false;
				this.T3Y.IsEnabled = false;
				this.LT3X.IsEnabled = false;
				this.LT3Y.IsEnabled = false;

				this.T3XY.Visibility = Visibility.Visible;
				this.T3XY.IsEnabled = true;
			}
			else
			{
				this.T3X.Visibility = Visibility.Visible;
				this.T3Y.Visibility = Visibility.Visible;
				this.LT3X.Visibility = Visibility.Visible;
				this.LT3Y.Visibility = Visibility.Visible;

				this.T3X.IsEnabled = true;
				this.T3Y.IsEnabled = true;
				this.LT3X.IsEnabled = true;
				this.LT3Y.IsEnabled = true;

				this.T3XY.Visibility = Visibility.Hidden;
				this.T3XY.IsEnabled = false;
			}
			#endregion

			#region DPI4
			if (this.BProfileData[12 + 256 * MainPage.Define.NowProfile] == this.BProfileData[13 + 256 * MainPage.Define.NowProfile])
			{
				this.T4X.Visibility = Visibility.Hidden;
				this.T4Y.Visibility = Visibility.Hidden;
				this.LT4X.Visibility = Visibility.Hidden;
				this.LT4Y.Visibility = Visibility.Hidden;

				this.T4X.IsEnabled = false;
				this.T4Y.IsEnabled = false;
				this.LT4X.IsEnabled = false;
				this.LT4Y.IsEnabled = false;

				this.T4XY.Visibility = Visibility.Visible;
				this.T4XY.IsEnabled = true;
			}
			else
			{
				this.T4X.Visibility = Visibility.Visible;
				this.T4Y.Visibility = Visibility.Visible;
				this.LT4X.Visibility = Visibility.Visible;
				this.LT4Y.Visibility = Visibility.Visible;

				this.T4X.IsEnabled = true;
				this.T4Y.IsEnabled = true;
				this.LT4X.IsEnabled = true;
				this.LT4Y.IsEnabled = true;

				this.T4XY.Visibility = Visibility.Hidden;
				this.T4XY.IsEnabled = false;
			}
			#endregion

			// Displayed values are the byte times 100, so byte 16 shows "1600". The combined box
			// uses the X byte.
			this.T1Y.Text = (this.BProfileData[6 + 256 * MainPage.Define.NowProfile] * 100).ToString();
			this.T1X.Text = (this.BProfileData[7 + 256 * MainPage.Define.NowProfile] * 100).ToString();
			this.T1XY.Text = (this.BProfileData[7 + 256 * MainPage.Define.NowProfile] * 100).ToString();

			this.T2Y.Text = (this.BProfileData[8 + 256 * MainPage.Define.NowProfile] * 100).ToString();
			this.T2X.Text = (this.BProfileData[9 + 256 * MainPage.Define.NowProfile] * 100).ToString();
			this.T2XY.Text = (this.BProfileData[9 + 256 * MainPage.Define.NowProfile] * 100).ToString();

			this.T3Y.Text = (this.BProfileData[10 + 256 * MainPage.Define.NowProfile] * 100).ToString();
			this.T3X.Text = (this.BProfileData[11 + 256 * MainPage.Define.NowProfile] * 100).ToString();
			this.T3XY.Text = (this.BProfileData[11 + 256 * MainPage.Define.NowProfile] * 100).ToString();

			this.T4Y.Text = (this.BProfileData[12 + 256 * MainPage.Define.NowProfile] * 100).ToString();
			this.T4X.Text = (this.BProfileData[13 + 256 * MainPage.Define.NowProfile] * 100).ToString();
			this.T4XY.Text = (this.BProfileData[13 + 256 * MainPage.Define.NowProfile] * 100).ToString();
			#endregion

			switch (DPI_Selected)
			{
				case 0x00:
					if (this.BProfileData[6 + 256 * MainPage.Define.NowProfile] == this.BProfileData[7 + 256 * MainPage.Define.NowProfile])
					{

						// Setting IsChecked to true and then false makes LinkB2_Unchecked run even
						// when the toggle was already unchecked, since an unchanged value raises
						// no event. windowisactive is still false here, so the link handlers only
						// switch controls and do not copy slider values.
						this.LinkB2.IsChecked = true;
						this.LinkB2.IsChecked = false;
						// Set before the slider assignment so SenSlider_ValueChanged runs, moves
						// the XY label and writes the value to both bytes of the active slot.
						windowisactive = true;
						this.SenSlider.Value = this.BProfileData[7 + 256 * MainPage.Define.NowProfile];
					}
					else
					{
						// The unlinked branch shows the X/Y slider grid and hides the combined
						// slider. It then toggles false then true so LinkB2_Checked runs
						// regardless of the previous state.
						this.SenSliderGrid.Visibility = Visibility.Visible;
						this.SenSlider.Visibility = Visibility.Hidden;
						this.XY.Visibility = Visibility.Hidden;

						this.LinkB2.IsChecked = false;
						this.LinkB2.IsChecked = true;
						windowisactive = true;
						// Y comes from the even byte and X from the odd byte of the slot. With
						// windowisactive set, each assignment writes back into the same byte and
						// enables ApplyB.
						this.SenSliderY.Value = this.BProfileData[6 + 256 * MainPage.Define.NowProfile];
						this.SenSliderX.Value = this.BProfileData[7 + 256 * MainPage.Define.NowProfile];
					}
					break;
				case 0x01:
					if (this.BProfileData[8 + 256 * MainPage.Define.NowProfile] == this.BProfileData[9 + 256 * MainPage.Define.NowProfile])
					{

						this.LinkB2.IsChecked = true;
						this.LinkB2.IsChecked = false;
						windowisactive = true;
						this.SenSlider.Value = this.BProfileData[9 + 256 * MainPage.Define.NowProfile];
					}
					else
					{
						this.SenSliderGrid.Visibility = Visibility.Visible;
						this.SenSlider.Visibility = Visibility.Hidden;
						this.XY.Visibility = Visibility.Hidden;

						this.LinkB2.IsChecked = false;
						this.LinkB2.IsChecked = true;
						windowisactive = true;
						this.SenSliderY.Value = this.BProfileData[8 + 256 * MainPage.Define.NowProfile];
						this.SenSliderX.Value = this.BProfileData[9 + 256 * MainPage.Define.NowProfile];
					}
					break;
				case 0x02:
					if (this.BProfileData[10 + 256 * MainPage.Define.NowProfile] == this.BProfileData[11 + 256 * MainPage.Define.NowProfile])
					{

						this.LinkB2.IsChecked = true;
						this.LinkB2.IsChecked = false;
						windowisactive = true;
						this.SenSlider.Value = this.BProfileData[11 + 256 * MainPage.Define.NowProfile];
					}
					else
					{
						this.SenSliderGrid.Visibility = Visibility.Visible;
						this.SenSlider.Visibility = Visibility.Hidden;
						this.XY.Visibility = Visibility.Hidden;

						this.LinkB2.IsChecked = false;
						this.LinkB2.IsChecked = true;
						windowisactive = true;
						this.SenSliderY.Value = this.BProfileData[10 + 256 * MainPage.Define.NowProfile];
						this.SenSliderX.Value = this.BProfileData[11 + 256 * MainPage.Define.NowProfile];
					}
					break;
				case 0x03:
					if (this.BProfileData[12 + 256 * MainPage.Define.NowProfile] == this.BProfileData[13 + 256 * MainPage.Define.NowProfile])
					{

						this.LinkB2.IsChecked = true;
						this.LinkB2.IsChecked = false;
						windowisactive = true;
						this.SenSlider.Value = this.BProfileData[13 + 256 * MainPage.Define.NowProfile];
					}
					else
					{
						this.SenSliderGrid.Visibility = Visibility.Visible;
						this.SenSlider.Visibility = Visibility.Hidden;
						this.XY.Visibility = Visibility.Hidden;

						this.LinkB2.IsChecked = false;
						this.LinkB2.IsChecked = true;
						windowisactive = true;
						this.SenSliderY.Value = this.BProfileData[12 + 256 * MainPage.Define.NowProfile];
						this.SenSliderX.Value = this.BProfileData[13 + 256 * MainPage.Define.NowProfile];
					}
					break;

				default:
					break;
			}


		}
		#endregion

		#region Auto Refresh Setting From EEPROM
		/// <summary>
		/// Hook on the window's message loop. Message 255 with either of the two wParam values
		/// reloads the profile from the shared EEPROM array while a wait cursor is shown. It
		/// returns zero and leaves handled false, so other hooks and default processing still see
		/// every message.
		/// </summary>
		private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{

			if (Msg == 255)
			{
				int X = (int)wParam;
				if (X == 41475 || X == 41731)
				{
					this.Cursor = Cursors.Wait;
					this.initData(EEPROM.EEPROMAddress.ProfileData);
					this.Cursor = null;
				}
			}

			return IntPtr.Zero;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// The hook can only be attached after load, when the window has a native handle.
			HwndSource.FromHwnd(new WindowInteropHelper(this).Handle).AddHook(new HwndSourceHook(this.WndProc));

			this.windowisactive = true;
			// Handlers that ran during initData in the constructor may have enabled ApplyB.
			// Disabling it here makes the window open with nothing to apply.
			this.ApplyB.IsEnabled = false;
		}
		#endregion

		#region 視窗跟著滑鼠移動的實現
		/// <summary>
		/// Drags the window only when the last tracked pointer position lies in the top strip, with
		/// x below 545 and y below 33. DragMove throws InvalidOperationException when the left
		/// button is no longer pressed, and that case is ignored.
		/// </summary>
		private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			try
			{
				if (this.WindowMouseXY.X < 545 && this.WindowMouseXY.Y < 33)
				{
					this.DragMove();
				}
			}
			catch (InvalidOperationException)
			{
			}
		}

		private void Window_MouseMove(object sender, MouseEventArgs e)
		{
			this.WindowMouseXY = Mouse.GetPosition(this);
		}
		#endregion

		#region [OK][Cancel][Apply]按鈕 滑鼠移動在上面的背景顏色更換事件
		/// <summary>
		/// Swaps the button's background image for its highlighted version while the pointer is
		/// over it.
		/// </summary>
		private void ApplyB_MouseEnter(object sender, MouseEventArgs e)
		{

			MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png", UriKind.Absolute), this.Color1);
		}

		private void ApplyB_MouseLeave(object sender, MouseEventArgs e)
		{

			MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png", UriKind.Absolute), this.Color1);
		}

		/// <summary>
		/// Marks the press handled so it does not bubble up to Window_MouseLeftButtonDown and start
		/// a window drag.
		/// </summary>
		private void ApplyB_MouseDown(object sender, MouseButtonEventArgs e)
		{
			e.Handled = true;
		}
		#endregion

		#region [Cancel]按下後 離開本視窗
		/// <summary>
		/// Restores the current profile's 256 working bytes from the shared EEPROM array and sends
		/// each byte that differed, one SetFeature report per byte with the offset and value in the
		/// last two positions. This also reverts anything Apply already sent to the device. It then
		/// always sends two further reports and closes with DialogResult false.
		/// </summary>
		private void CancelB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			#region 取消更改任何滑鼠效能設定
			for (int i = 0x0; i < 256; i++)
			{
				if (this.BProfileData[i + 256 * MainPage.Define.NowProfile] != EEPROM.EEPROMAddress.ProfileData[i + 256 * MainPage.Define.NowProfile])
				{
					this.BProfileData[i + 256 * MainPage.Define.NowProfile] = EEPROM.EEPROMAddress.ProfileData[i + 256 * MainPage.Define.NowProfile];
					// (byte)i fits because i stays below 256, the size of one profile block.
					MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, (byte)(i), this.BProfileData[i + 256 * MainPage.Define.NowProfile] }, Define.MouseDevice, 9);
				}
			}
			// The value sent is the low hex digit of byte 1, so 0x2A gives 10, the lift-off value.
			// The next report carries the low hex digit of byte 5, so 0x21 gives 1.
			MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC5, 0x00, 0x2E, Convert.ToByte(string.Format("{0:X2}", this.BProfileData[1 + 256 * MainPage.Define.NowProfile]).Substring(1, 1), 16) }, Define.MouseDevice, 9);
			MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x01, Convert.ToByte(string.Format("{0:X2}", this.BProfileData[5 + 256 * MainPage.Define.NowProfile]).Substring(1, 1), 16) }, Define.MouseDevice, 9);
			#endregion

			//使用者通知系統是否改動過使用者設定
			this.DialogResult = false;
		}
		#endregion

		#region [OK]按下後 離開本視窗
		/// <summary>
		/// Commits the working copy: each differing byte of the current profile is written into the
		/// shared EEPROM array and sent to the device, so later comparisons against that array see
		/// the new values. DialogResult true closes the window and tells the owner that settings
		/// changed.
		/// </summary>
		private void OKB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			#region 只有更改原本有差異的滑鼠效能設定
			for (int i = 0x0; i < 256; i++)
			{
				if (this.BProfileData[i + 256 * MainPage.Define.NowProfile] != EEPROM.EEPROMAddress.ProfileData[i + 256 * MainPage.Define.NowProfile])
				{
					EEPROM.EEPROMAddress.ProfileData[i + 256 * MainPage.Define.NowProfile] = this.BProfileData[i + 256 * MainPage.Define.NowProfile];
					MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, (byte)(i), this.BProfileData[i + 256 * MainPage.Define.NowProfile] }, Define.MouseDevice, 9);
				}
			}

			// The lift-off report is sent only when byte 1 is 5 or more, while the byte 5 report
			// below is always sent.
			if (this.BProfileData[1 + 256 * MainPage.Define.NowProfile] >= 5)
			{
				MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC5, 0x00, 0x2E, Convert.ToByte(string.Format("{0:X2}", this.BProfileData[1 + 256 * MainPage.Define.NowProfile]).Substring(1, 1), 16) }, Define.MouseDevice, 9);
			}
			MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x01, Convert.ToByte(string.Format("{0:X2}", this.BProfileData[5 + 256 * MainPage.Define.NowProfile]).Substring(1, 1), 16) }, Define.MouseDevice, 9);
			#endregion

			//使用者通知系統是否改動過使用者設定
			this.DialogResult = true;
		}
		#endregion

		#region [Apply]按下後 發送控制碼但不離開本視窗
		/// <summary>
		/// Sends changes without closing. It compares with BProfileRawData instead of the EEPROM
		/// array, copies each sent byte into that baseline so the next Apply sends only newer
		/// edits, and leaves the EEPROM array untouched. Because of that, a later Cancel still
		/// finds these bytes different from the EEPROM copy and sends the old values back.
		/// </summary>
		private void ApplyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			#region 只有更改原本有差異的滑鼠效能設定
			for (int i = 0x0; i < 256; i++)
			{
				if (this.BProfileData[i + 256 * MainPage.Define.NowProfile] != this.BProfileRawData[i + 256 * MainPage.Define.NowProfile])
				{
					this.BProfileRawData[i + 256 * MainPage.Define.NowProfile] = this.BProfileData[i + 256 * MainPage.Define.NowProfile];
					MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, (byte)i, this.BProfileData[i + 256 * MainPage.Define.NowProfile] }, Define.MouseDevice, 9);
				}
			}

			// Same conditional lift-off report as in OK.
			if (this.BProfileData[1 + 256 * MainPage.Define.NowProfile] >= 5)
			{
				MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC5, 0x00, 0x2E, Convert.ToByte(string.Format("{0:X2}", this.BProfileData[1 + 256 * MainPage.Define.NowProfile]).Substring(1, 1), 16) }, Define.MouseDevice, 9);
			}
			MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x01, Convert.ToByte(string.Format("{0:X2}", this.BProfileData[5 + 256 * MainPage.Define.NowProfile]).Substring(1, 1), 16) }, Define.MouseDevice, 9);
			#endregion

			// Stays disabled until a handler records another change.
			this.ApplyB.IsEnabled = false;
		}
		#endregion
		#region 下拉式選單 DPI level3~4選中斷
		/// <summary>
		/// Rewrites byte 5 for the chosen number of slots. Bit 7 (sensor) and bits 3 to 2 are kept,
		/// bits 6 to 4 become index + 1, and bits 1 to 0 (the selected slot) are clamped to the
		/// highest enabled slot. Example: index 1 with byte 5 = "00110011" (slot 3 selected): "11"
		/// is above 1, so D2 gets ZIndex 1 and the bits become "01", giving "0"+"010"+"00"+"01" =
		/// 0x21.
		/// </summary>
		private void DLEVELS_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			string B5_b = Convert.ToString(this.BProfileData[0 + 256 * MainPage.Define.NowProfile + 5], 2);
			if (B5_b.Length < 8)
			{
				while (B5_b.Length < 8)
				{
					B5_b = "0" + B5_b;
				}
			}
			string B5_b_Left1 = B5_b.Substring(0, 1);
			string B5_b_Right45_01 = B5_b.Substring(6, 2);
			string B5_b_Mid46_01 = B5_b.Substring(4, 2);

			switch (this.DLEVELS.SelectedIndex)
			{
				case 0:

					#region LEVEL 1

					if (Convert.ToInt16(B5_b_Right45_01, 2) > 0)
					{
						Panel.SetZIndex(this.D1, 1);
						Panel.SetZIndex(this.D2, 0);
						Panel.SetZIndex(this.D3, 0);
						Panel.SetZIndex(this.D4, 0);
						B5_b_Right45_01 = "00";
					}

					B5_b = B5_b_Left1 + "001" + B5_b_Mid46_01 + B5_b_Right45_01;
					this.BProfileData[0 + 256 * MainPage.Define.NowProfile + 5] = Convert.ToByte(B5_b, 2);

					// Slot grids beyond the chosen count are hidden so they cannot be clicked.
					this.D1.Visibility = Visibility.Visible;
					this.D2.Visibility = Visibility.Hidden;
					this.D3.Visibility = Visibility.Hidden;
					this.D4.Visibility = Visibility.Hidden;
					#endregion
					break;
				case 1:

					#region LEVEL 2

					if (Convert.ToInt16(B5_b_Right45_01, 2) > 1)
					{
						Panel.SetZIndex(this.D1, 0);
						Panel.SetZIndex(this.D2, 1);
						Panel.SetZIndex(this.D3, 0);
						Panel.SetZIndex(this.D4, 0);
						B5_b_Right45_01 = "01";
					}

					B5_b = B5_b_Left1 + "010" + B5_b_Mid46_01 + B5_b_Right45_01;
					this.BProfileData[0 + 256 * MainPage.Define.NowProfile + 5] = Convert.ToByte(B5_b, 2);

					this.D1.Visibility = Visibility.Visible;
					this.D2.Visibility = Visibility.Visible;
					this.D3.Visibility = Visibility.Hidden;
					this.D4.Visibility = Visibility.Hidden;
					#endregion
					break;
				case 2:

					#region LEVEL 3

					if (Convert.ToInt16(B5_b_Right45_01, 2) > 2)
					{
						Panel.SetZIndex(this.D1, 0);
						Panel.SetZIndex(this.D2, 0);
						Panel.SetZIndex(this.D3, 1);
						Panel.SetZIndex(this.D4, 0);
						B5_b_Right45_01 = "10";
					}

					B5_b = B5_b_Left1 + "011" + B5_b_Mid46_01 + B5_b_Right45_01;
					this.BProfileData[0 + 256 * MainPage.Define.NowProfile + 5] = Convert.ToByte(B5_b, 2);

					this.D1.Visibility = Visibility.Visible;
					this.D2.Visibility = Visibility.Visible;
					this.D3.Visibility = Visibility.Visible;
					this.D4.Visibility = Visibility.Hidden;
					#endregion
					break;
				case 3:

					#region LEVEL 4

					if (Convert.ToInt16(B5_b_Right45_01, 2) > 3)
					{
						Panel.SetZIndex(this.D1, 0);
						Panel.SetZIndex(this.D2, 0);
						Panel.SetZIndex(this.D3, 0);
						Panel.SetZIndex(this.D4, 1);
						B5_b_Right45_01 = "11";
					}

					B5_b = B5_b_Left1 + "100" + B5_b_Mid46_01 + B5_b_Right45_01;
					this.BProfileData[0 + 256 * MainPage.Define.NowProfile + 5] = Convert.ToByte(B5_b, 2);

					this.D1.Visibility = Visibility.Visible;
					this.D2.Visibility = Visibility.Visible;
					this.D3.Visibility = Visibility.Visible;
					this.D4.Visibility = Visibility.Visible;
					#endregion
					break;
			}


			// Uses the possibly clamped slot index, so the sliders show the slot that is now
			// selected.
			this.UpdateDPIUIValue(Convert.ToByte(B5_b_Right45_01, 2));

			this.ApplyB.IsEnabled = true;
		}
		#endregion
		#region DPI選取切換
		/// <summary>
		/// Marks the press handled so clicking a slot grid does not reach the window drag handler.
		/// </summary>
		private void D1_MouseDown(object sender, MouseButtonEventArgs e)
		{
			e.Handled = true;
		}

		/// <summary>
		/// Shared click handler for the four slot grids, told apart by the sender's Name. It stores
		/// the slot index in bits 1 to 0 of byte 5, keeping bits 7 to 2, gives that grid ZIndex 1,
		/// and sets the link toggle and sliders for the slot the same way UpdateDPIUIValue does.
		/// The T?X preview handlers also call it, so the sender must be a Grid named D1 to D4.
		/// </summary>
		private void D1_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			this.windowisactive = false;

			string LinkB2ImageS = ((ImageBrush)this.LinkB2.Background).ImageSource.ToString();

			string B5_b = Convert.ToString(this.BProfileData[0 + 256 * MainPage.Define.NowProfile + 5], 2);
			if (B5_b.Length < 8)
			{
				while (B5_b.Length < 8)
				{
					B5_b = "0" + B5_b;
				}
			}

			#region 取得Grid物件
			if (((Grid)sender).Name == "D1")
			{
				// Example: byte 5 = "00100001" with D1 clicked becomes "001000" + "00" = 0x20.
				this.BProfileData[0 + 256 * MainPage.Define.NowProfile + 5] = Convert.ToByte(B5_b.Substring(0, 6) + "00", 2);

				#region 顯示索引
				Panel.SetZIndex(this.D1, 1);
				Panel.SetZIndex(this.D2, 0);
				Panel.SetZIndex(this.D3, 0);
				Panel.SetZIndex(this.D4, 0);
				#endregion

				#region DPI設定UI控制
				if (this.BProfileData[6 + 256 * MainPage.Define.NowProfile] == this.BProfileData[7 + 256 * MainPage.Define.NowProfile])
				{

					this.LinkB2.IsChecked = true;
					this.LinkB2.IsChecked = false;
					windowisactive = true;
					this.SenSlider.Value = this.BProfileData[6 + 256 * MainPage.Define.NowProfile];
				}
				else
				{
					this.SenSliderGrid.Visibility = Visibility.Visible;
					this.SenSlider.Visibility = Visibility.Hidden;
					this.XY.Visibility = Visibility.Hidden;

					this.LinkB2.IsChecked = false;
					this.LinkB2.IsChecked = true;
					windowisactive = true;
					this.SenSliderY.Value = this.BProfileData[6 + 256 * MainPage.Define.NowProfile];
					this.SenSliderX.Value = this.BProfileData[7 + 256 * MainPage.Define.NowProfile];
				}
				#endregion
			}
			else if (((Grid)sender).Name == "D2")
			{
				this.BProfileData[0 + 256 * MainPage.Define.NowProfile + 5] = Convert.ToByte(B5_b.Substring(0, 6) + "01", 2);

				#region 顯示索引
				Panel.SetZIndex(this.D1, 0);
				Panel.SetZIndex(this.D2, 1);
				Panel.SetZIndex(this.D3, 0);
				Panel.SetZIndex(this.D4, 0);
				#endregion

				#region DPI設定UI控制
				if (this.BProfileData[8 + 256 * MainPage.Define.NowProfile] == this.BProfileData[9 + 256 * MainPage.Define.NowProfile])
				{

					this.LinkB2.IsChecked = true;
					this.LinkB2.IsChecked = false;
					windowisactive = true;
					this.SenSlider.Value = this.BProfileData[8 + 256 * MainPage.Define.NowProfile];
				}
				else
				{
					this.SenSliderGrid.Visibility = Visibility.Visible;
					this.SenSlider.Visibility = Visibility.Hidden;
					this.XY.Visibility = Visibility.Hidden;

					this.LinkB2.IsChecked = false;
					this.LinkB2.IsChecked = true;
					windowisactive = true;
					this.SenSliderY.Value = this.BProfileData[8 + 256 * MainPage.Define.NowProfile];
					this.SenSliderX.Value = this.BProfileData[9 + 256 * MainPage.Define.NowProfile];
				}
				#endregion
			}
			else if (((Grid)sender).Name == "D3")
			{
				this.BProfileData[0 + 256 * MainPage.Define.NowProfile + 5] = Convert.ToByte(B5_b.Substring(0, 6) + "10", 2);

				#region 顯示索引
				Panel.SetZIndex(this.D1, 0);
				Panel.SetZIndex(this.D2, 0);
				Panel.SetZIndex(this.D3, 1);
				Panel.SetZIndex(this.D4, 0);
				#endregion

				#region DPI設定UI控制
				if (this.BProfileData[10 + 256 * MainPage.Define.NowProfile] == this.BProfileData[11 + 256 * MainPage.Define.NowProfile])
				{

					this.LinkB2.IsChecked = true;
					this.LinkB2.IsChecked = false;
					windowisactive = true;
					this.SenSlider.Value = this.BProfileData[10 + 256 * MainPage.Define.NowProfile];
				}
				else
				{
					this.SenSliderGrid.Visibility = Visibility.Visible;
					this.SenSlider.Visibility = Visibility.Hidden;
					this.XY.Visibility = Visibility.Hidden;

					this.LinkB2.IsChecked = false;
					this.LinkB2.IsChecked = true;
					windowisactive = true;
					this.SenSliderY.Value = this.BProfileData[10 + 256 * MainPage.Define.NowProfile];
					this.SenSliderX.Value = this.BProfileData[11 + 256 * MainPage.Define.NowProfile];
				}
				#endregion
			}
			else if (((Grid)sender).Name == "D4")
			{
				this.BProfileData[0 + 256 * MainPage.Define.NowProfile + 5] = Convert.ToByte(B5_b.Substring(0, 6) + "11", 2);

				#region 顯示索引
				Panel.SetZIndex(this.D1, 0);
				Panel.SetZIndex(this.D2, 0);
				Panel.SetZIndex(this.D3, 0);
				Panel.SetZIndex(this.D4, 1);
				#endregion

				#region DPI設定UI控制
				if (this.BProfileData[12 + 256 * MainPage.Define.NowProfile] == this.BProfileData[13 + 256 * MainPage.Define.NowProfile])
				{

					this.LinkB2.IsChecked = true;
					this.LinkB2.IsChecked = false;
					windowisactive = true;
					this.SenSlider.Value = this.BProfileData[12 + 256 * MainPage.Define.NowProfile];
				}
				else
				{
					this.SenSliderGrid.Visibility = Visibility.Visible;
					this.SenSlider.Visibility = Visibility.Hidden;
					this.XY.Visibility = Visibility.Hidden;

					this.LinkB2.IsChecked = false;
					this.LinkB2.IsChecked = true;
					windowisactive = true;
					this.SenSliderY.Value = this.BProfileData[12 + 256 * MainPage.Define.NowProfile];
					this.SenSliderX.Value = this.BProfileData[13 + 256 * MainPage.Define.NowProfile];
				}
				#endregion
			}
			#endregion


			this.ApplyB.IsEnabled = true;
		}
		#endregion

		#region DPI X和Y滑桿
		/// <summary>
		/// Shared by SenSliderX, SenSliderY and the combined SenSlider, told apart by Name, and it
		/// acts only while windowisactive. The active slot is the grid with ZIndex 1. X writes its
		/// odd byte, Y its even byte and the combined slider both. Labels X, Y and XY follow the
		/// thumb and show the value times 100.
		/// </summary>
		private void SenSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			if (this.windowisactive)
			{
				#region  抓取現在要設定的DPI OBJECT名稱
				// ValueChanged can fire while XAML is still loading, before the named labels are
				// assigned, so nothing runs until all three exist. The rounding assignment below
				// re-enters this handler when the value was fractional: the inner call does the
				// update with the integral value, and the outer call repeats it with the same
				// value.
				if (this.X != null && this.Y != null && this.XY != null)
				{
					((Slider)sender).Value = Convert.ToInt32(((Slider)sender).Value);

					if (((Slider)sender).Name == "SenSliderX")
					{
						// The label offset is 11 + (value − 1) × 2 pixels, so value 1 sits at 11
						// and value 16 at 41.
						this.X.Margin = new Thickness(11 + (((Slider)sender).Value - 1) * 2, 4, 0, 0);
						this.X.Content = (((Slider)sender).Value * 100).ToString();

						if (Panel.GetZIndex(this.D1) == 1)
						{
							this.T1X.Text = this.X.Content.ToString();
							this.BProfileData[7 + 256 * MainPage.Define.NowProfile] = (byte)((Slider)sender).Value;
						}
						else if (Panel.GetZIndex(this.D2) == 1)
						{
							this.T2X.Text = this.X.Content.ToString();
							this.BProfileData[9 + 256 * MainPage.Define.NowProfile] = (byte)((Slider)sender).Value;
						}
						else if (Panel.GetZIndex(this.D3) == 1)
						{
							this.T3X.Text = this.X.Content.ToString();
							this.BProfileData[11 + 256 * MainPage.Define.NowProfile] = (byte)((Slider)sender).Value;
						}
						else if (Panel.GetZIndex(this.D4) == 1)
						{
							this.T4X.Text = this.X.Content.ToString();
							this.BProfileData[13 + 256 * MainPage.Define.NowProfile] = (byte)((Slider)sender).Value;
						}
					}
					else if (((Slider)sender).Name == "SenSliderY")
					{
						this.Y.Margin = new Thickness(11 + (((Slider)sender).Value - 1) * 2, 33, 0, 0);
						this.Y.Content = (((Slider)sender).Value * 100).ToString();

						if (Panel.GetZIndex(this.D1) == 1)
						{
							this.T1Y.Text = this.Y.Content.ToString();
							this.BProfileData[6 + 256 * MainPage.Define.NowProfile] = (byte)((Slider)sender).Value;
						}
						else if (Panel.GetZIndex(this.D2) == 1)
						{
							this.T2Y.Text = this.Y.Content.ToString();
							this.BProfileData[8 + 256 * MainPage.Define.NowProfile] = (byte)((Slider)sender).Value;
						}
						else if (Panel.GetZIndex(this.D3) == 1)
						{
							this.T3Y.Text = this.Y.Content.ToString();
							this.BProfileData[10 + 256 * MainPage.Define.NowProfile] = (byte)((Slider)sender).Value;
						}
						else if (Panel.GetZIndex(this.D4) == 1)
						{
							this.T4Y.Text = this.Y.Content.ToString();
							this.BProfileData[12 + 256 * MainPage.Define.NowProfile] = (byte)((Slider)sender).Value;
						}
					}
					else if (((Slider)sender).Name == "SenSlider")
					{
						// The combined label uses a left base of 80 and a top of 214, so value 16
						// gives a left margin of 110.
						this.XY.Margin = new Thickness(80 + (((Slider)sender).Value - 1) * 2, 214, 0, 0);
						this.XY.Content = (((Slider)sender).Value * 100).ToString();

						if (Panel.GetZIndex(this.D1) == 1)
						{
							this.T1XY.Text = this.XY.Content.ToString();
							this.BProfileData[6 + 256 * MainPage.Define.NowProfile] = (byte)((Slider)sender).Value;
							this.BProfileData[7 + 256 * MainPage.Define.NowProfile] = (byte)((Slider)sender).Value;
						}
						else if (Panel.GetZIndex(this.D2) == 1)
						{
							this.T2XY.Text = this.XY.Content.ToString();
							this.BProfileData[8 + 256 * MainPage.Define.NowProfile] = (byte)((Slider)sender).Value;
							this.BProfileData[9 + 256 * MainPage.Define.NowProfile] = (byte)((Slider)sender).Value;
						}
						else if (Panel.GetZIndex(this.D3) == 1)
						{
							this.T3XY.Text = this.XY.Content.ToString();
							this.BProfileData[10 + 256 * MainPage.Define.NowProfile] = (byte)((Slider)sender).Value;
							this.BProfileData[11 + 256 * MainPage.Define.NowProfile] = (byte)((Slider)sender).Value;
						}
						else if (Panel.GetZIndex(this.D4) == 1)
						{
							this.T4XY.Text = this.XY.Content.ToString();
							this.BProfileData[12 + 256 * MainPage.Define.NowProfile] = (byte)((Slider)sender).Value;
							this.BProfileData[13 + 256 * MainPage.Define.NowProfile] = (byte)((Slider)sender).Value;
						}
					}
				}
				#endregion

				this.ApplyB.IsEnabled = true;
			}
		}
		#endregion

		#region 切換 Polling Rate & SENSOR (ON / OFF)
		/// <summary>
		/// Shared Checked handler for the four polling-rate buttons and for SON/SOFF.
		/// Window.IsActive is true only while this window is the active one, so checks made by
		/// initData before the window is shown write nothing.
		/// </summary>
		private void P125_Checked(object sender, RoutedEventArgs e)
		{
			if (this.IsActive)
			{
				string B5_b = Convert.ToString(this.BProfileData[0 + 256 * MainPage.Define.NowProfile], 2);
				if (B5_b.Length < 8)
				{
					while (B5_b.Length < 8)
					{
						B5_b = "0" + B5_b;
					}
				}

				if (((RadioButton)sender).Name == "P125")
				{
					// The low nibble of byte 0 is replaced by a one-hot pattern while the high
					// nibble (angle value) is kept. For example, 0x32 with P125 becomes
					// "0011"+"1000" = 0x38.
					this.BProfileData[0 + 256 * MainPage.Define.NowProfile] = Convert.ToByte(B5_b.Substring(0, 4) + "1000", 2);
				}
				else if (((RadioButton)sender).Name == "P250")
				{
					this.BProfileData[0 + 256 * MainPage.Define.NowProfile] = Convert.ToByte(B5_b.Substring(0, 4) + "0100", 2);
				}
				else if (((RadioButton)sender).Name == "P500")
				{
					this.BProfileData[0 + 256 * MainPage.Define.NowProfile] = Convert.ToByte(B5_b.Substring(0, 4) + "0010", 2);
				}
				else if (((RadioButton)sender).Name == "P1000")
				{
					this.BProfileData[0 + 256 * MainPage.Define.NowProfile] = Convert.ToByte(B5_b.Substring(0, 4) + "0001", 2);
				}
				else if (((RadioButton)sender).Name == "SON")
				{

					B5_b = Convert.ToString(this.BProfileData[0 + 256 * MainPage.Define.NowProfile + 5], 2);
					if (B5_b.Length < 8)
					{
						while (B5_b.Length < 8)
						{
							B5_b = "0" + B5_b;
						}
					}

					// 0 + string is string concatenation in C#, so this builds "0" followed by the
					// other seven bits, clearing bit 7 of byte 5.
					this.BProfileData[0 + 256 * MainPage.Define.NowProfile + 5] = Convert.ToByte(0 + B5_b.Substring(1, 3) + B5_b.Substring(4, 4), 2);
				}
				else if (((RadioButton)sender).Name == "SOFF")
				{
					#region SENSOR OFF的Warning
					// Turning the sensor off needs confirmation through a modal warning owned by
					// this window.
					var Warning2 = new Warning.Warning("Warning!", "Turning OFF the sensor will disable current mouse movement. Ensure you have another mouse before disabling.")
					{
						Owner = this
					};
					Warning2.ShowDialog();

					if (Warning2.DialogResult == true)
					{
						B5_b = Convert.ToString(this.BProfileData[0 + 256 * MainPage.Define.NowProfile + 5], 2);
						if (B5_b.Length < 8)
						{
							while (B5_b.Length < 8)
							{
								B5_b = "0" + B5_b;
							}
						}
						// Same concatenation with 1, setting bit 7 of byte 5.
						this.BProfileData[0 + 256 * MainPage.Define.NowProfile + 5] = Convert.ToByte(1 + B5_b.Substring(1, 3) + B5_b.Substring(4, 4), 2);
					}
					else
					{
						// If the user declines, SON is checked again. That runs this handler for
						// SON and clears bit 7, so byte 5 keeps the sensor on.
						this.SON.IsChecked = true;
					}
					#endregion
				}
				this.ApplyB.IsEnabled = true;
			}
		}
		#endregion

		#region LiftOFFSlider
		/// <summary>
		/// Re-encodes byte 1 from the lift-off slider: the top two bits are kept, bit 5 is set, bit
		/// 4 is cleared and the low nibble becomes the slider value. Example: byte 1 = 0xC7 and
		/// value 10 give 0xE0 + 10 = 0xEA. Unlike the other sliders it is gated only on
		/// BProfileData existing, so it also runs for values set by initData.
		/// </summary>
		private void LiftOFFSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			if (this.BProfileData != null)
			{
				// The rounding assignment re-enters the handler when the value changed, and the
				// nested call does the same encoding.
				this.LiftOFFSlider.Value = Convert.ToInt16(this.LiftOFFSlider.Value);

				string B1_b = Convert.ToString(this.BProfileData[0 + 256 * MainPage.Define.NowProfile + 1], 2);
				if (B1_b.Length < 8)
				{
					while (B1_b.Length < 8)
					{
						B1_b = "0" + B1_b;
					}
				}
				this.BProfileData[1 + 256 * MainPage.Define.NowProfile] = (byte)((Convert.ToByte(B1_b.Substring(0, 2) + "100000", 2)) + (Convert.ToByte(this.LiftOFFSlider.Value)));
			}

			// This line is outside the null check, so ApplyB is enabled even for value changes
			// that happen before data exists.
			this.ApplyB.IsEnabled = true;
		}
		#endregion

		#region 鍵盤輸入驗證
		/// <summary>
		/// Rejects every key outside the top-row and numeric-keypad digit ranges by marking it
		/// handled. The comparisons rely on D0 to D9 and NumPad0 to NumPad9 being consecutive in
		/// the Key enum.
		/// </summary>
		private void T1X_KeyDown(object sender, KeyEventArgs e)
		{
			if ((Key.D0 > e.Key || e.Key > Key.D9) && (Key.NumPad0 > e.Key || e.Key > Key.NumPad9))
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Shared by the separate X/Y textboxes: a Name containing "X" drives SenSliderX, and any
		/// other Name drives SenSliderY. Text is cut to 5 characters and capped at 16000, and each
		/// rewrite of Text raises this handler again.
		/// </summary>
		private void T1X_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
		{
			if (((TextBox)sender).Text.Length > 5)
			{
				((TextBox)sender).Text = ((TextBox)sender).Text.Remove(5);
			}

			// Empty or non-numeric text makes Convert.ToInt32 throw; the exception is swallowed
			// and the text is left as it is.
			try
			{
				if (Convert.ToInt32(((TextBox)sender).Text) > 16000)
				{
					((TextBox)sender).Text = "16000";
				}
			}
			catch (SystemException)
			{
			}

			if (this.windowisactive)
			{
				if (((TextBox)sender).Name.Contains("X"))
				{
					try
					{
						// Integer division maps text to slider steps, so "1650" becomes 16. The
						// slider handler then writes the active slot's box back as "1600".
						this.SenSliderX.Value = Convert.ToInt32(((TextBox)sender).Text) / 100;
					}
					catch (SystemException)
					{
					}
				}
				else
				{
					try
					{
						this.SenSliderY.Value = Convert.ToInt32(((TextBox)sender).Text) / 100;
					}
					catch (SystemException)
					{
					}
				}
			}

			((TextBox)sender).Select(((TextBox)sender).Text.Length, 0);
		}
		#endregion
		#region T相關TextBox按下啟動相對應設定
		/// <summary>
		/// DPI 1 X的PreviewMouseLeftButtonUp事件
		/// </summary>
		private void T1X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// A click on an inactive slot's box first selects that slot through the grid click
			// handler, then returns focus to the clicked box.
			if (Panel.GetZIndex(this.D1) == 0)
			{
				D1_MouseLeftButtonUp(this.D1, e);
				((Control)sender).Focus();
			}
		}

		/// <summary>
		/// DPI 2 X的PreviewMouseLeftButtonUp事件
		/// </summary>
		private void T2X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (Panel.GetZIndex(this.D2) == 0)
			{
				D1_MouseLeftButtonUp(this.D2, e);
				((Control)sender).Focus();
			}
		}

		/// <summary>
		/// DPI 3 X的PreviewMouseLeftButtonUp事件
		/// </summary>
		private void T3X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (Panel.GetZIndex(this.D3) == 0)
			{
				D1_MouseLeftButtonUp(this.D3, e);
				((Control)sender).Focus();
			}
		}

		/// <summary>
		/// DPI 4 X的PreviewMouseLeftButtonUp事件
		/// </summary>
		private void T4X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (Panel.GetZIndex(this.D4) == 0)
			{
				D1_MouseLeftButtonUp(this.D4, e);
				((Control)sender).Focus();
			}
		}
		#endregion

		#region DPI XY TextChanged
		/// <summary>
		/// Combined-box version of the textbox handler: the same 5-character cut and 16000 cap,
		/// driving SenSlider, so "800" gives 8.
		/// </summary>
		private void T1XY_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
		{
			if (((TextBox)sender).Text.Length > 5)
			{
				((TextBox)sender).Text = ((TextBox)sender).Text.Remove(5);
			}

			try
			{
				if (Convert.ToInt32(((TextBox)sender).Text) > 16000)
				{
					((TextBox)sender).Text = "16000";
				}
			}
			catch (SystemException)
			{
			}

			if (this.windowisactive)
			{
				try
				{
					this.SenSlider.Value = Convert.ToInt32(((TextBox)sender).Text) / 100;
				}
				catch (SystemException)
				{
				}
			}

			((TextBox)sender).Select(((TextBox)sender).Text.Length, 0);
		}
		#endregion

		#region LINK DPI X&Y (ON / OFF)
		/// <summary>
		/// Switches the active slot to separate X/Y editing. While windowisactive is set, both
		/// sliders take the combined value, so the slot starts with equal X and Y. When called from
		/// the toggle sequence with windowisactive cleared, only the controls switch.
		/// </summary>
		private void LinkB2_Checked(object sender, RoutedEventArgs e)
		{
			this.SenSliderGrid.Visibility = Visibility.Visible;
			this.SenSlider.Visibility = Visibility.Hidden;
			this.XY.Visibility = Visibility.Hidden;

			if (this.windowisactive)
			{
				this.SenSliderX.Value = this.SenSlider.Value;
				this.SenSliderY.Value = this.SenSlider.Value;
			}

			if (Panel.GetZIndex(this.D1) == 1)
			{
				this.T1X.Visibility = Visibility.Visible;
				this.T1Y.Visibility = Visibility.Visible;
				this.LT1X.Visibility = Visibility.Visible;
				this.LT1Y.Visibility = Visibility.Visible;

				this.T1X.IsEnabled = true;
				this.T1Y.IsEnabled = true;
				this.LT1X.IsEnabled = true;
				this.LT1Y.IsEnabled = true;

				this.T1XY.Visibility = Visibility.Hidden;
				this.T1XY.IsEnabled = false;
			}
			else if (Panel.GetZIndex(this.D2) == 1)
			{
				this.T2X.Visibility = Visibility.Visible;
				this.T2Y.Visibility = Visibility.Visible;
				this.LT2X.Visibility = Visibility.Visible;
				this.LT2Y.Visibility = Visibility.Visible;

				this.T2X.IsEnabled = true;
				this.T2Y.IsEnabled = true;
				this.LT2X.IsEnabled = true;
				this.LT2Y.IsEnabled = true;

				this.T2XY.Visibility = Visibility.Hidden;
				this.T2XY.IsEnabled = false;
			}
			else if (Panel.GetZIndex(this.D3) == 1)
			{
				this.T3X.Visibility = Visibility.Visible;
				this.T3Y.Visibility = Visibility.Visible;
				this.LT3X.Visibility = Visibility.Visible;
				this.LT3Y.Visibility = Visibility.Visible;

				this.T3X.IsEnabled = true;
				this.T3Y.IsEnabled = true;
				this.LT3X.IsEnabled = true;
				this.LT3Y.IsEnabled = true;

				this.T3XY.Visibility = Visibility.Hidden;
				this.T3XY.IsEnabled = false;
			}
			else if (Panel.GetZIndex(this.D4) == 1)
			{
				this.T4X.Visibility = Visibility.Visible;
				this.T4Y.Visibility = Visibility.Visible;
				this.LT4X.Visibility = Visibility.Visible;
				this.LT4Y.Visibility = Visibility.Visible;

				this.T4X.IsEnabled = true;
				this.T4Y.IsEnabled = true;
				this.LT4X.IsEnabled = true;
				this.LT4Y.IsEnabled = true;

				this.T4XY.Visibility = Visibility.Hidden;
				this.T4XY.IsEnabled = false;
			}
			this.ApplyB.IsEnabled = true;
		}

		/// <summary>
		/// Switches the active slot back to one combined value taken from SenSliderX. Assigning a
		/// slider its current value raises no ValueChanged, so when SenSlider already equals X it
		/// is moved one step away and back, forcing SenSlider_ValueChanged to write X into both
		/// bytes. The step goes up at the Minimum and down at the Maximum so it stays inside the
		/// range.
		/// </summary>
		private void LinkB2_Unchecked(object sender, RoutedEventArgs e)
		{

			this.SenSliderGrid.Visibility = Visibility.Hidden;
			this.SenSlider.Visibility = Visibility.Visible;
			this.XY.Visibility = Visibility.Visible;

			if (this.windowisactive)
			{
				if (this.SenSlider.Value != this.SenSliderX.Value)
				{
					this.SenSlider.Value = this.SenSliderX.Value;
				}
				else if (this.SenSlider.Value == this.SenSlider.Minimum)
				{
					this.SenSlider.Value = this.SenSlider.Value + 1;
					this.SenSlider.Value = this.SenSliderX.Value;
				}
				else if (this.SenSlider.Value == this.SenSlider.Maximum)
				{
					this.SenSlider.Value = this.SenSlider.Value - 1;
					this.SenSlider.Value = this.SenSliderX.Value;
				}
				else
				{
					// Example: both sliders at 16 and not at a limit: SenSlider goes to 17 and
					// then back to 16, running the handler twice and ending with both bytes of the
					// slot at 16.
					this.SenSlider.Value = this.SenSlider.Value + 1;
					this.SenSlider.Value = this.SenSliderX.Value;
				}
			}

			if (Panel.GetZIndex(this.D1) == 1)
			{
				this.T1X.Visibility = Visibility.Hidden;
				this.T1Y.Visibility = Visibility.Hidden;
				this.LT1X.Visibility = Visibility.Hidden;
				this.LT1Y.Visibility = Visibility.Hidden;

				this.T1X.IsEnabled = false;
				this.T1Y.IsEnabled = false;
				this.LT1X.IsEnabled = false;
				this.LT1Y.IsEnabled = false;

				this.T1XY.Visibility = Visibility.Visible;
				this.T1XY.IsEnabled = true;
			}
			else if (Panel.GetZIndex(this.D2) == 1)
			{
				this.T2X.Visibility = Visibility.Hidden;
				this.T2Y.Visibility = Visibility.Hidden;
				this.LT2X.Visibility = Visibility.Hidden;
				this.LT2Y.Visibility = Visibility.Hidden;

				this.T2X.IsEnabled = false;
				this.T2Y.IsEnabled = false;
				this.LT2X.IsEnabled = false;
				this.LT2Y.IsEnabled = false;

				this.T2XY.Visibility = Visibility.Visible;
				this.T2XY.IsEnabled = true;
			}
			else if (Panel.GetZIndex(this.D3) == 1)
			{
				this.T3X.Visibility = Visibility.Hidden;
				this.T3Y.Visibility = Visibility.Hidden;
				this.LT3X.Visibility = Visibility.Hidden;
				this.LT3Y.Visibility = Visibility.Hidden;

				this.T3X.IsEnabled = false;
				this.T3Y.IsEnabled = false;
				this.LT3X.IsEnabled = false;
				this.LT3Y.IsEnabled = false;

				this.T3XY.Visibility = Visibility.Visible;
				this.T3XY.IsEnabled = true;
			}
			else if (Panel.GetZIndex(this.D4) == 1)
			{
				this.T4X.Visibility = Visibility.Hidden;
				this.T4Y.Visibility = Visibility.Hidden;
				this.LT4X.Visibility = Visibility.Hidden;
				this.LT4Y.Visibility = Visibility.Hidden;

				this.T4X.IsEnabled = false;
				this.T4Y.IsEnabled = false;
				this.LT4X.IsEnabled = false;
				this.LT4Y.IsEnabled = false;

				this.T4XY.Visibility = Visibility.Visible;
				this.T4XY.IsEnabled = true;
			}
			this.ApplyB.IsEnabled = true;
		}
		#endregion

		#region ASlider (ANGLE SNAPPING 1 角度修正|| 0 沒有角度修正)
		/// <summary>
		/// Writes the rounded angle slider into the high hex digit of byte 0, keeping the low digit
		/// (polling rate). Example: byte 0 = 0x32 and value 1 give "1"+"2" = 0x12.
		/// </summary>
		private void ASlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			if (this.IsActive)
			{
				this.ASlider.Value = Math.Round(this.ASlider.Value, 0);

				string B0_b = string.Format("{0:X2}", this.BProfileData[0 + 256 * MainPage.Define.NowProfile]);

				this.BProfileData[0 + 256 * MainPage.Define.NowProfile] = Convert.ToByte(string.Format("{0:X1}", (int)this.ASlider.Value) + B0_b.Substring(1, 1), 16);

				this.ApplyB.IsEnabled = true;
			}
		}
		#endregion

		#region BSlider (BUTTON RESPONSE 短→快 長→慢)
		/// <summary>
		/// Stores twice the rounded slider value in byte 2, the inverse of the halving in initData,
		/// so value 4 stores 8.
		/// </summary>
		private void BSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			if (this.IsActive)
			{
				this.BSlider.Value = Math.Round(this.BSlider.Value, 0);

				this.BProfileData[0 + 256 * MainPage.Define.NowProfile + 2] = (byte)(this.BSlider.Value * 2);

				this.ApplyB.IsEnabled = true;
			}
		}
		#endregion

		#region Window 視窗失去焦點時的通用事件
		/// <summary>
		/// Restores full opacity on activation unless the first owned window is still open without
		/// a DialogResult. An exception while reading that value also restores it.
		/// </summary>
		private void Window_Activated(object sender, EventArgs e)
		{
			if (this.OwnedWindows.Count > 0)
			{
				try
				{
					if (this.OwnedWindows[0].DialogResult.HasValue)
					{
						this.Opacity = 1;
					}
				}
				catch (Exception)
				{
					this.Opacity = 1;
				}
			}
			else
			{
				this.Opacity = 1;
			}
		}
		#endregion

		#region T1X_PreviewMouseLeftButtonDown
		/// <summary>
		/// Leaves the event unhandled so it keeps routing to the box and its other handlers.
		/// </summary>
		private void T1X_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			e.Handled = false;
		}
		#endregion
	}
}
