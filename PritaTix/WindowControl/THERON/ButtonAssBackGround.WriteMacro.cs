/*
 * Copies the MacroData buffer into one EEPROM.EEPROMAddress mirror array and sends it to the
 * mouse. The mirror is chosen by MainPage.Define.NowProfile and ButtonNum. Nothing happens unless
 * the Function list is at index 1 and both MAssign and MRepeat have a selection. Each mirror byte
 * is sent through MainPage.Functions.SetFeature as a five-byte report: a 16-bit address split into
 * low and high bytes, plus one data byte. MacroData is then copied into BProfileData at a slot
 * offset. A fixed closing report goes out on every path except the early false returns.
 */
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Security.Permissions;
using System.Security.Cryptography;
using Forms = System.Windows.Forms;

namespace PritaTix.WindowControl.THERON
{
    /// <summary>
    /// ButtonAssBackGround.xaml 的互動邏輯
    /// </summary>
    public partial class ButtonAssBackGround : System.Windows.Window
    {
        /// <summary>
        /// Returns false when Function is at index 1 but MAssign or MRepeat has no selection;
        /// otherwise returns true. With Function at any other index, nothing is copied and only the
        /// closing report is sent. It reads Function, MAssign, MRepeat, ButtonNum, MacroData and
        /// MainPage.Define.NowProfile. It writes one ProfileNMacroM mirror array and BProfileData.
        /// For a profile from 0 to 4 and a button from 0 to 8, one call makes 292 SetFeature calls:
        /// 4 + 35 + 252 data writes and the closing report.
        /// </summary>
        private bool WriteMacro()
        {
            #region WriteMacro
            // Index 1 of the Function list is the only value that enters the copy-and-send block.
            // Every other index, including -1 for no selection, skips to the closing report and
            // still returns true.
            if (this.Function.SelectedIndex == 1)
            {
                // A SelectedIndex of -1 means the list has no selected item. The method then
                // returns before touching any mirror array, BProfileData or the device, and before
                // the closing report. The caller gets false and nothing has changed.
                if (this.MAssign.SelectedIndex == -1)
                {
                    return false;
                }
                else if (this.MRepeat.SelectedIndex == -1)
                {
                    // This is the same early exit for the repeat list. The assign list is checked
                    // first, so with both unset the first return is taken; the result is false
                    // either way.
                    return false;
                }
                else
                {
                    // The outer switch picks the mirror family by profile and the inner switch
                    // picks the button. Each of the 45 branches does the same four steps,
                    // differing only in the array name and the setting base. The address
                    // arithmetic uses a slot number k = ButtonNum + NowProfile * 9, which runs
                    // from 0 to 44. A NowProfile outside 0 to 4, or a ButtonNum outside 0 to 8,
                    // matches no case: no mirror is filled and no data is sent. The BProfileData
                    // copy and the closing report after the switch still run.
                    switch (MainPage.Define.NowProfile)
                    {
                        // Profile index 0: setting slots start at 576, with 4 bytes per button, so
                        // buttons 0 to 8 use 576 to 611. The five profile bases 576, 612, 648, 684
                        // and 720 step by 36, which is 9 buttons times 4 bytes. In general a
                        // button's setting base is 576 + 36 * NowProfile + 4 * ButtonNum.
                        case 0:
                            // Each inner case still uses ButtonNum in its arithmetic, although the
                            // case label already fixes its value. The result equals the literal
                            // address for that button. A different setting base would have to be
                            // changed in all four setting writes of all nine cases of a profile.
                            switch (ButtonNum)
                            {
                                // Button 0 of profile index 0, slot k = 0. Setting bytes go to 576
                                // to 579 (low 64 to 67, high 2). The 35-byte run starts at 12288
                                // (low 0, high 48). The 252-byte run uses high byte 3 with low
                                // byte i. The BProfileData copy later starts at offset 640.
                                case 0:
                                    // MacroData is copied element by element, so the mirror must
                                    // be at least MacroData.Length long. The sends below read the
                                    // mirror, not MacroData, at indices 0 to 291, so the mirror
                                    // needs 292 elements. If MacroData is shorter, the mirror
                                    // positions past its length keep what they held and are sent
                                    // as they are.
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile1Macro1[i] = MacroData[i];
                                    // Mirror bytes 3, 2, 1, 0 go to addresses base, base + 1, base
                                    // + 2 and base + 3, in that order. The device slot therefore
                                    // holds the first four bytes in reverse. Each address is split
                                    // as value % 256 and value / 256: with base 576, index 3 goes
                                    // out with low 64 and high 2.
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((576 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro1[3], (byte)((576 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    // Mirror index 2 goes to base + 1: for button 0 that is 577,
                                    // sent as low 65, high 2.
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((577 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro1[2], (byte)((577 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((578 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro1[1], (byte)((578 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    // The last setting write puts mirror index 0 at base + 3,
                                    // which is 579 here. Mirror index 4 is in no write of this
                                    // branch, because the next loop starts at index 5.
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((579 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro1[0], (byte)((579 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    // Mirror bytes 5 to 39 go to 35 consecutive addresses starting
                                    // at 12288 + 48 * k. Runs start 48 apart, so each slot leaves
                                    // 13 addresses unwritten before the next. For k from 0 to 44
                                    // the runs together cover 12288 to 14434, and the high byte
                                    // stays between 48 and 56.
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile1Macro1[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    // Mirror bytes 40 to 291 go to 768 + 256 * k + i. That start
                                    // equals 256 * (3 + k), so across the run the low byte is just
                                    // i and the high byte stays at 3 + k; since i stops at 251,
                                    // the run never crosses a 256 boundary. For k = 44 the last
                                    // address is 12283, below the 12288 runs. The first run starts
                                    // at 768, above the highest setting address 755. So the three
                                    // address ranges never overlap.
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile1Macro1[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    // Each inner case ends with break, so control leaves the
                                    // button switch and then, through the outer break, reaches the
                                    // BProfileData copy.
                                    break;
                                // Button 1 of profile index 0, slot k = 1. Setting bytes go to 580
                                // to 583 (low 68 to 71, high 2). The 35-byte run starts at 12336
                                // (low 48, high 48). The 252-byte run uses high byte 4. The
                                // BProfileData copy starts at 932, right after slot 0's 292 bytes.
                                case 1:
                                    // Only MacroData.Length elements of Profile1Macro2 are
                                    // overwritten. The sends below read that array up to index
                                    // 291, so with a shorter MacroData the tail that goes out is
                                    // whatever the array already held.
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile1Macro2[i] = MacroData[i];
                                    // For button 1 the reversed setting writes land at 580 (mirror
                                    // index 3) through 583 (mirror index 0), all with high byte 2.
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((576 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro2[3], (byte)((576 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((577 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro2[2], (byte)((577 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((578 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro2[1], (byte)((578 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((579 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro2[0], (byte)((579 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    // With k = 1 the run covers 12336 to 12370. At i = 34 the
                                    // address 12370 splits into low 82, high 48.
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile1Macro2[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    // With k = 1, i = 0 gives 1024 (low 0, high 4) and i = 251
                                    // gives 1275 (low 251, high 4).
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile1Macro2[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 2 of profile index 0, slot k = 2. Setting bytes go to 584
                                // to 587 (low 72 to 75, high 2). The 35-byte run starts at 12384
                                // (low 96, high 48). The 252-byte run uses high byte 5. The
                                // BProfileData offset is 1224.
                                case 2:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile1Macro3[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((576 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro3[3], (byte)((576 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((577 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro3[2], (byte)((577 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((578 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro3[1], (byte)((578 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((579 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro3[0], (byte)((579 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    // With k = 2 the run covers 12384 to 12418; the last address
                                    // splits into low 130, high 48.
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile1Macro3[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile1Macro3[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 3 of profile index 0, slot k = 3. Setting bytes go to 588
                                // to 591 (low 76 to 79, high 2). The 35-byte run starts at 12432
                                // (low 144, high 48). The 252-byte run uses high byte 6. The
                                // BProfileData offset is 1516.
                                case 3:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile1Macro4[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((576 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro4[3], (byte)((576 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((577 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro4[2], (byte)((577 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((578 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro4[1], (byte)((578 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((579 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro4[0], (byte)((579 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile1Macro4[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile1Macro4[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 4 of profile index 0, slot k = 4. Setting bytes go to 592
                                // to 595 (low 80 to 83, high 2). The 35-byte run starts at 12480
                                // (low 192, high 48). The 252-byte run uses high byte 7. The
                                // BProfileData offset is 1808.
                                case 4:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile1Macro5[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((576 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro5[3], (byte)((576 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((577 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro5[2], (byte)((577 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((578 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro5[1], (byte)((578 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((579 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro5[0], (byte)((579 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    // With k = 4 the run ends at 12514, sent as low 226, high 48,
                                    // so it stays within one 256-address page.
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile1Macro5[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile1Macro5[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 5 of profile index 0, slot k = 5. Setting bytes go to 596
                                // to 599 (low 84 to 87, high 2). The 35-byte run starts at 12528
                                // (low 240, high 48) and crosses a page inside the run. The
                                // 252-byte run uses high byte 8. The BProfileData offset is 2100.
                                case 5:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile1Macro6[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((576 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro6[3], (byte)((576 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((577 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro6[2], (byte)((577 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((578 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro6[1], (byte)((578 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((579 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro6[0], (byte)((579 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    // At k = 5, i = 15 gives 12543 (low 255, high 48) and i = 16
                                    // gives 12544 (low 0, high 49). The split is recomputed for
                                    // every i, so the run carries on across the boundary and ends
                                    // at 12562 (low 18, high 49).
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile1Macro6[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile1Macro6[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 6 of profile index 0, slot k = 6. Setting bytes go to 600
                                // to 603 (low 88 to 91, high 2). The 35-byte run starts at 12576
                                // (low 32, high 49). The 252-byte run uses high byte 9. The
                                // BProfileData offset is 2392.
                                case 6:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile1Macro7[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((576 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro7[3], (byte)((576 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((577 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro7[2], (byte)((577 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((578 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro7[1], (byte)((578 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((579 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro7[0], (byte)((579 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile1Macro7[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile1Macro7[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 7 of profile index 0, slot k = 7. Setting bytes go to 604
                                // to 607 (low 92 to 95, high 2). The 35-byte run starts at 12624
                                // (low 80, high 49). The 252-byte run uses high byte 10. The
                                // BProfileData offset is 2684.
                                case 7:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile1Macro8[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((576 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro8[3], (byte)((576 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((577 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro8[2], (byte)((577 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((578 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro8[1], (byte)((578 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((579 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro8[0], (byte)((579 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile1Macro8[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile1Macro8[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 8 of profile index 0, slot k = 8. Setting bytes go to 608
                                // to 611 (low 96 to 99, high 2); 611 is the last setting address
                                // of this profile. The 35-byte run starts at 12672 (low 128, high
                                // 49). The 252-byte run uses high byte 11. The BProfileData offset
                                // is 2976.
                                case 8:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile1Macro9[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((576 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro9[3], (byte)((576 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((577 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro9[2], (byte)((577 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((578 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro9[1], (byte)((578 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((579 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile1Macro9[0], (byte)((579 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile1Macro9[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    // With k = 8 the run starts at 2816 (low 0, high 11) and ends
                                    // at 3067 (low 251, high 11).
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile1Macro9[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    // This is the last button case for profile index 0. A
                                    // ButtonNum of 9 or more matches nothing here, so no mirror
                                    // array changes and no data report is sent.
                                    break;
                            }
                            // The outer break skips the other profiles' branches and goes on to
                            // the BProfileData copy.
                            break;
                        // Profile index 1: setting slots start at 612, right after profile 0's
                        // last address 611, and cover 612 to 647 for buttons 0 to 8.
                        case 1:
                            // Slots k = 9 to 17 belong to this profile, because NowProfile * 9
                            // adds 9 to every button number in the run and page formulas.
                            switch (ButtonNum)
                            {
                                // Button 0 of profile index 1, slot k = 9. Setting bytes go to 612
                                // to 615 (low 100 to 103, high 2). The 35-byte run starts at 12720
                                // (low 176, high 49). The 252-byte run uses high byte 12. The
                                // BProfileData offset is 3268.
                                case 0:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile2Macro1[i] = MacroData[i];
                                    // The hard-coded base 612 here must match 576 + 36 * 1. The
                                    // run and page loops below work out the profile from
                                    // NowProfile, while the setting writes take it from this
                                    // literal.
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((612 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro1[3], (byte)((612 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((613 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro1[2], (byte)((613 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((614 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro1[1], (byte)((614 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((615 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro1[0], (byte)((615 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    // Button 0 of this profile is slot 9, so its 35-byte run
                                    // starts at 12720 rather than 12288. The run ends at 12754,
                                    // low 210, high 49.
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile2Macro1[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile2Macro1[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 1 of profile index 1, slot k = 10. Setting bytes go to
                                // 616 to 619 (low 104 to 107, high 2). The 35-byte run starts at
                                // 12768 (low 224, high 49) and crosses a page. The 252-byte run
                                // uses high byte 13. The BProfileData offset is 3560.
                                case 1:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile2Macro2[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((612 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro2[3], (byte)((612 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((613 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro2[2], (byte)((613 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((614 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro2[1], (byte)((614 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((615 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro2[0], (byte)((615 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    // At k = 10, i = 31 gives 12799 (low 255, high 49) and i = 32
                                    // gives 12800 (low 0, high 50). The run ends at 12802 (low 2,
                                    // high 50).
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile2Macro2[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile2Macro2[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 2 of profile index 1, slot k = 11. Setting bytes go to
                                // 620 to 623 (low 108 to 111, high 2). The 35-byte run starts at
                                // 12816 (low 16, high 50). The 252-byte run goes from 3584 to 3835
                                // with high byte 14. The BProfileData offset is 3852.
                                case 2:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile2Macro3[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((612 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro3[3], (byte)((612 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((613 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro3[2], (byte)((613 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((614 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro3[1], (byte)((614 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((615 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro3[0], (byte)((615 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile2Macro3[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile2Macro3[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 3 of profile index 1, slot k = 12. Setting bytes go to
                                // 624 to 627 (low 112 to 115, high 2). The 35-byte run starts at
                                // 12864 (low 64, high 50). The 252-byte run uses high byte 15. The
                                // BProfileData offset is 4144.
                                case 3:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile2Macro4[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((612 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro4[3], (byte)((612 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((613 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro4[2], (byte)((613 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((614 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro4[1], (byte)((614 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((615 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro4[0], (byte)((615 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile2Macro4[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile2Macro4[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 4 of profile index 1, slot k = 13. Setting bytes go to
                                // 628 to 631 (low 116 to 119, high 2). The 35-byte run starts at
                                // 12912 (low 112, high 50). The 252-byte run uses high byte 16.
                                // The BProfileData offset is 4436.
                                case 4:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile2Macro5[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((612 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro5[3], (byte)((612 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((613 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro5[2], (byte)((613 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((614 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro5[1], (byte)((614 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((615 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro5[0], (byte)((615 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile2Macro5[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile2Macro5[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 5 of profile index 1, slot k = 14. Setting bytes go to
                                // 632 to 635 (low 120 to 123, high 2). The 35-byte run starts at
                                // 12960 (low 160, high 50). The 252-byte run uses high byte 17.
                                // The BProfileData offset is 4728.
                                case 5:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile2Macro6[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((612 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro6[3], (byte)((612 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((613 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro6[2], (byte)((613 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((614 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro6[1], (byte)((614 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((615 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro6[0], (byte)((615 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile2Macro6[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile2Macro6[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 6 of profile index 1, slot k = 15. Setting bytes go to
                                // 636 to 639 (low 124 to 127, high 2). The 35-byte run starts at
                                // 13008 (low 208, high 50) and ends at low 242 without crossing a
                                // page. The 252-byte run uses high byte 18. The BProfileData
                                // offset is 5020.
                                case 6:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile2Macro7[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((612 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro7[3], (byte)((612 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((613 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro7[2], (byte)((613 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((614 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro7[1], (byte)((614 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((615 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro7[0], (byte)((615 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile2Macro7[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    // With k = 15 the run starts at 4608, which is 18 * 256, so i
                                    // = 0 sends low 0 and i = 251 sends low 251, both with high
                                    // 18.
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile2Macro7[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 7 of profile index 1, slot k = 16. Setting bytes go to
                                // 640 to 643 (low 128 to 131, high 2). The 35-byte run starts
                                // exactly on a page at 13056 (low 0, high 51). The 252-byte run
                                // uses high byte 19. The BProfileData offset is 5312.
                                case 7:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile2Macro8[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((612 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro8[3], (byte)((612 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((613 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro8[2], (byte)((613 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((614 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro8[1], (byte)((614 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((615 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro8[0], (byte)((615 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile2Macro8[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile2Macro8[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 8 of profile index 1, slot k = 17. Setting bytes go to
                                // 644 to 647 (low 132 to 135, high 2). The 35-byte run starts at
                                // 13104 (low 48, high 51). The 252-byte run uses high byte 20. The
                                // BProfileData offset is 5604.
                                case 8:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile2Macro9[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((612 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro9[3], (byte)((612 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((613 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro9[2], (byte)((613 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((614 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro9[1], (byte)((614 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((615 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile2Macro9[0], (byte)((615 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile2Macro9[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    // With k = 17 the run covers 5120 to 5371. The high byte 20
                                    // stays fixed because 5120 is a multiple of 256 and i never
                                    // reaches 256.
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile2Macro9[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    // A ButtonNum above 8 in this profile also matches no case, so
                                    // Profile2 mirrors stay unchanged.
                                    break;
                            }
                            break;
                        // Profile index 2: setting slots start at 648 and cover 648 to 683. Slots
                        // k = 18 to 26 belong to this profile.
                        case 2:
                            switch (ButtonNum)
                            {
                                // Button 0 of profile index 2, slot k = 18. Setting bytes go to
                                // 648 to 651 (low 136 to 139, high 2). The 35-byte run starts at
                                // 13152 (low 96, high 51). The 252-byte run uses high byte 21. The
                                // BProfileData offset is 5896.
                                case 0:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile3Macro1[i] = MacroData[i];
                                    // With base 648, mirror index 3 goes out as low 136, high 2,
                                    // and index 0 goes to 651, low 139.
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((648 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro1[3], (byte)((648 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((649 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro1[2], (byte)((649 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((650 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro1[1], (byte)((650 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((651 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro1[0], (byte)((651 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile3Macro1[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile3Macro1[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 1 of profile index 2, slot k = 19. Setting bytes go to
                                // 652 to 655 (low 140 to 143, high 2). The 35-byte run starts at
                                // 13200 (low 144, high 51). The 252-byte run uses high byte 22.
                                // The BProfileData offset is 6188.
                                case 1:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile3Macro2[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((648 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro2[3], (byte)((648 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((649 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro2[2], (byte)((649 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((650 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro2[1], (byte)((650 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((651 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro2[0], (byte)((651 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile3Macro2[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile3Macro2[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 2 of profile index 2, slot k = 20. Setting bytes go to
                                // 656 to 659 (low 144 to 147, high 2). The 35-byte run starts at
                                // 13248 (low 192, high 51). The 252-byte run uses high byte 23.
                                // The BProfileData offset is 6480.
                                case 2:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile3Macro3[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((648 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro3[3], (byte)((648 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((649 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro3[2], (byte)((649 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((650 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro3[1], (byte)((650 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((651 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro3[0], (byte)((651 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile3Macro3[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile3Macro3[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 3 of profile index 2, slot k = 21. Setting bytes go to
                                // 660 to 663 (low 148 to 151, high 2). The 35-byte run starts at
                                // 13296 (low 240, high 51) and crosses a page. The 252-byte run
                                // uses high byte 24. The BProfileData offset is 6772.
                                case 3:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile3Macro4[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((648 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro4[3], (byte)((648 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((649 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro4[2], (byte)((649 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((650 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro4[1], (byte)((650 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((651 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro4[0], (byte)((651 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    // At k = 21, i = 16 reaches 13312 (low 0, high 52). The run
                                    // ends at 13330 (low 18, high 52).
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile3Macro4[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile3Macro4[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 4 of profile index 2, slot k = 22. Setting bytes go to
                                // 664 to 667 (low 152 to 155, high 2). The 35-byte run starts at
                                // 13344 (low 32, high 52). The 252-byte run uses high byte 25. The
                                // BProfileData offset is 7064.
                                case 4:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile3Macro5[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((648 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro5[3], (byte)((648 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((649 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro5[2], (byte)((649 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((650 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro5[1], (byte)((650 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((651 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro5[0], (byte)((651 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile3Macro5[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile3Macro5[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 5 of profile index 2, slot k = 23. Setting bytes go to
                                // 668 to 671 (low 156 to 159, high 2). The 35-byte run starts at
                                // 13392 (low 80, high 52). The 252-byte run uses high byte 26. The
                                // BProfileData offset is 7356.
                                case 5:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile3Macro6[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((648 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro6[3], (byte)((648 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((649 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro6[2], (byte)((649 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((650 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro6[1], (byte)((650 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((651 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro6[0], (byte)((651 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile3Macro6[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile3Macro6[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 6 of profile index 2, slot k = 24. Setting bytes go to
                                // 672 to 675 (low 160 to 163, high 2). The 35-byte run starts at
                                // 13440 (low 128, high 52). The 252-byte run uses high byte 27.
                                // The BProfileData offset is 7648.
                                case 6:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile3Macro7[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((648 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro7[3], (byte)((648 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((649 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro7[2], (byte)((649 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((650 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro7[1], (byte)((650 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((651 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro7[0], (byte)((651 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile3Macro7[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile3Macro7[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 7 of profile index 2, slot k = 25. Setting bytes go to
                                // 676 to 679 (low 164 to 167, high 2). The 35-byte run starts at
                                // 13488 (low 176, high 52). The 252-byte run uses high byte 28.
                                // The BProfileData offset is 7940.
                                case 7:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile3Macro8[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((648 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro8[3], (byte)((648 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((649 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro8[2], (byte)((649 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((650 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro8[1], (byte)((650 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((651 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro8[0], (byte)((651 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile3Macro8[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile3Macro8[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 8 of profile index 2, slot k = 26. Setting bytes go to
                                // 680 to 683 (low 168 to 171, high 2). The 35-byte run starts at
                                // 13536 (low 224, high 52) and crosses a page. The 252-byte run
                                // uses high byte 29. The BProfileData offset is 8232.
                                case 8:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile3Macro9[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((648 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro9[3], (byte)((648 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((649 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro9[2], (byte)((649 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((650 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro9[1], (byte)((650 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((651 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile3Macro9[0], (byte)((651 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    // At k = 26, i = 31 gives 13567 (low 255, high 52) and i = 32
                                    // gives 13568 (low 0, high 53). The run ends at 13570.
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile3Macro9[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile3Macro9[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                            }
                            // The outer break after profile index 2 leads to the same BProfileData
                            // copy as the other profiles.
                            break;
                        // Profile index 3: the setting bytes for button b start at 684 + 4b.
                        // Example, button 0: 684, sent as low byte 172 and high byte 2.
                        case 3:
                            // Slots k = 27 to 35 belong to this profile. Their 35-byte runs start
                            // at low bytes 16, 64, 112, 160, 208, 0, 48, 96 and 144, so none of
                            // them crosses a 256 boundary inside the run.
                            switch (ButtonNum)
                            {
                                // Button 0 of profile index 3, slot k = 27. Setting bytes go to
                                // 684 to 687. The 35-byte run starts at 13584. The 252-byte run
                                // uses high byte 30. The BProfileData offset is 8524.
                                case 0:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile4Macro1[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((684 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro1[3], (byte)((684 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((685 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro1[2], (byte)((685 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((686 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro1[1], (byte)((686 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((687 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro1[0], (byte)((687 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    // With k = 27 the run starts at 13584 = 53 * 256 + 16, so low
                                    // 16, high 53. At i = 34 the address 13618 gives low 50.
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile4Macro1[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    // With k = 27 the run starts at 7680, which is 30 * 256, and
                                    // ends at 7931.
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile4Macro1[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 1 of profile index 3, slot k = 28. Setting bytes go to
                                // 688 to 691 (low 176 to 179, high 2). The 35-byte run starts at
                                // 13632 (low 64, high 53). The 252-byte run uses high byte 31. The
                                // BProfileData offset is 8816.
                                case 1:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile4Macro2[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((684 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro2[3], (byte)((684 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((685 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro2[2], (byte)((685 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((686 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro2[1], (byte)((686 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((687 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro2[0], (byte)((687 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile4Macro2[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile4Macro2[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 2 of profile index 3, slot k = 29. Setting bytes go to
                                // 692 to 695 (low 180 to 183, high 2). The 35-byte run starts at
                                // 13680 (low 112, high 53). The 252-byte run uses high byte 32.
                                // The BProfileData offset is 9108.
                                case 2:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile4Macro3[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((684 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro3[3], (byte)((684 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((685 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro3[2], (byte)((685 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((686 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro3[1], (byte)((686 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((687 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro3[0], (byte)((687 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile4Macro3[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile4Macro3[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 3 of profile index 3, slot k = 30. Setting bytes go to
                                // 696 to 699 (low 184 to 187, high 2). The 35-byte run starts at
                                // 13728 (low 160, high 53). The 252-byte run uses high byte 33.
                                // The BProfileData offset is 9400.
                                case 3:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile4Macro4[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((684 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro4[3], (byte)((684 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((685 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro4[2], (byte)((685 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((686 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro4[1], (byte)((686 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((687 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro4[0], (byte)((687 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile4Macro4[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile4Macro4[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 4 of profile index 3, slot k = 31. Setting bytes go to
                                // 700 to 703 (low 188 to 191, high 2). The 35-byte run starts at
                                // 13776 (low 208, high 53). The 252-byte run uses high byte 34.
                                // The BProfileData offset is 9692.
                                case 4:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile4Macro5[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((684 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro5[3], (byte)((684 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((685 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro5[2], (byte)((685 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((686 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro5[1], (byte)((686 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((687 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro5[0], (byte)((687 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile4Macro5[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile4Macro5[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 5 of profile index 3, slot k = 32. Setting bytes go to
                                // 704 to 707 (low 192 to 195, high 2). The 35-byte run starts on a
                                // page at 13824 (low 0, high 54). The 252-byte run uses high byte
                                // 35. The BProfileData offset is 9984.
                                case 5:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile4Macro6[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((684 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro6[3], (byte)((684 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((685 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro6[2], (byte)((685 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((686 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro6[1], (byte)((686 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((687 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro6[0], (byte)((687 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile4Macro6[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile4Macro6[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 6 of profile index 3, slot k = 33. Setting bytes go to
                                // 708 to 711 (low 196 to 199, high 2). The 35-byte run starts at
                                // 13872 (low 48, high 54). The 252-byte run uses high byte 36. The
                                // BProfileData offset is 10276.
                                case 6:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile4Macro7[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((684 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro7[3], (byte)((684 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((685 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro7[2], (byte)((685 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((686 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro7[1], (byte)((686 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((687 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro7[0], (byte)((687 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile4Macro7[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile4Macro7[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 7 of profile index 3, slot k = 34. Setting bytes go to
                                // 712 to 715 (low 200 to 203, high 2). The 35-byte run starts at
                                // 13920 (low 96, high 54). The 252-byte run uses high byte 37. The
                                // BProfileData offset is 10568.
                                case 7:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile4Macro8[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((684 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro8[3], (byte)((684 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((685 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro8[2], (byte)((685 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((686 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro8[1], (byte)((686 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((687 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro8[0], (byte)((687 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile4Macro8[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile4Macro8[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 8 of profile index 3, slot k = 35. Setting bytes go to
                                // 716 to 719 (low 204 to 207, high 2). The 35-byte run starts at
                                // 13968 (low 144, high 54). The 252-byte run uses high byte 38.
                                // The BProfileData offset is 10860.
                                case 8:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile4Macro9[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((684 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro9[3], (byte)((684 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((685 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro9[2], (byte)((685 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((686 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro9[1], (byte)((686 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((687 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile4Macro9[0], (byte)((687 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile4Macro9[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile4Macro9[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                            }
                            break;
                        // Profile index 4 is the last profile this switch handles. Setting slots
                        // start at 720 and cover 720 to 755. Slots k = 36 to 44 belong to this
                        // profile.
                        case 4:
                            // Slots 37 and 42 in this profile have 35-byte runs that cross a 256
                            // boundary. The per-i split of each address handles that without
                            // special code.
                            switch (ButtonNum)
                            {
                                // Button 0 of profile index 4, slot k = 36. Setting bytes go to
                                // 720 to 723 (low 208 to 211, high 2). The 35-byte run starts at
                                // 14016 (low 192, high 54). The 252-byte run uses high byte 39.
                                // The BProfileData offset is 11152.
                                case 0:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile5Macro1[i] = MacroData[i];
                                    // With base 720, mirror index 3 goes out as low 208, high 2,
                                    // and index 0 goes to 723, low 211.
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((720 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro1[3], (byte)((720 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((721 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro1[2], (byte)((721 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((722 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro1[1], (byte)((722 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((723 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro1[0], (byte)((723 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile5Macro1[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile5Macro1[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 1 of profile index 4, slot k = 37. Setting bytes go to
                                // 724 to 727 (low 212 to 215, high 2). The 35-byte run starts at
                                // 14064 (low 240, high 54). The 252-byte run uses high byte 40.
                                // The BProfileData offset is 11444.
                                case 1:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile5Macro2[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((720 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro2[3], (byte)((720 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((721 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro2[2], (byte)((721 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((722 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro2[1], (byte)((722 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((723 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro2[0], (byte)((723 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    // At k = 37, i = 15 gives 14079 (low 255, high 54) and i = 16
                                    // gives 14080 (low 0, high 55). The run ends at 14098 (low 18,
                                    // high 55).
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile5Macro2[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile5Macro2[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 2 of profile index 4, slot k = 38. Setting bytes go to
                                // 728 to 731 (low 216 to 219, high 2). The 35-byte run starts at
                                // 14112 (low 32, high 55). The 252-byte run uses high byte 41. The
                                // BProfileData offset is 11736.
                                case 2:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile5Macro3[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((720 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro3[3], (byte)((720 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((721 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro3[2], (byte)((721 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((722 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro3[1], (byte)((722 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((723 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro3[0], (byte)((723 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile5Macro3[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile5Macro3[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 3 of profile index 4, slot k = 39. Setting bytes go to
                                // 732 to 735 (low 220 to 223, high 2). The 35-byte run starts at
                                // 14160 (low 80, high 55). The 252-byte run uses high byte 42. The
                                // BProfileData offset is 12028.
                                case 3:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile5Macro4[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((720 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro4[3], (byte)((720 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((721 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro4[2], (byte)((721 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((722 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro4[1], (byte)((722 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((723 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro4[0], (byte)((723 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile5Macro4[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile5Macro4[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 4 of profile index 4, slot k = 40. Setting bytes go to
                                // 736 to 739 (low 224 to 227, high 2). The 35-byte run starts at
                                // 14208 (low 128, high 55). The 252-byte run uses high byte 43.
                                // The BProfileData offset is 12320.
                                case 4:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile5Macro5[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((720 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro5[3], (byte)((720 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((721 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro5[2], (byte)((721 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((722 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro5[1], (byte)((722 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((723 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro5[0], (byte)((723 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile5Macro5[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile5Macro5[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 5 of profile index 4, slot k = 41. Setting bytes go to
                                // 740 to 743 (low 228 to 231, high 2). The 35-byte run starts at
                                // 14256 (low 176, high 55). The 252-byte run uses high byte 44.
                                // The BProfileData offset is 12612.
                                case 5:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile5Macro6[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((720 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro6[3], (byte)((720 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((721 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro6[2], (byte)((721 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((722 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro6[1], (byte)((722 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((723 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro6[0], (byte)((723 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile5Macro6[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile5Macro6[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 6 of profile index 4, slot k = 42. Setting bytes go to
                                // 744 to 747 (low 232 to 235, high 2). The 35-byte run starts at
                                // 14304 (low 224, high 55) and crosses a page. The 252-byte run
                                // uses high byte 45. The BProfileData offset is 12904.
                                case 6:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile5Macro7[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((720 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro7[3], (byte)((720 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((721 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro7[2], (byte)((721 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((722 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro7[1], (byte)((722 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((723 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro7[0], (byte)((723 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    // At k = 42, i = 31 gives 14335 (low 255, high 55) and i = 32
                                    // gives 14336 (low 0, high 56). The run ends at 14338 (low 2,
                                    // high 56).
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile5Macro7[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile5Macro7[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    break;
                                // Button 7 of profile index 4, slot k = 43. Setting bytes go to
                                // 748 to 751 (low 236 to 239, high 2). The 35-byte run starts at
                                // 14352 (low 16, high 56). The 252-byte run uses high byte 46. The
                                // BProfileData offset is 13196.
                                case 7:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile5Macro8[i] = MacroData[i];
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((720 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro8[3], (byte)((720 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((721 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro8[2], (byte)((721 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((722 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro8[1], (byte)((722 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((723 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro8[0], (byte)((723 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile5Macro8[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile5Macro8[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);

                                    break;
                                // Button 8 of profile index 4, slot k = 44, the highest slot.
                                // Setting bytes go to 752 to 755 (low 240 to 243, high 2). The
                                // 35-byte run starts at 14400 (low 64, high 56). The 252-byte run
                                // uses high byte 47. The BProfileData copy runs from 13488 to
                                // 13779 when MacroData has 292 bytes.
                                case 8:
                                    for (int i = 0; i < MacroData.Length; i++)
                                        EEPROM.EEPROMAddress.Profile5Macro9[i] = MacroData[i];
                                    // 752 is the highest setting base. Its four writes end at 755,
                                    // below 768 where the first 252-byte run begins.
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((720 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro9[3], (byte)((720 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);//recordmacrosetting
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((721 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro9[2], (byte)((721 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((722 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro9[1], (byte)((722 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((723 + (ButtonNum * 4)) % 256), EEPROM.EEPROMAddress.Profile5Macro9[0], (byte)((723 + (ButtonNum * 4)) / 256) }, MainPage.Define.MouseDevice, 9);
                                    // For k = 44 the run covers 14400 to 14434 (low 64 to 98, high
                                    // 56), the highest address this method writes.
                                    for (int i = 0; i < 35; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile5Macro9[5 + i], (byte)((12288 + 48 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    // For k = 44 the run covers 12032 to 12283 with high byte 47,
                                    // ending five addresses below the 12288 runs.
                                    for (int i = 0; i < 252; i++)
                                        MainPage.Functions.SetFeature(new byte[] { 0, 222, (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) % 256), EEPROM.EEPROMAddress.Profile5Macro9[40 + i], (byte)((768 + 256 * (ButtonNum + (MainPage.Define.NowProfile * 9)) + i) / 256) }, MainPage.Define.MouseDevice, 9);
                                    // After this break, a ButtonNum above 8 in profile index 4 has
                                    // matched nothing, and control still reaches the copy below.
                                    break;
                            }
                            // A NowProfile of 5 or more, or a negative one, reaches this point
                            // without entering any branch.
                            break;
                    }
                    // MacroData is also copied into BProfileData at 640 + 292 * k + i. The stride
                    // 292 equals the 4 + 1 + 35 + 252 mirror positions, so slots sit back to back:
                    // k = 0 spans 640 to 931 and k = 1 starts at 932. A MacroData longer than 292
                    // reaches into the next slot's range. BProfileData must hold at least 640 +
                    // 292 * k + MacroData.Length elements.
                    for (int i = 0; i < MacroData.Length; i++)
                    {
                        // The index is computed in int. For NowProfile 2 and button 3, k = 21 and
                        // the copy starts at 640 + 6132 = 6772. This copy runs whenever the
                        // selection checks pass, even if no switch branch matched.
                        BProfileData[((640 + 292 * ((int)ButtonNum + ((int)MainPage.Define.NowProfile * 9))) + i)] = MacroData[i];
                    }
                }
            }
            // The closing report is sent both after the index 1 block and on the skip path, but
            // never after a false return. Its five bytes are fixed and do not depend on the
            // profile, the button or MacroData.
            MainPage.Functions.SetFeature(new byte[] { 0, 196, 2, 0, 0 }, MainPage.Define.MouseDevice, 9);
            #endregion
            // true means only that the selection checks passed or were not needed. No SetFeature
            // result is read here, so the outcome of the device writes does not change this value.
            return true;
        }
    }
}
