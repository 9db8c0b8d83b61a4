/*
 * A settings window that edits the Dragon.ini file in the process's current directory and then
 * starts 江湖.exe from the same folder. The constructor reads the file once and sets each combo box,
 * radio button and check box from lines whose text holds an exact "Key =value" string. The launch
 * button reads the file again to find the line that holds each key. It overwrites those lines with
 * text built from the controls, writes the file back, starts the program and shuts down. The reset
 * button replaces the whole file with the built-in backUpIni text. The value for each control
 * index must be spelled the same way in the constructor and in button_Click, or a saved choice
 * will not be shown again on the next start.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Diagnostics;
using System.IO;

namespace WpfApplication2
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The complete file text written by the reset button when the user answers Yes. It holds
        /// "Key =value" lines and comment lines that begin with "--". The values use the spacing
        /// the constructor looks for, so after a reset "Zoom =140" selects comboBox2 index 3 and
        /// "FullScreen =0" checks radioButton1. ScreenW, ScreenH, Sys.MapSize and War.ShowIndex are
        /// written here, but no control reads or writes them. The trailing tabs after "Sys.DrawMini
        /// =1" do not stop the Contains test from matching it.
        /// </summary>
        private const string backUpIni =
                "[CONFIG]\r\n" +
                "\r\n" +
                "-- ׃־ֿ··ײ±זֲֺµִ¿ם¶ָ¼°¸\uF893¶ָ£¬µ¥־»ֿסֻ״¡£װ\uF88Eֶֽ¼צµִ·¶־§ִ\uF88E£¬¿ֹׂװ°´¸צָֻֿ²÷ֳ׳װ׃ֹµקױ\uF894ֹט¶¨\r\n" +
                "ScreenW = 936\r\n" +
                "-- ¿ם¶ֶָֽ¼צֹט¶¨£÷936\r\n" +
                "ScreenH = 702\r\n" +
                "-- ¸\uF893¶ָֹט¶¨·¶־§£÷612¡«702¡£ֽ¨³£¿ֹֹט¶¨־×702£¬±ֺ¼ַ±¾¸\uF893·ײֱֶ¸\uF893ֻץ·ֵ£¨1.5±¶ׂװֹֿ£©ֺ±ָפֿװֺ¾²»ֲֿ£¬¿ֹװ\uF88Eװֺ׀םµִ·¶־§ִ\uF88Eֺֺµ±¼ץ׀¡¡£\r\n" +
                "-- ׳¢ׂג¿ם¸\uF893¾ש²»ׂ×³¬¹\u200E999£¬·סװע¿ִֹ\uF890»ב³צֿײ־´ײ×־ֺּג£¨ּ״±נַֺװ\uF88E¹\uF88F¿´ֲ¼ֿס»״·ֵֺ±£©\r\n" +
                "\r\n" +
                "Zoom =140\r\n" +
                "-- ׃־ֿ·»\u00ADֳזֻץ·ֵ±ְָ\u200E£¬¿ֹ°´׳װ¼÷ֿ²÷ֳֹטײֳ־×100¡«200ײ®¼הµִױ\uF894ֺ\u200E. 100-װ\u00ADֺ¼»\u00ADֳז£¬׳מַו־ת£»200-ָֻ־ן£¬½¨ײ\u200Fµָ׳מ´ףֿװֺ¾\r\n" +
                "-- ²־¿¼ֹט¶¨ײµ£÷100£¬116£¬133£¬140£¬166£¬180£¬200¡£ׂ²׀ם׃׀¸\uF895ֺֺ÷ִֿדµִֺ\u200Eײµ£¬¿ֹׂװ׳װ׀׀ּ½ֻק\r\n" +
                "\r\n" +
                "FullScreen =0\r\n" +
                "-- 0´°¿\uF88E£¬1ָ«ֱֶ\r\n" +
                "WindowPosition =0\r\n" +
                "-- ´°¿\uF88E³ץֺ¼־»ײֳ£÷0 ׳ףֹֿ£¬1 ׳ףֹֿ²¢ֿװֺ¾±ךּגְ¸£¬2 ¾׃ײ׀\r\n" +
                "FontStyle =0\r\n" +
                "-- ׳ײּו·ח¸ס£÷0 ׀ֲ·ח¸ס£¬1 װ\u00AD·ח¸ס\r\n" +
                "\r\n" +
                "Sys.FontName=\".\\\\resource\\\\font.ttf\"\r\n" +
                "-- ׃־ֿ·׳ײּוֹטײֳ¡£¼ַ׳¡ִ¬ָֿ׳ײּו־×£÷\".\\\\resource\\\\font.ttf\"\r\n" +
                "-- ֵהײֳ¹₪¾\uF893½«µק׃ֳֿµֽ³ֵּC:\\windows\\Fonts\\ִ¿ֲ¼ֲֿµִ׳ײּו£¬²¢׳װ¶¯ׁ¡װסׂ»׀©ִד³£׃ֳµִ׳ײּו\r\n" +
                "-- ָח¹\uF894ִדֿכֺ¹׃ֳ׳װ¼÷ֿ²»¶µִֶהֻ\uF894׳ײּו£¬¿ֹׂװ½«ײ®ֳ\uF895ֳ\uF894־×font.ttf£¬¸²¸ַresourceִ¿ֲ¼ֲֿµִֽ¬ֳ\uF894־ִ¼\u200F£¬ָ»÷ףֺ¹׃ֳִ¬ָֿ׳ײּו¼´¿ֹ\r\n" +
                "\r\n" +
                "Sys.EnableMusic =1\r\n" +
                "-- ׂפְײ£÷1¿×ֶפ£¬0¹״±ױ\r\n" +
                "Sys.EnableSound =1\r\n" +
                "-- ׂפ׀§£÷1¿×ֶפ£¬0¹״±ױ\r\n" +
                "\r\n" +
                "Sys.OSCharSet =0\r\n" +
                "-- 0¼עּו£¬1·±ּו\r\n" +
                "Sys.DrawMini =1\t\t\t\r\n" +
                "-- 0¹״±ױְ׳´ןµ״ֽ¼£¬1·½׀־ְ׳´ן׀¡µ״ֽ¼£¬2ֱג׀־ְ׳´ן׀¡µ״ֽ¼¡£ׂ²¿ֹװ\uF88E׃־ֿ·ײ׀°´ M ¼\uF895ַ׀»»\r\n" +
                "Sys.MapSize =21\r\n" +
                "-- ְ׳´ן׀¡µ״ֽ¼ִ¬ָֿ´ף׀¡£¬¿ֹֹטײֳ־×8¡«30¡£ׂ²¿ֹװ\uF88E׃־ֿ·ײ׀°´ +/- ¼\uF895µקױ\uF894\r\n" +
                "Sys.MoveSpeed =90\r\n" +
                "-- 10 ¿לֻ\uF88D׀׀׳\uF893£¬90 ±ך׳¼׀׀׳\uF893¡£¿ֹֹטײֳ־×10¡«200£¬ֺ\u200Eײµװ½׀¡׀׀׳\uF893װ½¿ל\r\n" +
                "Sys.AutoSave =1\r\n" +
                "-- ַֺ·ס¿×ֶפ׳װ¶¯´זµµ£÷0 ²»¿×ֶפ£¬1 ¿×ֶפ\r\n" +
                "Sys.AutoUpgrade =2\r\n" +
                "-- 0 ׳װ¶¯£¨ֻז»ת£©¼׃µד£¬1 ׳װ¶¯ֺײ¶¯¼׃µד£¬2 ּבֺ¾ֺײ¶¯׳װ¶¯\r\n" +
                "Sys.WeaponPic =1\r\n" +
                "-- ׳´ּ¬½חֳזֿװֺ¾׳°±¸ֽ¼±ךµִ·½ֺ½£÷0-²»ֿװֺ¾£¬1-´ףֽ¼±ך£¬2-׀¡ֽ¼±ך\r\n" +
                "Sys.TalkBigPic =1\r\n" +
                "-- ָֻ־ן¶װ»°ַֺ·סֿװֺ¾°כֹםֿס£÷0-²»ֿװֺ¾£¬1-ֿװֺ¾\r\n" +
                "\r\n" +
                "War.ShowScore =1\r\n" +
                "-- ִׁ¶ָ2ׂװֹֿ¿ֹׁ¡ַֺ·סֿװֺ¾ױ½¶·ְֶ·ײ£÷0 ²»ֿװֺ¾£¬1 ֿװֺ¾\r\n" +
                "\r\n" +
                "War.ShowHMP =1\r\n" +
                "-- ױ½³¡ַֹֺֿ·סֿװֺ¾ֹתֳ\uF895/ִ\uF88Eֱ¦ּץ£÷0 ²»ֿװֺ¾£¬1 ֿװֺ¾\r\n" +
                "War.ShowSpeed =20\r\n" +
                "-- ױ½¶·ּ״׀§ֿװֺ¾ֻ\uF88D¶ָ¡£¿ֹֹטײֳ־×0¡«50£¬ֺ\u200Eײµװ½´ףֿװֺ¾װ½¿ל\r\n" +
                "War.Replay =1\r\n" +
                "-- ַֺ·סֲ¼ײֶױ½¶·ֲ¼ֿס£÷0 ²»ֲ¼ײֶ£¬1 ½צֺ₪ְ\uF894ֲ¼ײֶ£¬2 ֺ₪°\uF890¾שֲ¼ײֶ\r\n" +
                "War.ReplayHint =1\r\n" +
                "-- ַֺ·סּבֺ¾±£´זֲ¼ֿס£÷0 ²»ּבֺ¾£¬1 ּבֺ¾£¨׀טׂ×ֲ¼ֿס¹¦ִ\uF890ֺ±£¬½¨ׂי±£ֱפּבֺ¾£©\r\n" +
                "\r\n" +
                "-- ±רֶקײµֿא²מ¶אֹ\uF88Dֺ±£¬ֿװֺ¾ֹֻ÷¦¼׃ֹמּבֺ¾¡£׃׀׀§·¶־§־×30¡«300¡£²»ֱֻ½גµִ»°±£ֱפִ¬ָֿײµ¼´¿ֹ\r\n" +
                "-- ִ¬ָֿײµ50¡£µ±ֹטײֳ־×300ֺ±£¬¼´¹״±ױֱֻ´ֻֿװֺ¾¹¦ִ\uF890\r\n" +
                "War.ShowIndex = 50\r\n" +
                "\r\n" +
                "\r\n";

        /// <summary>
        /// Moves the window for any mouse button, with no check of which button was pressed.
        /// </summary>
        private void ParentPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        /// <summary>
        /// Each line is tested against every key group separately, so one line can set one control
        /// in each group. A value outside a group's list leaves that control with whatever state it
        /// had when InitializeComponent returned. For combo boxes and check boxes, a later matching
        /// line overwrites an earlier one.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            // The path comes from the current directory, which depends on how the tool was started
            // and need not be the folder the executable is in.
            String iniPath = Directory.GetCurrentDirectory() + "\\Dragon.ini";
            if (File.Exists(iniPath))
            {
                // Without an encoding argument, StreamReader decodes as UTF-8 and detects a byte
                // order mark. All keys and values compared below are ASCII, so the matches come
                // out the same for the single-byte text the other methods write.
                using (StreamReader streamReader = new StreamReader(iniPath))
                {
                    while (!streamReader.EndOfStream)
                    {
                        // ReadLine cannot return null here, because EndOfStream was checked just
                        // before.
                        String str = streamReader.ReadLine();
                        // The combo box index equals the stored value: 0, 1 or 2 select index 0, 1
                        // or 2.
                        if (str.Contains("Sys.AutoUpgrade =0"))
                        {
                            comboBox6.SelectedIndex = 0;
                        }
                        else if (str.Contains("Sys.AutoUpgrade =1"))
                        {
                            comboBox6.SelectedIndex = 1;
                        }
                        else if (str.Contains("Sys.AutoUpgrade =2"))
                        {
                            comboBox6.SelectedIndex = 2;
                        }
                        // Zoom values 100, 116, 133, 140, 166, 180 and 200 map to indices 0 to 6.
                        // button_Click writes them back in the same order.
                        if (str.Contains("Zoom =100"))
                        {
                            comboBox2.SelectedIndex = 0;
                        }
                        else if (str.Contains("Zoom =116"))
                        {
                            comboBox2.SelectedIndex = 1;
                        }
                        else if (str.Contains("Zoom =133"))
                        {
                            comboBox2.SelectedIndex = 2;
                        }
                        else if (str.Contains("Zoom =140"))
                        {
                            comboBox2.SelectedIndex = 3;
                        }
                        else if (str.Contains("Zoom =166"))
                        {
                            comboBox2.SelectedIndex = 4;
                        }
                        else if (str.Contains("Zoom =180"))
                        {
                            comboBox2.SelectedIndex = 5;
                        }
                        else if (str.Contains("Zoom =200"))
                        {
                            comboBox2.SelectedIndex = 6;
                        }
                        // FullScreen =0 checks radioButton1, and FullScreen =1 checks
                        // radioButton2.
                        if (str.Contains("FullScreen =0"))
                        {
                            radioButton1.IsChecked = true;
                        }
                        else if (str.Contains("FullScreen =1"))
                        {
                            radioButton2.IsChecked = true;
                        }
                        // The values are tested in the order 0, 2, 1. They map to radioButton3,
                        // radioButton4 and radioButton13 in turn, the same pairing that
                        // button_Click writes back.
                        if (str.Contains("WindowPosition =0"))
                        {
                            radioButton3.IsChecked = true;
                        }
                        else if (str.Contains("WindowPosition =2"))
                        {
                            radioButton4.IsChecked = true;
                        }
                        else if (str.Contains("WindowPosition =1"))
                        {
                            radioButton13.IsChecked = true;
                        }
                        // FontStyle =0 checks radioButton7, and FontStyle =1 checks radioButton8.
                        if (str.Contains("FontStyle =0"))
                        {
                            radioButton7.IsChecked = true;
                        }
                        else if (str.Contains("FontStyle =1"))
                        {
                            radioButton8.IsChecked = true;
                        }
                        // Sys.OSCharSet =0 checks radioButton5, and Sys.OSCharSet =1 checks
                        // radioButton6.
                        if (str.Contains("Sys.OSCharSet =0"))
                        {
                            radioButton5.IsChecked = true;
                        }
                        else if (str.Contains("Sys.OSCharSet =1"))
                        {
                            radioButton6.IsChecked = true;
                        }
                        // For each check box, 0 clears it and 1 checks it. Any other value leaves
                        // it as it was.
                        if (str.Contains("Sys.EnableMusic =0"))
                        {
                            checkBox1.IsChecked = false;
                        }
                        else if (str.Contains("Sys.EnableMusic =1"))
                        {
                            checkBox1.IsChecked = true;
                        }
                        if (str.Contains("Sys.EnableSound =0"))
                        {
                            checkBox2.IsChecked = false;
                        }
                        else if (str.Contains("Sys.EnableSound =1"))
                        {
                            checkBox2.IsChecked = true;
                        }
                        if (str.Contains("Sys.AutoSave =0"))
                        {
                            checkBox3.IsChecked = false;
                        }
                        else if (str.Contains("Sys.AutoSave =1"))
                        {
                            checkBox3.IsChecked = true;
                        }
                        if (str.Contains("Sys.DrawMini =0"))
                        {
                            checkBox4.IsChecked = false;
                        }
                        else if (str.Contains("Sys.DrawMini =1"))
                        {
                            checkBox4.IsChecked = true;
                        }
                        // The space before "=" matters: "War.ReplayHint =1" does not contain
                        // "War.Replay =1", so the hint line never changes comboBox8.
                        if (str.Contains("War.Replay =0"))
                        {
                            comboBox8.SelectedIndex = 0;
                        }
                        else if (str.Contains("War.Replay =1"))
                        {
                            comboBox8.SelectedIndex = 1;
                        }
                        else if (str.Contains("War.Replay =2"))
                        {
                            comboBox8.SelectedIndex = 2;
                        }
                        if (str.Contains("War.ReplayHint =0"))
                        {
                            checkBox6.IsChecked = false;
                        }
                        else if (str.Contains("War.ReplayHint =1"))
                        {
                            checkBox6.IsChecked = true;
                        }
                        if (str.Contains("War.ShowHMP =0"))
                        {
                            checkBox7.IsChecked = false;
                        }
                        else if (str.Contains("War.ShowHMP =1"))
                        {
                            checkBox7.IsChecked = true;
                        }
                        if (str.Contains("Sys.TalkBigPic =0"))
                        {
                            checkBox8.IsChecked = false;
                        }
                        else if (str.Contains("Sys.TalkBigPic =1"))
                        {
                            checkBox8.IsChecked = true;
                        }
                        // Sys.WeaponPic values 0, 1 and 2 become comboBox1 indices 0, 1 and 2.
                        if (str.Contains("Sys.WeaponPic =0"))
                        {
                            comboBox1.SelectedIndex = 0;
                        }
                        else if (str.Contains("Sys.WeaponPic =1"))
                        {
                            comboBox1.SelectedIndex = 1;
                        }
                        else if (str.Contains("Sys.WeaponPic =2"))
                        {
                            comboBox1.SelectedIndex = 2;
                        }

                        // Each path is compared as it is stored in the file, quotes and doubled
                        // backslashes included, since "\\\\" in C# is two backslash characters.
                        // For example, the line Sys.FontName=".\\resource\\font.ttf" selects index
                        // 0. Contains is case-sensitive, so a path written in other capitals or
                        // with single backslashes matches none and comboBox3 is left unchanged.
                        if (str.Contains("Sys.FontName=\".\\\\resource\\\\font.ttf\""))
                        {
                            comboBox3.SelectedIndex = 0;
                        }
                        else if (str.Contains("Sys.FontName=\"c:\\\\windows\\\\Fonts\\\\simsun.ttc\""))
                        {
                            comboBox3.SelectedIndex = 1;
                        }
                        else if (str.Contains("Sys.FontName=\"c:\\\\windows\\\\Fonts\\\\simhei.ttf\""))
                        {
                            comboBox3.SelectedIndex = 2;
                        }
                        else if (str.Contains("Sys.FontName=\"c:\\\\windows\\\\Fonts\\\\simfang.ttf\""))
                        {
                            comboBox3.SelectedIndex = 3;
                        }
                        else if (str.Contains("Sys.FontName=\"c:\\\\windows\\\\Fonts\\\\simkai.ttf\""))
                        {
                            comboBox3.SelectedIndex = 4;
                        }
                        else if (str.Contains("Sys.FontName=\"c:\\\\windows\\\\Fonts\\\\msyh.ttf\""))
                        {
                            comboBox3.SelectedIndex = 5;
                        }
                        else if (str.Contains("Sys.FontName=\"c:\\\\windows\\\\Fonts\\\\msjh.ttf\""))
                        {
                            comboBox3.SelectedIndex = 6;
                        }
                        // This test is an exact match on the trimmed line, not Contains, because
                        // "Sys.MoveSpeed =120" and "Sys.MoveSpeed =150" both contain
                        // "Sys.MoveSpeed =1". With Contains they would select index 0 before their
                        // own tests were reached.
                        if (str.Trim() == "Sys.MoveSpeed =1")
                        {
                            comboBox4.SelectedIndex = 0;
                        }
                        else if (str.Contains("Sys.MoveSpeed =45"))
                        {
                            comboBox4.SelectedIndex = 1;
                        }
                        else if (str.Contains("Sys.MoveSpeed =90"))
                        {
                            comboBox4.SelectedIndex = 2;
                        }
                        else if (str.Contains("Sys.MoveSpeed =120"))
                        {
                            comboBox4.SelectedIndex = 3;
                        }
                        else if (str.Contains("Sys.MoveSpeed =150"))
                        {
                            comboBox4.SelectedIndex = 4;
                        }
                        // The index rises as the value falls: 50 gives 0, 35 gives 1, 20 gives 2,
                        // 10 gives 3 and 0 gives 4. Because "=" comes right before each number,
                        // "War.ShowSpeed =0" is not a substring of "=50", so the order of the
                        // tests does not change the result.
                        if (str.Contains("War.ShowSpeed =50"))
                        {
                            comboBox5.SelectedIndex = 0;
                        }
                        else if (str.Contains("War.ShowSpeed =35"))
                        {
                            comboBox5.SelectedIndex = 1;
                        }
                        else if (str.Contains("War.ShowSpeed =20"))
                        {
                            comboBox5.SelectedIndex = 2;
                        }
                        else if (str.Contains("War.ShowSpeed =10"))
                        {
                            comboBox5.SelectedIndex = 3;
                        }

                        else if (str.Contains("War.ShowSpeed =0"))
                        {
                            comboBox5.SelectedIndex = 4;
                        }
                        // War.ShowScore values 0 and 1 become comboBox7 indices 0 and 1.
                        if (str.Contains("War.ShowScore =0"))
                        {
                            comboBox7.SelectedIndex = 0;
                        }
                        else if (str.Contains("War.ShowScore =1"))
                        {
                            comboBox7.SelectedIndex = 1;
                        }
                    }
                }
            }
            else
            {
                // The window still opens, with every control in the state InitializeComponent gave
                // it. The reset button can then create the file.
                MessageBox.Show("Dragon.ini 文件缺失！");
            }
        }

        /// <summary>
        /// The window has WindowStyle None and no title bar, so a mouse press anywhere on the grid
        /// moves the window. Only this handler is wired in the XAML. DragMove throws unless the
        /// left button is down, so other buttons are passed over.
        /// </summary>
        private void ParentPanel_MouseDown_1(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                this.DragMove();
            }
        }

        /// <summary>
        /// Needs 江湖.exe to be present before Dragon.ini is even checked. The first pass over the
        /// file records, for each key, the 1-based number of the line that holds it. The second
        /// pass loads the lines, replaces those lines from the controls, and saves. Only key lines
        /// that were found are overwritten, and all other lines, comments included, are kept in
        /// their order.
        /// </summary>
        private void button_Click(object sender, RoutedEventArgs e)
        {
            String path = Directory.GetCurrentDirectory();
            String iniPath = path + "\\Dragon.ini";
            // Both paths come from the current directory, like the one in the constructor.
            String exePath = path + "\\江湖.exe";

            // When the program is missing, nothing is read or written and the tool closes after
            // the message.
            if (File.Exists(exePath))
            {
                // Without Dragon.ini there are no lines to write into: the window stays open, so
                // that 重置 can create the file.
                if (!File.Exists(iniPath))
                {
                    MessageBox.Show("Dragon.ini 文件缺失！");
                    return;
                }
                using (StreamReader streamReader = new StreamReader(iniPath))
                {
                    // Each index ends as the last line whose text contains its key, because later
                    // matches overwrite earlier ones. The file's lines are counted from 1. A key that
                    // never appears leaves its index at 0, a spare line that is not written back.
                    int i = 1, fullscreenIndex = 0, windowpositionIndex = 0, sysoscharsetIndex = 0, fontstyleIndex = 0, sysenablemusicIndex = 0, sysenablesoundIndex = 0, sysautosaveIndex = 0, sysdrawminiIndex = 0,
                        warreplayIndex = 0, warreplayhintIndex = 0, warshowhmpIndex = 0, systalkbigpicIndex = 0, sysweaponpicIndex = 0, zoomIndex = 0, sysfontnameIndex = 0, sysmovespeedIndex = 0, warshowspeedIndex = 0, sysautoupgradeIndex = 0,
                        warshowscoreIndex = 0;

                    // Keys are found by name alone, without the value, so a line such as
                    // "FullScreen =5" is still located and then replaced with a value from the
                    // controls.
                    while (!streamReader.EndOfStream)
                    {
                        String readStr1 = streamReader.ReadLine();
                        if (readStr1.Contains("FullScreen"))
                        {
                            fullscreenIndex = i;
                        }
                        if (readStr1.Contains("WindowPosition"))
                        {
                            windowpositionIndex = i;
                        }
                        if (readStr1.Contains("Sys.OSCharSet"))
                        {
                            sysoscharsetIndex = i;
                        }
                        if (readStr1.Contains("FontStyle"))
                        {
                            fontstyleIndex = i;
                        }
                        if (readStr1.Contains("Sys.EnableMusic"))
                        {
                            sysenablemusicIndex = i;
                        }
                        if (readStr1.Contains("Sys.EnableSound"))
                        {
                            sysenablesoundIndex = i;
                        }
                        if (readStr1.Contains("Sys.AutoSave"))
                        {
                            sysautosaveIndex = i;
                        }
                        if (readStr1.Contains("Sys.DrawMini"))
                        {
                            sysdrawminiIndex = i;
                        }
                        // The text " =" is part of the search string, so War.ReplayHint lines do
                        // not move this index. The War.ReplayHint test that follows has no such
                        // guard and is not needed for the Replay key.
                        if (readStr1.Contains("War.Replay ="))
                        {
                            warreplayIndex = i;
                        }
                        if (readStr1.Contains("War.ReplayHint"))
                        {
                            warreplayhintIndex = i;
                        }
                        if (readStr1.Contains("War.ShowHMP"))
                        {
                            warshowhmpIndex = i;
                        }
                        if (readStr1.Contains("Sys.TalkBigPic"))
                        {
                            systalkbigpicIndex = i;
                        }
                        if (readStr1.Contains("Sys.WeaponPic"))
                        {
                            sysweaponpicIndex = i;
                        }
                        // The bare word "Zoom" is matched, so any later line that holds it, a
                        // comment line too, would take over this index.
                        if (readStr1.Contains("Zoom"))
                        {
                            zoomIndex = i;
                        }
                        if (readStr1.Contains("Sys.FontName"))
                        {
                            sysfontnameIndex = i;
                        }
                        if (readStr1.Contains("Sys.MoveSpeed"))
                        {
                            sysmovespeedIndex = i;
                        }
                        if (readStr1.Contains("War.ShowSpeed"))
                        {
                            warshowspeedIndex = i;
                        }
                        if (readStr1.Contains("Sys.AutoUpgrade"))
                        {
                            sysautoupgradeIndex = i;
                        }
                        if (readStr1.Contains("War.ShowScore"))
                        {
                            warshowscoreIndex = i;
                        }
                        // The counter rises for every line, blank and comment lines included, so
                        // it stays equal to the position that line has in the array built below.
                        i++;
                    }
                    // The reader must be closed here and not left for the using block to close.
                    // WriteAllLines runs inside that block, and an open read handle on the file
                    // would make opening it for writing fail.
                    streamReader.Close();

                    // Read and write use the same single-byte code page that backUpIni is written
                    // in, so lines that are not replaced go back out in that encoding. The
                    // StreamReader above only counts lines. Both readers split on CR, LF and CRLF
                    // in the same way, so the recorded indices point at the same lines here, behind
                    // the spare line 0.
                    var lines = new[] { "" }.Concat(File.ReadAllLines(iniPath, Encoding.GetEncoding("Windows-1255"))).ToArray();
                    // If neither button of a pair is checked, this line keeps the text read from
                    // the file. The same holds for the other radio groups.
                    if (radioButton1.IsChecked == true)
                    {
                        lines[fullscreenIndex] = "FullScreen =0";
                    }
                    else if (radioButton2.IsChecked == true)
                    {
                        lines[fullscreenIndex] = "FullScreen =1";
                    }

                    // These are the same pairings the constructor uses: radioButton3 writes 0,
                    // radioButton4 writes 2 and radioButton13 writes 1.
                    if (radioButton3.IsChecked == true)
                    {
                        lines[windowpositionIndex] = "WindowPosition =0";
                    }
                    else if (radioButton4.IsChecked == true)
                    {
                        lines[windowpositionIndex] = "WindowPosition =2";
                    }
                    else if (radioButton13.IsChecked == true)
                    {
                        lines[windowpositionIndex] = "WindowPosition =1";
                    }

                    if (radioButton5.IsChecked == true)
                    {
                        lines[sysoscharsetIndex] = "Sys.OSCharSet =0";
                    }
                    else if (radioButton6.IsChecked == true)
                    {
                        lines[sysoscharsetIndex] = "Sys.OSCharSet =1";
                    }

                    if (radioButton7.IsChecked == true)
                    {
                        lines[fontstyleIndex] = "FontStyle =0";
                    }
                    else if (radioButton8.IsChecked == true)
                    {
                        lines[fontstyleIndex] = "FontStyle =1";
                    }

                    // Check boxes always write a value. Unchecked (false) gives 0, and checked
                    // gives 1, which includes the null state too. A key missing from the file
                    // leaves its box unchecked, so 0 goes to the spare line 0.
                    if (checkBox1.IsChecked == false)
                    {
                        lines[sysenablemusicIndex] = "Sys.EnableMusic =0";
                    }
                    else
                    {
                        lines[sysenablemusicIndex] = "Sys.EnableMusic =1";
                    }

                    if (checkBox2.IsChecked == false)
                    {
                        lines[sysenablesoundIndex] = "Sys.EnableSound =0";
                    }
                    else
                    {
                        lines[sysenablesoundIndex] = "Sys.EnableSound =1";
                    }

                    if (checkBox3.IsChecked == false)
                    {
                        lines[sysautosaveIndex] = "Sys.AutoSave =0";
                    }
                    else
                    {
                        lines[sysautosaveIndex] = "Sys.AutoSave =1";
                    }

                    if (checkBox4.IsChecked == false)
                    {
                        lines[sysdrawminiIndex] = "Sys.DrawMini =0";
                    }
                    else
                    {
                        lines[sysdrawminiIndex] = "Sys.DrawMini =1";
                    }

                    // A combo box with no selection has SelectedIndex -1. It matches no branch, so
                    // its line stays as it was in the file. This holds for every combo box below.
                    if (comboBox8.SelectedIndex == 0)
                    {
                        lines[warreplayIndex] = "War.Replay =0";
                    }
                    else if (comboBox8.SelectedIndex == 1)
                    {
                        lines[warreplayIndex] = "War.Replay =1";
                    }
                    else if (comboBox8.SelectedIndex == 2)
                    {
                        lines[warreplayIndex] = "War.Replay =2";
                    }

                    if (checkBox6.IsChecked == false)
                    {
                        lines[warreplayhintIndex] = "War.ReplayHint =0";
                    }
                    else
                    {
                        lines[warreplayhintIndex] = "War.ReplayHint =1";
                    }

                    if (checkBox7.IsChecked == false)
                    {
                        lines[warshowhmpIndex] = "War.ShowHMP =0";
                    }
                    else
                    {
                        lines[warshowhmpIndex] = "War.ShowHMP =1";
                    }

                    if (checkBox8.IsChecked == false)
                    {
                        lines[systalkbigpicIndex] = "Sys.TalkBigPic =0";
                    }
                    else
                    {
                        lines[systalkbigpicIndex] = "Sys.TalkBigPic =1";
                    }

                    if (comboBox1.SelectedIndex == 0)
                    {
                        lines[sysweaponpicIndex] = "Sys.WeaponPic =0";
                    }
                    else if (comboBox1.SelectedIndex == 1)
                    {
                        lines[sysweaponpicIndex] = "Sys.WeaponPic =1";
                    }
                    else if (comboBox1.SelectedIndex == 2)
                    {
                        lines[sysweaponpicIndex] = "Sys.WeaponPic =2";
                    }

                    // Indices 0 to 6 map back to 100, 116, 133, 140, 166, 180 and 200, the inverse
                    // of the constructor's Zoom tests.
                    if (comboBox2.SelectedIndex == 0)
                    {
                        lines[zoomIndex] = "Zoom =100";
                    }
                    else if (comboBox2.SelectedIndex == 1)
                    {
                        lines[zoomIndex] = "Zoom =116";
                    }
                    else if (comboBox2.SelectedIndex == 2)
                    {
                        lines[zoomIndex] = "Zoom =133";
                    }
                    else if (comboBox2.SelectedIndex == 3)
                    {
                        lines[zoomIndex] = "Zoom =140";
                    }
                    else if (comboBox2.SelectedIndex == 4)
                    {
                        lines[zoomIndex] = "Zoom =166";
                    }
                    else if (comboBox2.SelectedIndex == 5)
                    {
                        lines[zoomIndex] = "Zoom =180";
                    }
                    else if (comboBox2.SelectedIndex == 6)
                    {
                        lines[zoomIndex] = "Zoom =200";
                    }

                    // The written text uses the quoted form with doubled backslashes that the
                    // constructor compares against. Changing the escaping on either side would
                    // stop a saved font from being shown again.
                    if (comboBox3.SelectedIndex == 0)
                    {
                        lines[sysfontnameIndex] = "Sys.FontName=\".\\\\resource\\\\font.ttf\"";
                    }
                    else if (comboBox3.SelectedIndex == 1)
                    {
                        lines[sysfontnameIndex] = "Sys.FontName=\"c:\\\\windows\\\\Fonts\\\\simsun.ttc\"";
                    }
                    else if (comboBox3.SelectedIndex == 2)
                    {
                        lines[sysfontnameIndex] = "Sys.FontName=\"c:\\\\windows\\\\Fonts\\\\simhei.ttf\"";
                    }
                    else if (comboBox3.SelectedIndex == 3)
                    {
                        lines[sysfontnameIndex] = "Sys.FontName=\"c:\\\\windows\\\\Fonts\\\\simfang.ttf\"";
                    }
                    else if (comboBox3.SelectedIndex == 4)
                    {
                        lines[sysfontnameIndex] = "Sys.FontName=\"c:\\\\windows\\\\Fonts\\\\simkai.ttf\"";
                    }
                    else if (comboBox3.SelectedIndex == 5)
                    {
                        lines[sysfontnameIndex] = "Sys.FontName=\"c:\\\\windows\\\\Fonts\\\\msyh.ttf\"";
                    }
                    else if (comboBox3.SelectedIndex == 6)
                    {
                        lines[sysfontnameIndex] = "Sys.FontName=\"c:\\\\windows\\\\Fonts\\\\msjh.ttf\"";
                    }

                    // Index 0 writes "Sys.MoveSpeed =1" with nothing after the value. This fits
                    // the constructor's exact trimmed comparison for that case.
                    if (comboBox4.SelectedIndex == 0)
                    {
                        lines[sysmovespeedIndex] = "Sys.MoveSpeed =1";
                    }
                    else if (comboBox4.SelectedIndex == 1)
                    {
                        lines[sysmovespeedIndex] = "Sys.MoveSpeed =45";
                    }
                    else if (comboBox4.SelectedIndex == 2)
                    {
                        lines[sysmovespeedIndex] = "Sys.MoveSpeed =90";
                    }
                    else if (comboBox4.SelectedIndex == 3)
                    {
                        lines[sysmovespeedIndex] = "Sys.MoveSpeed =120";
                    }
                    else if (comboBox4.SelectedIndex == 4)
                    {
                        lines[sysmovespeedIndex] = "Sys.MoveSpeed =150";
                    }

                    // This is the inverse of the constructor's mapping: index 0 gives 50 and index
                    // 4 gives 0, so a higher index stores a smaller number.
                    if (comboBox5.SelectedIndex == 0)
                    {
                        lines[warshowspeedIndex] = "War.ShowSpeed =50";
                    }
                    else if (comboBox5.SelectedIndex == 1)
                    {
                        lines[warshowspeedIndex] = "War.ShowSpeed =35";
                    }
                    else if (comboBox5.SelectedIndex == 2)
                    {
                        lines[warshowspeedIndex] = "War.ShowSpeed =20";
                    }
                    else if (comboBox5.SelectedIndex == 3)
                    {
                        lines[warshowspeedIndex] = "War.ShowSpeed =10";
                    }
                    else if (comboBox5.SelectedIndex == 4)
                    {
                        lines[warshowspeedIndex] = "War.ShowSpeed =0";
                    }

                    // The index is stored as the value itself: 0, 1 or 2.
                    if (comboBox6.SelectedIndex == 0)
                    {
                        lines[sysautoupgradeIndex] = "Sys.AutoUpgrade =0";
                    }
                    else if (comboBox6.SelectedIndex == 1)
                    {
                        lines[sysautoupgradeIndex] = "Sys.AutoUpgrade =1";
                    }
                    else if (comboBox6.SelectedIndex == 2)
                    {
                        lines[sysautoupgradeIndex] = "Sys.AutoUpgrade =2";
                    }

                    // comboBox7 index 0 writes War.ShowScore =0, and index 1 writes War.ShowScore
                    // =1.
                    if (comboBox7.SelectedIndex == 0)
                    {
                        lines[warshowscoreIndex] = "War.ShowScore =0";
                    }
                    else if (comboBox7.SelectedIndex == 1)
                    {
                        lines[warshowscoreIndex] = "War.ShowScore =1";
                    }

                    // WriteAllLines ends every line, including the last, with CRLF. The spare line 0
                    // is left out.
                    File.WriteAllLines(iniPath, lines.Skip(1), Encoding.GetEncoding("Windows-1255"));
                    // The process is started without waiting for it and without giving a working
                    // directory. Its window and lifetime are its own from here on.
                    Process process = new Process();
                    process.StartInfo.FileName = exePath;
                    process.Start();
                    // Shutdown runs only after Start returns. If Start throws, the exception
                    // leaves the handler, and the file has already been saved.
                    Application.Current.Shutdown();
                }
            }
            else
            {
                MessageBox.Show("江湖.exe 文件缺失。");
                // The tool closes right after the message, so the user cannot reset or change
                // settings while the program is missing.
                Application.Current.Shutdown();
            }
        }


        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // Passes a web address to Process.Start, which on this framework hands it to the shell
            // to open with the default handler.
            Process.Start(@"http://game.ali213.net/forum-934-1.html");
        }
        private void button2_Click(object sender, RoutedEventArgs e)
        {
            // Only minimizes the window. The control states are kept for a later launch.
            this.WindowState = WindowState.Minimized;
        }
        private void button3_Click(object sender, RoutedEventArgs e)
        {
            // Closes the tool without writing anything, so any choices made in the controls since
            // the window opened are lost.
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Rebuilds Dragon.ini from backUpIni after a confirmation. The controls are not reloaded,
        /// because only the constructor reads the file. The prompt therefore asks the user to
        /// reopen the tool, since pressing launch now would write the old control states over the
        /// fresh defaults.
        /// </summary>
        private void button4_Click(object sender, RoutedEventArgs e)
        {
            String content = "您确定要重置设置文件吗？\r\n提示：重置之后请重新打开本设置软件，确保所有设置被正确读取。";
            String title = "确认信息";
            MessageBoxButton button = MessageBoxButton.YesNoCancel;
            MessageBoxImage icon = MessageBoxImage.Warning;

            // Yes, No and Cancel are all offered, but only Yes changes anything. Closing the box
            // counts as Cancel.
            MessageBoxResult result = MessageBox.Show(content, title, button, icon);

            String path = Directory.GetCurrentDirectory();
            String iniPath = path + "\\Dragon.ini";

            switch (result)
            {
                case MessageBoxResult.Yes:
                    // Creates the file if it is missing, or overwrites it completely. Any lines
                    // the user added are lost. It uses the same code page as button_Click, so both
                    // methods read and write the file in the same way.
                    File.WriteAllText(iniPath, backUpIni, Encoding.GetEncoding("Windows-1255"));
                    // This message is shown only after WriteAllText returns. If the write throws,
                    // the exception leaves the handler and no success message appears.
                    MessageBox.Show("所有配置选项均已重置成功！请重新启动本配置软件！");
                    break;

                case MessageBoxResult.No:
                    break;

                case MessageBoxResult.Cancel:
                    break;
            }
        }

        private void button5_Click(object sender, RoutedEventArgs e)
        {
            // Passes a web address to Process.Start, which opens it through the shell like the
            // other link buttons.
            Process.Start(@"http://weibo.com/exampleauthor");
        }

        private void button6_Click(object sender, RoutedEventArgs e)
        {
            // The address is already percent-encoded and is handed to the shell as it stands.
            Process.Start(@"http://tieba.baidu.com/f?kw=%E8%87%B3%E5%B0%8A%E6%B1%9F%E6%B9%96&ie=utf-8");
        }
    }
}
