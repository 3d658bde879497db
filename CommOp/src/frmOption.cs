/*
 * Lets the user view and edit a Data.Configuration in a tabbed dialog: log window display,
 * carriage return bytes, checksum method, file folders, byte pacing, script interpreters, web port
 * and a time-stamp option. On load, RefreshControls copies Config into the controls through one
 * Refresh method per page, and from then on the controls hold pending edits. Apply and OK call
 * UpdateOptions, which checks the custom hex string first and then copies each page back into
 * Config through the Update methods. Default refills most pages from newly built option objects
 * and leaves Config alone. The colour, file and folder dialogs are shared between buttons, so each
 * handler seeds the dialog before showing it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Management;
using System.Windows.Forms;
using System.IO;

namespace CommOp
{
    /// <summary>
    /// Options dialog that edits the public Config. Controls are filled from Config on load.
    /// Control values are written back only through UpdateOptions, on Apply or OK.
    /// </summary>
    public class frmOption : Form
    {
        /// <summary>
        /// The designer gives this button DialogResult.OK, so a click closes the modal dialog
        /// unless btnOK_Click sets DialogResult back to None.
        /// </summary>
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnDefault;
        /// <summary>
        /// Tab captioned "Log Window". It holds the raw/line radio pair and groupLine, which in
        /// turn holds the time format combo.
        /// </summary>
        private System.Windows.Forms.TabPage pageTimeFormat;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label labelSample;
        /// <summary>
        /// DropDownList style with eight fixed format strings, so the user can only pick from the
        /// list and cannot type a format.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxTimeFormat;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TabPage pageReturn;
        private System.Windows.Forms.TextBox textBoxCusHex;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton radioBtnCustomize;
        private System.Windows.Forms.RadioButton radioBtn0D;
        private System.Windows.Forms.RadioButton radioBtn0A0D;
        private System.Windows.Forms.RadioButton radioBtn0A;
        private System.Windows.Forms.TabControl tabControl1;
        /// <summary>
        /// rdRawMode and rdLineMode share pageTimeFormat as parent, so checking one clears the
        /// other. The designer starts with raw mode checked.
        /// </summary>
        private System.Windows.Forms.RadioButton rdRawMode;
        private System.Windows.Forms.RadioButton rdLineMode;
        private System.Windows.Forms.NumericUpDown numTimeout;
        private System.Windows.Forms.CheckBox chkTimeout;
        private System.Windows.Forms.Button btnRecColor;
        private System.Windows.Forms.PictureBox picReceive;
        private System.Windows.Forms.Button btnSendColor;
        private System.Windows.Forms.TextBox txtReceive;
        private System.Windows.Forms.PictureBox picSend;
        private System.Windows.Forms.TextBox txtSend;
        private System.Windows.Forms.CheckBox chkCR;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label6;
        /// <summary>
        /// One colour dialog serves the send, receive and status swatches.
        /// </summary>
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.TabPage pageCheckSum;
        /// <summary>
        /// DropDownList with eight items whose position is the stored checksum enum value.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbCheckSum;
        private System.Windows.Forms.Label label7;
        /// <summary>
        /// Container for the line-mode settings, including the prompts, colours and time format.
        /// Disabling it greys out all of them together.
        /// </summary>
        private System.Windows.Forms.GroupBox groupLine;
        private System.Windows.Forms.TabPage pageFilePath;
        private System.Windows.Forms.CheckBox chkLogToNewFile;
        private System.Windows.Forms.CheckBox chkLogAutomatically;
        private System.Windows.Forms.TextBox txtLogFilename;
        private System.Windows.Forms.Button btnSelectFolder;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txtLogFolder;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox chkVisibleAscIICodeOnly;
        private System.Windows.Forms.PictureBox picStatus;
        private System.Windows.Forms.Button btnStatusColor;
        private System.Windows.Forms.TextBox txtStatus;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.CheckBox chkShowStatus;
        private System.Windows.Forms.TabPage pageDataTransfer;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.NumericUpDown numPacingBetweenBytes;
        private System.Windows.Forms.CheckBox chkPacingBetweenBytes;
        private System.Windows.Forms.TabPage pageAutoSend;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button btnPerlPath;
        private System.Windows.Forms.TextBox txtPerlPath;
        /// <summary>
        /// Shared by the three interpreter browse buttons and filtered to *.exe.
        /// </summary>
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Button btnRubyPath;
        private System.Windows.Forms.TextBox txtRubyPath;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Button btnPythonPath;
        private System.Windows.Forms.TextBox txtPythonPath;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.NumericUpDown numAutoSendInterval;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.CheckBox chkLength;
        private System.Windows.Forms.NumericUpDown numericUpDown1;
        private System.Windows.Forms.TabPage pageWebInterface;
        private System.Windows.Forms.Label label18;
        /// <summary>
        /// Free text, not a numeric control. The port is parsed from it on save.
        /// </summary>
        private System.Windows.Forms.TextBox txtWebPort;
        private System.Windows.Forms.Label label19;
        /// <summary>
        /// Shared by the send-data-list and COP folder browse buttons, which each set their own
        /// Description.
        /// </summary>
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDlgSendDataList;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Button btnBrowseCopDefaultFolder;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TextBox txtCopFileFolder;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Button btnBrowseSendDataList;
        private System.Windows.Forms.TextBox txtSendDataListFolder;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TabPage tabMisc;
        private System.Windows.Forms.CheckBox chkUseTimeStamp;

        /// <summary>
        /// The caller may replace or fill this before showing the dialog, because frmOption_Load
        /// reads it into the controls.
        /// </summary>
        public Data.Configuration Config = new Data.Configuration();

        /// <summary>
        /// Container that Dispose releases when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Builds the controls with the designer's defaults, such as port "8080" and the prompt
        /// "Send:". frmOption_Load then overwrites them from Config.
        /// </summary>
        public frmOption()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rewrites every page from Config. Any control edit not yet saved through UpdateOptions is
        /// replaced by the stored value.
        /// </summary>
        public void RefreshControls()
        {
            // Each page method reads its own part of Config. The file path page also reads the two
            // folder fields stored directly on Config.
            RefreshCRPage(Config.Options);
            RefreshLogWindowPage(Config.LogWindowOptions);
            RefreshCheckSumPage(Config.Options);
            RefreshMiscPage(Config.Options);
            RefreshFilePathPage(Config.LogFile);
            RefreshSerialPort(Config.Options);
            RefreshAutoSendPage(Config.Options);
            RefreshWebInterfacePage(Config.WebInterfaceOption);
        }

        /// <summary>
        /// Log settings come from the options argument, but the COP and send-data-list folders are
        /// always read from Config, whatever options is passed.
        /// </summary>
        public void RefreshFilePathPage(Data.LogFileOptions options)
        {
            txtLogFolder.Text = options.LogFolder;
            txtLogFilename.Text = options.LogFileName;
            chkLogAutomatically.Checked = options.LogAutomatically;
            chkLogToNewFile.Checked = options.LogToNewFile;
            txtCopFileFolder.Text = Config.DefaultCopFileFolder;
            txtSendDataListFolder.Text = Config.DefaultSendDataListFolder;
        }

        /// <summary>
        /// Takes log settings from a fresh LogFileOptions, but the COP and send-data-list folders
        /// from HelpFunction, because those two live on Configuration itself.
        /// </summary>
        public void ResetFilePathPage()
        {
            // The log fields take whatever defaults the LogFileOptions constructor sets.
            Data.LogFileOptions options = new Data.LogFileOptions();
            txtLogFolder.Text = options.LogFolder;
            txtLogFilename.Text = options.LogFileName;
            chkLogAutomatically.Checked = options.LogAutomatically;
            chkLogToNewFile.Checked = options.LogToNewFile;
            txtCopFileFolder.Text = HelpFunction.GetDefaultCopFolder();
            txtSendDataListFolder.Text = HelpFunction.GetDefaultSdsFolder();
        }

        /// <summary>
        /// The time format is always read from Config.Options, not from options. Passing a fresh
        /// LogWindowOptions therefore leaves the time format as it is.
        /// </summary>
        public void RefreshLogWindowPage(Data.LogWindowOptions options)
        {
            //Time format tab page
            comboBoxTimeFormat.Text = Config.Options.TimeFormat;
            // If ViewMode matches neither value, both radios end up clear and groupLine is
            // disabled. A later save then stores LineMode, because raw is not checked.
            rdRawMode.Checked = (options.ViewMode == Data.LogWindowOptions.emViewMode.RawMode);
            rdLineMode.Checked = (options.ViewMode == Data.LogWindowOptions.emViewMode.LineMode);
            chkTimeout.Checked = options.LineBreakOnTimeout;
            // NumericUpDown throws ArgumentOutOfRangeException outside its range, which is 0 to
            // 3000 here.
            numTimeout.Value = options.TimeOutForLineBreak;
            chkCR.Checked = options.LineBreakOnCarriageReturn;
            // The picture boxes act as colour swatches. BackColor carries the chosen colour and is
            // read back on save.
            picSend.BackColor = options.ColorForSentText;
            picReceive.BackColor = options.ColorForRecText;
            picStatus.BackColor = options.ColorForStatusText;
            txtSend.Text = options.SentPrompt;
            txtReceive.Text = options.RecPrompt;
            txtStatus.Text = options.StatusPrompt;
            chkShowStatus.Checked = options.ShowStatusInformation;
            // Set here as well as in rdLineMode_CheckedChanged, because that event does not fire
            // when the radio state is already the same.
            groupLine.Enabled = rdLineMode.Checked;
            chkVisibleAscIICodeOnly.Checked = options.ShowVisibleAscIICodeOnly;
        }

        /// <summary>
        /// Public, like RefreshFilePathPage, so a caller can refresh this page on its own.
        /// </summary>
        public void RefreshCheckSumPage(Data.Options options)
        {
            // The combo index equals the enum value. Item order in cmbCheckSum must match
            // ByteLib.emCheckSumMethod. A value of 8 or more throws, since there are only eight
            // items.
            cmbCheckSum.SelectedIndex = Convert.ToInt16(options.CheckSumMethod);
        }

        private void RefreshCRPage(Data.Options options)
        {
            // Matching is exact text. For example, "0d 0a" or "0D0A" fall through to Customize.
            if (options.CRstring == "0A")
            {
                // Checking one radio button clears the others on pageReturn, so no explicit
                // unchecking is needed.
                radioBtn0A.Checked = true;
            }
            else if (options.CRstring == "0D 0A")
            {
                // The button named radioBtn0A0D is captioned "0D 0A", and its string must match
                // the one written in UpdateCROptions for the choice to survive a save and reload.
                radioBtn0A0D.Checked = true;
            }
            else if (options.CRstring == "0D")
            {
                radioBtn0D.Checked = true;
            }
            else
            {
                // Any other text, including an empty string, selects Customize.
                radioBtnCustomize.Checked = true;
            }
            // The custom text is shown even when a preset is selected, and UpdateCROptions
            // validates it in every case.
            textBoxCusHex.Text = options.CustomizedCRString;
        }

        /// <summary>
        /// Fills the "Data Transfer" tab.
        /// </summary>
        private void RefreshSerialPort(Data.Options options)
        {
            chkPacingBetweenBytes.Checked = options.HasPacingBetweenBytes;
            // The range is 0 to 500, and a stored value outside it throws.
            numPacingBetweenBytes.Value = options.PacingBetweenBytes;
        }

        /// <summary>
        /// The interpreter paths are shown as plain text, with no check that the files exist.
        /// </summary>
        private void RefreshAutoSendPage(Data.Options options)
        {
            txtPerlPath.Text = options.PerlInterperterPath;
            txtRubyPath.Text = options.RubyInterperterPath;
            txtPythonPath.Text = options.PythonInterperterPath;
            // The range is 1 to 1000. A stored 0 throws.
            numAutoSendInterval.Value = options.AutoSendInterval;
        }

        private void RefreshWebInterfacePage(Data.WebInterfaceOptions options)
        {
            // The port is shown as decimal text and read back with int.TryParse on save.
            txtWebPort.Text = options.Port.ToString();
        }

        private void RefreshMiscPage(Data.Options options)
        {
            chkUseTimeStamp.Checked = options.UseTimeStamp;
        }

        /// <summary>
        /// Resets controls only. Config changes only on Apply or OK. The pacing and auto-send pages
        /// are not touched here and keep their shown values.
        /// </summary>
        private void btnDefault_Click(object sender, EventArgs e)
        {
            // A new Options supplies the default CR string, checksum method and time-stamp flag.
            Data.Options options = new Data.Options();
            RefreshCRPage(options);
            RefreshCheckSumPage(options);
            RefreshMiscPage(options);

            Data.LogWindowOptions logWnd = new Data.LogWindowOptions();
            // This reads the time format from Config.Options, so Default does not change the time
            // format combo.
            RefreshLogWindowPage(logWnd);

            // Uses HelpFunction for the two folder defaults, because those values live on
            // Configuration rather than on LogFileOptions.
            ResetFilePathPage();

            Data.WebInterfaceOptions webInterface = new Data.WebInterfaceOptions();
            RefreshWebInterfacePage(webInterface);
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // The dialog stays open whatever the result. On failure the warning box from
            // UpdateCROptions is the only feedback.
            UpdateOptions();
        }

        /// <summary>
        /// The CR page is checked first and is the only step that can fail. On failure nothing at
        /// all is written to Config, so no page is half-applied.
        /// </summary>
        private emErrorType UpdateOptions()
        {
            emErrorType result = UpdateCROptions();
            if (result != emErrorType.OK)
                return result;
            UpdateLogWindowOptions();
            UpdateChecksumOptions();
            UpdateFilePathOptions();
            UpdateSerialPortOptions();
            UpdateAutoSendOptions();
            UpdateWebInterfaceOptions();
            UpdateMiscOptions();

            return emErrorType.OK;
        }

        /// <summary>
        /// Every value is copied as typed. No folder or file name is checked here.
        /// </summary>
        private void UpdateFilePathOptions()
        {
            Config.LogFile.LogFolder = txtLogFolder.Text;
            Config.LogFile.LogFileName = txtLogFilename.Text;
            Config.LogFile.LogAutomatically = chkLogAutomatically.Checked;
            Config.LogFile.LogToNewFile = chkLogToNewFile.Checked;
            Config.DefaultCopFileFolder = txtCopFileFolder.Text;
            Config.DefaultSendDataListFolder = txtSendDataListFolder.Text;
        }

        private void UpdateChecksumOptions()
        {
            // Casts the index straight to the enum, which relies on the same item order as
            // RefreshCheckSumPage.
            Config.Options.CheckSumMethod = (ByteLib.emCheckSumMethod)cmbCheckSum.SelectedIndex;
        }

        private void UpdateLogWindowOptions()
        {
            // The time format is stored in Config.Options, not in LogWindowOptions, to match where
            // RefreshLogWindowPage reads it.
            Config.Options.TimeFormat = comboBoxTimeFormat.Text;
            // Any state other than raw is stored as line mode.
            if (rdRawMode.Checked)
            {
                Config.LogWindowOptions.ViewMode = Data.LogWindowOptions.emViewMode.RawMode;
            }
            else
            {
                Config.LogWindowOptions.ViewMode = Data.LogWindowOptions.emViewMode.LineMode;
            }
            Config.LogWindowOptions.LineBreakOnTimeout = chkTimeout.Checked;
            // numTimeout is limited to 0 to 3000, so the conversion to int cannot overflow.
            Config.LogWindowOptions.TimeOutForLineBreak = Convert.ToInt32(numTimeout.Value);
            Config.LogWindowOptions.LineBreakOnCarriageReturn = chkCR.Checked;
            Config.LogWindowOptions.ColorForSentText = picSend.BackColor;
            Config.LogWindowOptions.ColorForRecText = picReceive.BackColor;
            Config.LogWindowOptions.SentPrompt = txtSend.Text;
            Config.LogWindowOptions.RecPrompt = txtReceive.Text;
            Config.LogWindowOptions.ShowVisibleAscIICodeOnly = chkVisibleAscIICodeOnly.Checked;
            Config.LogWindowOptions.ShowStatusInformation = chkShowStatus.Checked;
            Config.LogWindowOptions.StatusPrompt = txtStatus.Text;
            Config.LogWindowOptions.ColorForStatusText = picStatus.BackColor;
        }

        /// <summary>
        /// A bad custom hex string blocks saving even when a preset radio button is selected. The
        /// message box appears and the text box is focused for correction.
        /// </summary>
        private emErrorType UpdateCROptions()
        {
            /* Carriage return */
            if (!HelpFunction.CheckInput(textBoxCusHex.Text, Data.emViewFormat.Hex).IsValid)
            {
                // Shown whenever HelpFunction.CheckInput rejects the custom text, even if a preset
                // radio is selected.
                MessageBox.Show("Please Check Customize Hex String!",
                    "Comm Operator", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                textBoxCusHex.Focus();
                textBoxCusHex.SelectAll();
                // Returning HexString makes UpdateOptions stop before any other page is written.
                return emErrorType.HexString;
            }
            // Saved even when a preset is chosen. For example, with custom "0D 0E" and 0A
            // selected, CRstring becomes "0A" and CustomizedCRString stays "0D 0E".
            Config.Options.CustomizedCRString = textBoxCusHex.Text;
            if (radioBtn0A.Checked)
            {
                // These literals must match the ones RefreshCRPage compares against, or a saved
                // preset reloads as Customize.
                Config.Options.CRstring = "0A";
            }
            else if (radioBtn0A0D.Checked)
            {
                Config.Options.CRstring = "0D 0A";
            }
            else if (radioBtn0D.Checked)
            {
                Config.Options.CRstring = "0D";
            }
            else
            {
                // In custom mode CRstring and CustomizedCRString hold the same text.
                Config.Options.CRstring = textBoxCusHex.Text;
            }
            /* End */
            return emErrorType.OK;
        }

        /// <summary>
        /// Returns OK on every path, so it can never stop UpdateOptions.
        /// </summary>
        private emErrorType UpdateSerialPortOptions()
        {
            Config.Options.HasPacingBetweenBytes = chkPacingBetweenBytes.Checked;
            // The control range of 0 to 500 keeps the int conversion in range.
            Config.Options.PacingBetweenBytes = Convert.ToInt32(numPacingBetweenBytes.Value);
            return emErrorType.OK;
        }

        private emErrorType UpdateAutoSendOptions()
        {
            Config.Options.PerlInterperterPath = txtPerlPath.Text;
            Config.Options.RubyInterperterPath = txtRubyPath.Text;
            Config.Options.PythonInterperterPath = txtPythonPath.Text;
            // The control limits this to 1 to 1000, so a stored interval is never below 1.
            Config.Options.AutoSendInterval = Convert.ToInt32(numAutoSendInterval.Value);
            return emErrorType.OK;
        }

        private emErrorType UpdateWebInterfaceOptions()
        {
            int port;
            // Text that is not an integer leaves the previous port unchanged without any message.
            // No range check is made.
            if (int.TryParse(txtWebPort.Text, out port))
            {
                // int.TryParse with default styles accepts surrounding spaces, so " 8080 " is
                // stored as 8080. "80a" fails and keeps the old port.
                Config.WebInterfaceOption.Port = port;
            }
            return emErrorType.OK;
        }

        private emErrorType UpdateMiscOptions()
        {
            Config.Options.UseTimeStamp = chkUseTimeStamp.Checked;
            return emErrorType.OK;
        }
        /// <summary>
        /// btnOK has DialogResult.OK, so the form closes unless this handler resets it.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // UpdateOptions is run before the form closes, so a failed CR check keeps both Config
            // and the dialog as they were.
            if (UpdateOptions() != emErrorType.OK)
            {
                // None keeps the dialog open after a failed save.
                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Runs once, when the form is first shown. Later changes to Config need an explicit
        /// RefreshControls call.
        /// </summary>
        private void frmOption_Load(object sender, EventArgs e)
        {
            // Filling the controls here means Config must already be set when the form loads.
            RefreshControls();
            // Together with the keyword "Reference\\Options.htm" and Topic navigator set in
            // InitializeComponent, F1 opens that topic in the file named here.
            helpProvider.HelpNamespace = HelpFunction.GetHelpPath();
        }

        private void comboBoxTimeFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Uses the current time and the selected pattern. At 15:04:05.123, "hh:mm:ss.fff"
            // gives "03:04:05.123", because hh is the 12-hour clock, and "/" in the date formats
            // becomes the culture's date separator. The sample updates only when the selected
            // index changes.
            labelSample.Text = DateTime.Now.ToString(comboBoxTimeFormat.Text);
        }

        private void btnSendColor_Click(object sender, EventArgs e)
        {
            // Seeding the dialog with the current colour means Cancel leaves the colour as it was.
            colorDialog1.Color = picSend.BackColor;
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                picSend.BackColor = colorDialog1.Color;
            }
        }

        private void btnRecColor_Click(object sender, EventArgs e)
        {
            // Shares colorDialog1 with the other swatches, so the current colour must be seeded
            // each time.
            colorDialog1.Color = picReceive.BackColor;
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                picReceive.BackColor = colorDialog1.Color;
            }
        }

        /// <summary>
        /// Also fires when clicking raw mode clears this radio, so groupLine is enabled only in
        /// line mode.
        /// </summary>
        private void rdLineMode_CheckedChanged(object sender, EventArgs e)
        {
            groupLine.Enabled = rdLineMode.Checked;
        }

        private void btnSelectFolder_Click(object sender, EventArgs e)
        {
            // Opens the browser at the current folder text. Cancel leaves the text box unchanged.
            folderBrowserDialog1.SelectedPath = txtLogFolder.Text;
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                txtLogFolder.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        private void btnStatusColor_Click(object sender, EventArgs e)
        {
            // Same seeding pattern as the send and receive colour buttons.
            colorDialog1.Color = picStatus.BackColor;
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                picStatus.BackColor = colorDialog1.Color;
            }
        }

        private void btnPerlPath_Click(object sender, EventArgs e)
        {
            // The same file dialog serves all three interpreters, so each handler seeds FileName
            // with its own path.
            openFileDialog1.FileName = txtPerlPath.Text;
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                txtPerlPath.Text = openFileDialog1.FileName;
            }
        }

        private void btnPythonPath_Click(object sender, EventArgs e)
        {
            openFileDialog1.FileName = txtPythonPath.Text;
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // The shared dialog's exe filter applies to all three interpreters.
                txtPythonPath.Text = openFileDialog1.FileName;
            }
        }

        private void btnRubyPath_Click(object sender, EventArgs e)
        {
            openFileDialog1.FileName = txtRubyPath.Text;
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // Only OK writes back the chosen file. Cancel keeps the typed path.
                txtRubyPath.Text = openFileDialog1.FileName;
            }
        }

        private void btnBrowseSendDataList_Click(object sender, EventArgs e)
        {
            // Starts the shared dialog at the current send-data-list folder.
            folderBrowserDlgSendDataList.SelectedPath = txtSendDataListFolder.Text;
            // This dialog is shared with the COP folder browse, so Description is set on every
            // use.
            folderBrowserDlgSendDataList.Description = "Select Default Location for Send Data List (*.sds) Files.";
            if (folderBrowserDlgSendDataList.ShowDialog() == DialogResult.OK)
            {
                txtSendDataListFolder.Text = folderBrowserDlgSendDataList.SelectedPath;
            }
        }

        private void btnBrowseCopDefaultFolder_Click(object sender, EventArgs e)
        {
            // Starts the shared dialog at the current COP folder instead.
            folderBrowserDlgSendDataList.SelectedPath = txtCopFileFolder.Text;
            // Overwrites the shared dialog's description that the send-data-list browse set.
            folderBrowserDlgSendDataList.Description = "Select Default Location for Comm Operator Pal (*.COP) Files.";
            if (folderBrowserDlgSendDataList.ShowDialog() == DialogResult.OK)
            {
                txtCopFileFolder.Text = folderBrowserDlgSendDataList.SelectedPath;
            }
        }

        private void groupBox4_Enter(object sender, EventArgs e)
        {
            
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the component container when one exists, then lets Form dispose the child
            // controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every control, tab and dialog, including the combo item lists whose order the
        /// checksum code depends on and the NumericUpDown ranges the Refresh methods must respect.
        /// BeginInit and EndInit let each NumericUpDown take its Minimum, Maximum and Value in any
        /// order, and SuspendLayout and ResumeLayout batch the layout work. It also sets the
        /// starting radio states, raw mode and Customize, and wires each event handler used above.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnDefault = new System.Windows.Forms.Button();
            this.pageTimeFormat = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chkVisibleAscIICodeOnly = new System.Windows.Forms.CheckBox();
            this.groupLine = new System.Windows.Forms.GroupBox();
            this.picStatus = new System.Windows.Forms.PictureBox();
            this.chkShowStatus = new System.Windows.Forms.CheckBox();
            this.picReceive = new System.Windows.Forms.PictureBox();
            this.chkLength = new System.Windows.Forms.CheckBox();
            this.chkCR = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnStatusColor = new System.Windows.Forms.Button();
            this.btnSendColor = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.btnRecColor = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.txtStatus = new System.Windows.Forms.TextBox();
            this.picSend = new System.Windows.Forms.PictureBox();
            this.txtReceive = new System.Windows.Forms.TextBox();
            this.comboBoxTimeFormat = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txtSend = new System.Windows.Forms.TextBox();
            this.labelSample = new System.Windows.Forms.Label();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.numTimeout = new System.Windows.Forms.NumericUpDown();
            this.chkTimeout = new System.Windows.Forms.CheckBox();
            this.rdLineMode = new System.Windows.Forms.RadioButton();
            this.rdRawMode = new System.Windows.Forms.RadioButton();
            this.pageReturn = new System.Windows.Forms.TabPage();
            this.label17 = new System.Windows.Forms.Label();
            this.textBoxCusHex = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.radioBtnCustomize = new System.Windows.Forms.RadioButton();
            this.radioBtn0D = new System.Windows.Forms.RadioButton();
            this.radioBtn0A0D = new System.Windows.Forms.RadioButton();
            this.radioBtn0A = new System.Windows.Forms.RadioButton();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.pageCheckSum = new System.Windows.Forms.TabPage();
            this.cmbCheckSum = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.pageFilePath = new System.Windows.Forms.TabPage();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label24 = new System.Windows.Forms.Label();
            this.btnBrowseCopDefaultFolder = new System.Windows.Forms.Button();
            this.label25 = new System.Windows.Forms.Label();
            this.txtCopFileFolder = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label20 = new System.Windows.Forms.Label();
            this.chkLogToNewFile = new System.Windows.Forms.CheckBox();
            this.txtLogFolder = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.chkLogAutomatically = new System.Windows.Forms.CheckBox();
            this.label11 = new System.Windows.Forms.Label();
            this.txtLogFilename = new System.Windows.Forms.TextBox();
            this.btnSelectFolder = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnBrowseSendDataList = new System.Windows.Forms.Button();
            this.txtSendDataListFolder = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.pageDataTransfer = new System.Windows.Forms.TabPage();
            this.label14 = new System.Windows.Forms.Label();
            this.numPacingBetweenBytes = new System.Windows.Forms.NumericUpDown();
            this.chkPacingBetweenBytes = new System.Windows.Forms.CheckBox();
            this.pageAutoSend = new System.Windows.Forms.TabPage();
            this.label16 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.numAutoSendInterval = new System.Windows.Forms.NumericUpDown();
            this.btnRubyPath = new System.Windows.Forms.Button();
            this.txtRubyPath = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.btnPythonPath = new System.Windows.Forms.Button();
            this.txtPythonPath = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.btnPerlPath = new System.Windows.Forms.Button();
            this.txtPerlPath = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.pageWebInterface = new System.Windows.Forms.TabPage();
            this.label19 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.txtWebPort = new System.Windows.Forms.TextBox();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.folderBrowserDlgSendDataList = new System.Windows.Forms.FolderBrowserDialog();
            this.tabMisc = new System.Windows.Forms.TabPage();
            this.chkUseTimeStamp = new System.Windows.Forms.CheckBox();
            this.pageTimeFormat.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupLine.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picReceive)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSend)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTimeout)).BeginInit();
            this.pageReturn.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.pageCheckSum.SuspendLayout();
            this.pageFilePath.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.pageDataTransfer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPacingBetweenBytes)).BeginInit();
            this.pageAutoSend.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numAutoSendInterval)).BeginInit();
            this.pageWebInterface.SuspendLayout();
            this.tabMisc.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(274, 392);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(354, 392);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(434, 392);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 25);
            this.btnApply.TabIndex = 1;
            this.btnApply.Text = "&Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnDefault
            // 
            this.btnDefault.Location = new System.Drawing.Point(33, 392);
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.Size = new System.Drawing.Size(75, 25);
            this.btnDefault.TabIndex = 2;
            this.btnDefault.Text = "&Default";
            this.btnDefault.UseVisualStyleBackColor = true;
            this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
            // 
            // pageTimeFormat
            // 
            this.pageTimeFormat.Controls.Add(this.groupBox2);
            this.pageTimeFormat.Controls.Add(this.groupLine);
            this.pageTimeFormat.Controls.Add(this.rdLineMode);
            this.pageTimeFormat.Controls.Add(this.rdRawMode);
            this.pageTimeFormat.Location = new System.Drawing.Point(4, 22);
            this.pageTimeFormat.Name = "pageTimeFormat";
            this.pageTimeFormat.Padding = new System.Windows.Forms.Padding(3);
            this.pageTimeFormat.Size = new System.Drawing.Size(528, 347);
            this.pageTimeFormat.TabIndex = 1;
            this.pageTimeFormat.Text = "Log Window";
            this.pageTimeFormat.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.chkVisibleAscIICodeOnly);
            this.groupBox2.Location = new System.Drawing.Point(8, 293);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(388, 43);
            this.groupBox2.TabIndex = 18;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Text Mode";
            // 
            // chkVisibleAscIICodeOnly
            // 
            this.chkVisibleAscIICodeOnly.AutoSize = true;
            this.chkVisibleAscIICodeOnly.Location = new System.Drawing.Point(13, 20);
            this.chkVisibleAscIICodeOnly.Name = "chkVisibleAscIICodeOnly";
            this.chkVisibleAscIICodeOnly.Size = new System.Drawing.Size(244, 17);
            this.chkVisibleAscIICodeOnly.TabIndex = 0;
            this.chkVisibleAscIICodeOnly.Text = "Show ASCII Code Between 0x20 to 0x7F Only";
            this.chkVisibleAscIICodeOnly.UseVisualStyleBackColor = true;
            // 
            // groupLine
            // 
            this.groupLine.Controls.Add(this.picStatus);
            this.groupLine.Controls.Add(this.chkShowStatus);
            this.groupLine.Controls.Add(this.picReceive);
            this.groupLine.Controls.Add(this.chkLength);
            this.groupLine.Controls.Add(this.chkCR);
            this.groupLine.Controls.Add(this.label2);
            this.groupLine.Controls.Add(this.btnStatusColor);
            this.groupLine.Controls.Add(this.btnSendColor);
            this.groupLine.Controls.Add(this.label6);
            this.groupLine.Controls.Add(this.btnRecColor);
            this.groupLine.Controls.Add(this.label4);
            this.groupLine.Controls.Add(this.txtStatus);
            this.groupLine.Controls.Add(this.picSend);
            this.groupLine.Controls.Add(this.txtReceive);
            this.groupLine.Controls.Add(this.comboBoxTimeFormat);
            this.groupLine.Controls.Add(this.label12);
            this.groupLine.Controls.Add(this.label5);
            this.groupLine.Controls.Add(this.txtSend);
            this.groupLine.Controls.Add(this.labelSample);
            this.groupLine.Controls.Add(this.numericUpDown1);
            this.groupLine.Controls.Add(this.label3);
            this.groupLine.Controls.Add(this.numTimeout);
            this.groupLine.Controls.Add(this.chkTimeout);
            this.groupLine.Location = new System.Drawing.Point(8, 42);
            this.groupLine.Name = "groupLine";
            this.groupLine.Size = new System.Drawing.Size(389, 245);
            this.groupLine.TabIndex = 14;
            this.groupLine.TabStop = false;
            // 
            // picStatus
            // 
            this.picStatus.BackColor = System.Drawing.Color.Black;
            this.picStatus.Location = new System.Drawing.Point(207, 190);
            this.picStatus.Name = "picStatus";
            this.picStatus.Size = new System.Drawing.Size(31, 17);
            this.picStatus.TabIndex = 12;
            this.picStatus.TabStop = false;
            // 
            // chkShowStatus
            // 
            this.chkShowStatus.AutoSize = true;
            this.chkShowStatus.Location = new System.Drawing.Point(13, 216);
            this.chkShowStatus.Name = "chkShowStatus";
            this.chkShowStatus.Size = new System.Drawing.Size(141, 17);
            this.chkShowStatus.TabIndex = 10;
            this.chkShowStatus.Text = "Show Status Information";
            this.chkShowStatus.UseVisualStyleBackColor = true;
            // 
            // picReceive
            // 
            this.picReceive.BackColor = System.Drawing.Color.Blue;
            this.picReceive.Location = new System.Drawing.Point(207, 164);
            this.picReceive.Name = "picReceive";
            this.picReceive.Size = new System.Drawing.Size(31, 17);
            this.picReceive.TabIndex = 12;
            this.picReceive.TabStop = false;
            // 
            // chkLength
            // 
            this.chkLength.AutoSize = true;
            this.chkLength.Location = new System.Drawing.Point(207, 18);
            this.chkLength.Name = "chkLength";
            this.chkLength.Size = new System.Drawing.Size(87, 17);
            this.chkLength.TabIndex = 10;
            this.chkLength.Text = "Fixed Length";
            this.chkLength.UseVisualStyleBackColor = true;
            this.chkLength.Visible = false;
            // 
            // chkCR
            // 
            this.chkCR.AutoSize = true;
            this.chkCR.Location = new System.Drawing.Point(13, 50);
            this.chkCR.Name = "chkCR";
            this.chkCR.Size = new System.Drawing.Size(100, 17);
            this.chkCR.TabIndex = 10;
            this.chkCR.Text = "Carriage Return";
            this.chkCR.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 88);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Time Format";
            // 
            // btnStatusColor
            // 
            this.btnStatusColor.Location = new System.Drawing.Point(244, 187);
            this.btnStatusColor.Name = "btnStatusColor";
            this.btnStatusColor.Size = new System.Drawing.Size(26, 22);
            this.btnStatusColor.TabIndex = 13;
            this.btnStatusColor.Text = "...";
            this.btnStatusColor.UseVisualStyleBackColor = true;
            this.btnStatusColor.Click += new System.EventHandler(this.btnStatusColor_Click);
            // 
            // btnSendColor
            // 
            this.btnSendColor.Location = new System.Drawing.Point(244, 135);
            this.btnSendColor.Name = "btnSendColor";
            this.btnSendColor.Size = new System.Drawing.Size(26, 22);
            this.btnSendColor.TabIndex = 13;
            this.btnSendColor.Text = "...";
            this.btnSendColor.UseVisualStyleBackColor = true;
            this.btnSendColor.Click += new System.EventHandler(this.btnSendColor_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(157, 19);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(20, 13);
            this.label6.TabIndex = 2;
            this.label6.Text = "ms";
            // 
            // btnRecColor
            // 
            this.btnRecColor.Location = new System.Drawing.Point(244, 161);
            this.btnRecColor.Name = "btnRecColor";
            this.btnRecColor.Size = new System.Drawing.Size(26, 22);
            this.btnRecColor.TabIndex = 13;
            this.btnRecColor.Text = "...";
            this.btnRecColor.UseVisualStyleBackColor = true;
            this.btnRecColor.Click += new System.EventHandler(this.btnRecColor_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 140);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(68, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "Send Prompt";
            // 
            // txtStatus
            // 
            this.txtStatus.Location = new System.Drawing.Point(97, 188);
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.Size = new System.Drawing.Size(97, 20);
            this.txtStatus.TabIndex = 11;
            this.txtStatus.Text = "Status:";
            // 
            // picSend
            // 
            this.picSend.BackColor = System.Drawing.Color.Red;
            this.picSend.Location = new System.Drawing.Point(207, 138);
            this.picSend.Name = "picSend";
            this.picSend.Size = new System.Drawing.Size(31, 17);
            this.picSend.TabIndex = 12;
            this.picSend.TabStop = false;
            // 
            // txtReceive
            // 
            this.txtReceive.Location = new System.Drawing.Point(97, 162);
            this.txtReceive.Name = "txtReceive";
            this.txtReceive.Size = new System.Drawing.Size(97, 20);
            this.txtReceive.TabIndex = 11;
            this.txtReceive.Text = "Rec:";
            // 
            // comboBoxTimeFormat
            // 
            this.comboBoxTimeFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTimeFormat.FormattingEnabled = true;
            this.comboBoxTimeFormat.Items.AddRange(new object[] {
            "hh:mm:ss",
            "hh:mm:ss.fff",
            "MM/dd/yyyy, hh:mm:ss",
            "yyyy/MM/dd, hh:mm:ss",
            "MM/dd/yyyy, hh:mm:ss.fff",
            "yyyy/MM/dd, hh:mm:ss.fff",
            "MM/dd/yyyy",
            "yyyy/MM/dd"});
            this.comboBoxTimeFormat.Location = new System.Drawing.Point(97, 85);
            this.comboBoxTimeFormat.Name = "comboBoxTimeFormat";
            this.comboBoxTimeFormat.Size = new System.Drawing.Size(173, 21);
            this.comboBoxTimeFormat.TabIndex = 3;
            this.comboBoxTimeFormat.SelectedIndexChanged += new System.EventHandler(this.comboBoxTimeFormat_SelectedIndexChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(10, 192);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(73, 13);
            this.label12.TabIndex = 2;
            this.label12.Text = "Status Prompt";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 166);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(83, 13);
            this.label5.TabIndex = 2;
            this.label5.Text = "Receive Prompt";
            // 
            // txtSend
            // 
            this.txtSend.Location = new System.Drawing.Point(97, 136);
            this.txtSend.Name = "txtSend";
            this.txtSend.Size = new System.Drawing.Size(97, 20);
            this.txtSend.TabIndex = 11;
            this.txtSend.Text = "Send:";
            // 
            // labelSample
            // 
            this.labelSample.AutoSize = true;
            this.labelSample.Location = new System.Drawing.Point(146, 112);
            this.labelSample.Name = "labelSample";
            this.labelSample.Size = new System.Drawing.Size(49, 13);
            this.labelSample.TabIndex = 4;
            this.labelSample.Text = "00:00:00";
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.numericUpDown1.Location = new System.Drawing.Point(294, 16);
            this.numericUpDown1.Maximum = new decimal(new int[] {
            1024,
            0,
            0,
            0});
            this.numericUpDown1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new System.Drawing.Size(57, 20);
            this.numericUpDown1.TabIndex = 9;
            this.numericUpDown1.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown1.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(95, 112);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(45, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Sample:";
            // 
            // numTimeout
            // 
            this.numTimeout.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.numTimeout.Location = new System.Drawing.Point(97, 15);
            this.numTimeout.Maximum = new decimal(new int[] {
            3000,
            0,
            0,
            0});
            this.numTimeout.Name = "numTimeout";
            this.numTimeout.Size = new System.Drawing.Size(57, 20);
            this.numTimeout.TabIndex = 9;
            // 
            // chkTimeout
            // 
            this.chkTimeout.AutoSize = true;
            this.chkTimeout.Location = new System.Drawing.Point(13, 17);
            this.chkTimeout.Name = "chkTimeout";
            this.chkTimeout.Size = new System.Drawing.Size(64, 17);
            this.chkTimeout.TabIndex = 8;
            this.chkTimeout.Text = "Timeout";
            this.chkTimeout.UseVisualStyleBackColor = true;
            // 
            // rdLineMode
            // 
            this.rdLineMode.AutoSize = true;
            this.rdLineMode.Location = new System.Drawing.Point(22, 22);
            this.rdLineMode.Name = "rdLineMode";
            this.rdLineMode.Size = new System.Drawing.Size(75, 17);
            this.rdLineMode.TabIndex = 7;
            this.rdLineMode.Text = "Line Mode";
            this.rdLineMode.UseVisualStyleBackColor = true;
            this.rdLineMode.CheckedChanged += new System.EventHandler(this.rdLineMode_CheckedChanged);
            // 
            // rdRawMode
            // 
            this.rdRawMode.AutoSize = true;
            this.rdRawMode.Checked = true;
            this.rdRawMode.Location = new System.Drawing.Point(158, 22);
            this.rdRawMode.Name = "rdRawMode";
            this.rdRawMode.Size = new System.Drawing.Size(77, 17);
            this.rdRawMode.TabIndex = 6;
            this.rdRawMode.TabStop = true;
            this.rdRawMode.Text = "Raw Mode";
            this.rdRawMode.UseVisualStyleBackColor = true;
            // 
            // pageReturn
            // 
            this.pageReturn.Controls.Add(this.label17);
            this.pageReturn.Controls.Add(this.textBoxCusHex);
            this.pageReturn.Controls.Add(this.label1);
            this.pageReturn.Controls.Add(this.radioBtnCustomize);
            this.pageReturn.Controls.Add(this.radioBtn0D);
            this.pageReturn.Controls.Add(this.radioBtn0A0D);
            this.pageReturn.Controls.Add(this.radioBtn0A);
            this.pageReturn.Location = new System.Drawing.Point(4, 22);
            this.pageReturn.Name = "pageReturn";
            this.pageReturn.Padding = new System.Windows.Forms.Padding(3);
            this.pageReturn.Size = new System.Drawing.Size(528, 347);
            this.pageReturn.TabIndex = 0;
            this.pageReturn.Text = "Carriage Return";
            this.pageReturn.UseVisualStyleBackColor = true;
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(98, 135);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(167, 55);
            this.label17.TabIndex = 3;
            this.label17.Text = "Input customized Carriage Return here. The data should be in Hex format. For example, 0D 0E.";
            // 
            // textBoxCusHex
            // 
            this.textBoxCusHex.Location = new System.Drawing.Point(101, 112);
            this.textBoxCusHex.Name = "textBoxCusHex";
            this.textBoxCusHex.Size = new System.Drawing.Size(154, 20);
            this.textBoxCusHex.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(22, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(219, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Please select HEX value for Carriage Return.";
            // 
            // radioBtnCustomize
            // 
            this.radioBtnCustomize.AutoSize = true;
            this.radioBtnCustomize.Checked = true;
            this.radioBtnCustomize.Location = new System.Drawing.Point(27, 114);
            this.radioBtnCustomize.Name = "radioBtnCustomize";
            this.radioBtnCustomize.Size = new System.Drawing.Size(73, 17);
            this.radioBtnCustomize.TabIndex = 0;
            this.radioBtnCustomize.TabStop = true;
            this.radioBtnCustomize.Text = "Customize";
            this.radioBtnCustomize.UseVisualStyleBackColor = true;
            // 
            // radioBtn0D
            // 
            this.radioBtn0D.AutoSize = true;
            this.radioBtn0D.Location = new System.Drawing.Point(27, 45);
            this.radioBtn0D.Name = "radioBtn0D";
            this.radioBtn0D.Size = new System.Drawing.Size(39, 17);
            this.radioBtn0D.TabIndex = 0;
            this.radioBtn0D.Text = "0D";
            this.radioBtn0D.UseVisualStyleBackColor = true;
            // 
            // radioBtn0A0D
            // 
            this.radioBtn0A0D.AutoSize = true;
            this.radioBtn0A0D.Location = new System.Drawing.Point(27, 91);
            this.radioBtn0A0D.Name = "radioBtn0A0D";
            this.radioBtn0A0D.Size = new System.Drawing.Size(55, 17);
            this.radioBtn0A0D.TabIndex = 0;
            this.radioBtn0A0D.Text = "0D 0A";
            this.radioBtn0A0D.UseVisualStyleBackColor = true;
            // 
            // radioBtn0A
            // 
            this.radioBtn0A.AutoSize = true;
            this.radioBtn0A.Location = new System.Drawing.Point(27, 68);
            this.radioBtn0A.Name = "radioBtn0A";
            this.radioBtn0A.Size = new System.Drawing.Size(38, 17);
            this.radioBtn0A.TabIndex = 0;
            this.radioBtn0A.Text = "0A";
            this.radioBtn0A.UseVisualStyleBackColor = true;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.pageTimeFormat);
            this.tabControl1.Controls.Add(this.pageReturn);
            this.tabControl1.Controls.Add(this.pageCheckSum);
            this.tabControl1.Controls.Add(this.pageFilePath);
            this.tabControl1.Controls.Add(this.pageDataTransfer);
            this.tabControl1.Controls.Add(this.pageAutoSend);
            this.tabControl1.Controls.Add(this.pageWebInterface);
            this.tabControl1.Controls.Add(this.tabMisc);
            this.tabControl1.Location = new System.Drawing.Point(9, 13);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(536, 373);
            this.tabControl1.TabIndex = 0;
            // 
            // pageCheckSum
            // 
            this.pageCheckSum.Controls.Add(this.cmbCheckSum);
            this.pageCheckSum.Controls.Add(this.label7);
            this.pageCheckSum.Location = new System.Drawing.Point(4, 22);
            this.pageCheckSum.Name = "pageCheckSum";
            this.pageCheckSum.Padding = new System.Windows.Forms.Padding(3);
            this.pageCheckSum.Size = new System.Drawing.Size(528, 347);
            this.pageCheckSum.TabIndex = 2;
            this.pageCheckSum.Text = "Checksum";
            this.pageCheckSum.UseVisualStyleBackColor = true;
            // 
            // cmbCheckSum
            // 
            this.cmbCheckSum.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCheckSum.FormattingEnabled = true;
            this.cmbCheckSum.Items.AddRange(new object[] {
            "Z1 + Z2 + Z3 + ... + Zn",
            "0xFF - (Z1 + Z2 + Z3 + ... + Zn)",
            "0x100 - (Z1 + Z2 + Z3 + ... + Zn)",
            "Fletcher's Checksum",
            "Z1 xor Z2 xor Z3 ... xor Zn",
            "CRC16(Standard)",
            "CRC16(CCITT)",
            "0xFF OR Z1 OR Z2 OR ... OR Zn"});
            this.cmbCheckSum.Location = new System.Drawing.Point(25, 41);
            this.cmbCheckSum.Name = "cmbCheckSum";
            this.cmbCheckSum.Size = new System.Drawing.Size(269, 21);
            this.cmbCheckSum.TabIndex = 1;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(22, 22);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(164, 13);
            this.label7.TabIndex = 0;
            this.label7.Text = "Please select Checksum method.";
            // 
            // pageFilePath
            // 
            this.pageFilePath.Controls.Add(this.groupBox4);
            this.pageFilePath.Controls.Add(this.groupBox3);
            this.pageFilePath.Controls.Add(this.groupBox1);
            this.pageFilePath.Location = new System.Drawing.Point(4, 22);
            this.pageFilePath.Name = "pageFilePath";
            this.pageFilePath.Size = new System.Drawing.Size(528, 347);
            this.pageFilePath.TabIndex = 3;
            this.pageFilePath.Text = "File Path";
            this.pageFilePath.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label24);
            this.groupBox4.Controls.Add(this.btnBrowseCopDefaultFolder);
            this.groupBox4.Controls.Add(this.label25);
            this.groupBox4.Controls.Add(this.txtCopFileFolder);
            this.groupBox4.Location = new System.Drawing.Point(14, 228);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(497, 86);
            this.groupBox4.TabIndex = 16;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "COP File";
            this.groupBox4.Enter += new System.EventHandler(this.groupBox4_Enter);
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(84, 56);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(200, 13);
            this.label24.TabIndex = 13;
            this.label24.Text = "Set default folder to save COP file (*.cop)";
            // 
            // btnBrowseCopDefaultFolder
            // 
            this.btnBrowseCopDefaultFolder.Location = new System.Drawing.Point(456, 25);
            this.btnBrowseCopDefaultFolder.Name = "btnBrowseCopDefaultFolder";
            this.btnBrowseCopDefaultFolder.Size = new System.Drawing.Size(25, 23);
            this.btnBrowseCopDefaultFolder.TabIndex = 12;
            this.btnBrowseCopDefaultFolder.Text = "...";
            this.btnBrowseCopDefaultFolder.UseVisualStyleBackColor = true;
            this.btnBrowseCopDefaultFolder.Click += new System.EventHandler(this.btnBrowseCopDefaultFolder_Click);
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(6, 31);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(73, 13);
            this.label25.TabIndex = 11;
            this.label25.Text = "Default Folder";
            // 
            // txtCopFileFolder
            // 
            this.txtCopFileFolder.Location = new System.Drawing.Point(85, 28);
            this.txtCopFileFolder.Name = "txtCopFileFolder";
            this.txtCopFileFolder.Size = new System.Drawing.Size(355, 20);
            this.txtCopFileFolder.TabIndex = 10;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label20);
            this.groupBox3.Controls.Add(this.chkLogToNewFile);
            this.groupBox3.Controls.Add(this.txtLogFolder);
            this.groupBox3.Controls.Add(this.label10);
            this.groupBox3.Controls.Add(this.chkLogAutomatically);
            this.groupBox3.Controls.Add(this.label11);
            this.groupBox3.Controls.Add(this.txtLogFilename);
            this.groupBox3.Controls.Add(this.btnSelectFolder);
            this.groupBox3.Location = new System.Drawing.Point(16, 17);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(495, 111);
            this.groupBox3.TabIndex = 15;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Log File";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(82, 85);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(196, 13);
            this.label20.TabIndex = 14;
            this.label20.Text = "Set default folder to save Log file (*.Log)";
            // 
            // chkLogToNewFile
            // 
            this.chkLogToNewFile.AutoSize = true;
            this.chkLogToNewFile.Location = new System.Drawing.Point(340, 26);
            this.chkLogToNewFile.Name = "chkLogToNewFile";
            this.chkLogToNewFile.Size = new System.Drawing.Size(100, 17);
            this.chkLogToNewFile.TabIndex = 4;
            this.chkLogToNewFile.Text = "Log to New File";
            this.chkLogToNewFile.UseVisualStyleBackColor = true;
            // 
            // txtLogFolder
            // 
            this.txtLogFolder.Location = new System.Drawing.Point(85, 57);
            this.txtLogFolder.Name = "txtLogFolder";
            this.txtLogFolder.Size = new System.Drawing.Size(355, 20);
            this.txtLogFolder.TabIndex = 0;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(6, 59);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(73, 13);
            this.label10.TabIndex = 1;
            this.label10.Text = "Default Folder";
            // 
            // chkLogAutomatically
            // 
            this.chkLogAutomatically.AutoSize = true;
            this.chkLogAutomatically.Location = new System.Drawing.Point(340, 0);
            this.chkLogAutomatically.Name = "chkLogAutomatically";
            this.chkLogAutomatically.Size = new System.Drawing.Size(109, 17);
            this.chkLogAutomatically.TabIndex = 4;
            this.chkLogAutomatically.Text = "Log Automatically";
            this.chkLogAutomatically.UseVisualStyleBackColor = true;
            this.chkLogAutomatically.Visible = false;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(44, 28);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(35, 13);
            this.label11.TabIndex = 1;
            this.label11.Text = "Name";
            // 
            // txtLogFilename
            // 
            this.txtLogFilename.Location = new System.Drawing.Point(85, 24);
            this.txtLogFilename.Name = "txtLogFilename";
            this.txtLogFilename.Size = new System.Drawing.Size(227, 20);
            this.txtLogFilename.TabIndex = 3;
            // 
            // btnSelectFolder
            // 
            this.btnSelectFolder.Location = new System.Drawing.Point(456, 56);
            this.btnSelectFolder.Name = "btnSelectFolder";
            this.btnSelectFolder.Size = new System.Drawing.Size(25, 23);
            this.btnSelectFolder.TabIndex = 2;
            this.btnSelectFolder.Text = "...";
            this.btnSelectFolder.UseVisualStyleBackColor = true;
            this.btnSelectFolder.Click += new System.EventHandler(this.btnSelectFolder_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnBrowseSendDataList);
            this.groupBox1.Controls.Add(this.txtSendDataListFolder);
            this.groupBox1.Controls.Add(this.label22);
            this.groupBox1.Controls.Add(this.label23);
            this.groupBox1.Location = new System.Drawing.Point(14, 134);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(497, 86);
            this.groupBox1.TabIndex = 14;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Send Data List";
            // 
            // btnBrowseSendDataList
            // 
            this.btnBrowseSendDataList.Location = new System.Drawing.Point(456, 29);
            this.btnBrowseSendDataList.Name = "btnBrowseSendDataList";
            this.btnBrowseSendDataList.Size = new System.Drawing.Size(25, 23);
            this.btnBrowseSendDataList.TabIndex = 15;
            this.btnBrowseSendDataList.Text = "...";
            this.btnBrowseSendDataList.UseVisualStyleBackColor = true;
            this.btnBrowseSendDataList.Click += new System.EventHandler(this.btnBrowseSendDataList_Click);
            // 
            // txtSendDataListFolder
            // 
            this.txtSendDataListFolder.Location = new System.Drawing.Point(85, 30);
            this.txtSendDataListFolder.Name = "txtSendDataListFolder";
            this.txtSendDataListFolder.Size = new System.Drawing.Size(355, 20);
            this.txtSendDataListFolder.TabIndex = 14;
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(84, 59);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(246, 13);
            this.label22.TabIndex = 13;
            this.label22.Text = "Set default folder to save Send Data List file (*.sds)";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(6, 33);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(73, 13);
            this.label23.TabIndex = 11;
            this.label23.Text = "Default Folder";
            // 
            // pageDataTransfer
            // 
            this.pageDataTransfer.Controls.Add(this.label14);
            this.pageDataTransfer.Controls.Add(this.numPacingBetweenBytes);
            this.pageDataTransfer.Controls.Add(this.chkPacingBetweenBytes);
            this.pageDataTransfer.Location = new System.Drawing.Point(4, 22);
            this.pageDataTransfer.Name = "pageDataTransfer";
            this.pageDataTransfer.Size = new System.Drawing.Size(528, 347);
            this.pageDataTransfer.TabIndex = 4;
            this.pageDataTransfer.Text = "Data Transfer";
            this.pageDataTransfer.UseVisualStyleBackColor = true;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(146, 57);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(58, 13);
            this.label14.TabIndex = 2;
            this.label14.Text = "millisecond";
            // 
            // numPacingBetweenBytes
            // 
            this.numPacingBetweenBytes.Location = new System.Drawing.Point(22, 54);
            this.numPacingBetweenBytes.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.numPacingBetweenBytes.Name = "numPacingBetweenBytes";
            this.numPacingBetweenBytes.Size = new System.Drawing.Size(120, 20);
            this.numPacingBetweenBytes.TabIndex = 1;
            this.numPacingBetweenBytes.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // chkPacingBetweenBytes
            // 
            this.chkPacingBetweenBytes.AutoSize = true;
            this.chkPacingBetweenBytes.Location = new System.Drawing.Point(22, 22);
            this.chkPacingBetweenBytes.Name = "chkPacingBetweenBytes";
            this.chkPacingBetweenBytes.Size = new System.Drawing.Size(132, 17);
            this.chkPacingBetweenBytes.TabIndex = 0;
            this.chkPacingBetweenBytes.Text = "Pacing between Bytes";
            this.chkPacingBetweenBytes.UseVisualStyleBackColor = true;
            // 
            // pageAutoSend
            // 
            this.pageAutoSend.Controls.Add(this.label16);
            this.pageAutoSend.Controls.Add(this.label15);
            this.pageAutoSend.Controls.Add(this.numAutoSendInterval);
            this.pageAutoSend.Controls.Add(this.btnRubyPath);
            this.pageAutoSend.Controls.Add(this.txtRubyPath);
            this.pageAutoSend.Controls.Add(this.label13);
            this.pageAutoSend.Controls.Add(this.btnPythonPath);
            this.pageAutoSend.Controls.Add(this.txtPythonPath);
            this.pageAutoSend.Controls.Add(this.label9);
            this.pageAutoSend.Controls.Add(this.btnPerlPath);
            this.pageAutoSend.Controls.Add(this.txtPerlPath);
            this.pageAutoSend.Controls.Add(this.label8);
            this.pageAutoSend.Location = new System.Drawing.Point(4, 22);
            this.pageAutoSend.Name = "pageAutoSend";
            this.pageAutoSend.Padding = new System.Windows.Forms.Padding(3);
            this.pageAutoSend.Size = new System.Drawing.Size(528, 347);
            this.pageAutoSend.TabIndex = 5;
            this.pageAutoSend.Text = "Auto Send";
            this.pageAutoSend.UseVisualStyleBackColor = true;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(174, 191);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(20, 13);
            this.label16.TabIndex = 10;
            this.label16.Text = "ms";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(25, 191);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(69, 13);
            this.label15.TabIndex = 10;
            this.label15.Text = "Loop Interval";
            // 
            // numAutoSendInterval
            // 
            this.numAutoSendInterval.Location = new System.Drawing.Point(100, 189);
            this.numAutoSendInterval.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numAutoSendInterval.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numAutoSendInterval.Name = "numAutoSendInterval";
            this.numAutoSendInterval.Size = new System.Drawing.Size(68, 20);
            this.numAutoSendInterval.TabIndex = 9;
            this.numAutoSendInterval.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // btnRubyPath
            // 
            this.btnRubyPath.Location = new System.Drawing.Point(359, 141);
            this.btnRubyPath.Name = "btnRubyPath";
            this.btnRubyPath.Size = new System.Drawing.Size(37, 23);
            this.btnRubyPath.TabIndex = 8;
            this.btnRubyPath.Text = "...";
            this.btnRubyPath.UseVisualStyleBackColor = true;
            this.btnRubyPath.Click += new System.EventHandler(this.btnRubyPath_Click);
            // 
            // txtRubyPath
            // 
            this.txtRubyPath.Location = new System.Drawing.Point(25, 144);
            this.txtRubyPath.Name = "txtRubyPath";
            this.txtRubyPath.Size = new System.Drawing.Size(317, 20);
            this.txtRubyPath.TabIndex = 7;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(22, 128);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(108, 13);
            this.label13.TabIndex = 6;
            this.label13.Text = "Ruby Interpreter Path";
            // 
            // btnPythonPath
            // 
            this.btnPythonPath.Location = new System.Drawing.Point(359, 86);
            this.btnPythonPath.Name = "btnPythonPath";
            this.btnPythonPath.Size = new System.Drawing.Size(37, 23);
            this.btnPythonPath.TabIndex = 5;
            this.btnPythonPath.Text = "...";
            this.btnPythonPath.UseVisualStyleBackColor = true;
            this.btnPythonPath.Click += new System.EventHandler(this.btnPythonPath_Click);
            // 
            // txtPythonPath
            // 
            this.txtPythonPath.Location = new System.Drawing.Point(25, 89);
            this.txtPythonPath.Name = "txtPythonPath";
            this.txtPythonPath.Size = new System.Drawing.Size(317, 20);
            this.txtPythonPath.TabIndex = 4;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(22, 74);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(116, 13);
            this.label9.TabIndex = 3;
            this.label9.Text = "Python Interpreter Path";
            // 
            // btnPerlPath
            // 
            this.btnPerlPath.Location = new System.Drawing.Point(359, 35);
            this.btnPerlPath.Name = "btnPerlPath";
            this.btnPerlPath.Size = new System.Drawing.Size(37, 23);
            this.btnPerlPath.TabIndex = 2;
            this.btnPerlPath.Text = "...";
            this.btnPerlPath.UseVisualStyleBackColor = true;
            this.btnPerlPath.Click += new System.EventHandler(this.btnPerlPath_Click);
            // 
            // txtPerlPath
            // 
            this.txtPerlPath.Location = new System.Drawing.Point(25, 37);
            this.txtPerlPath.Name = "txtPerlPath";
            this.txtPerlPath.Size = new System.Drawing.Size(317, 20);
            this.txtPerlPath.TabIndex = 1;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(22, 22);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(101, 13);
            this.label8.TabIndex = 0;
            this.label8.Text = "Perl Interpreter Path";
            // 
            // pageWebInterface
            // 
            this.pageWebInterface.Controls.Add(this.label19);
            this.pageWebInterface.Controls.Add(this.label18);
            this.pageWebInterface.Controls.Add(this.txtWebPort);
            this.pageWebInterface.Location = new System.Drawing.Point(4, 22);
            this.pageWebInterface.Name = "pageWebInterface";
            this.pageWebInterface.Size = new System.Drawing.Size(528, 347);
            this.pageWebInterface.TabIndex = 6;
            this.pageWebInterface.Text = "Web Interface";
            this.pageWebInterface.UseVisualStyleBackColor = true;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(22, 59);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(337, 13);
            this.label19.TabIndex = 6;
            this.label19.Text = "Content of Log Data can be viewed remotely with any HTML Browser.";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(22, 22);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(66, 13);
            this.label18.TabIndex = 4;
            this.label18.Text = "Port Number";
            // 
            // txtWebPort
            // 
            this.txtWebPort.Location = new System.Drawing.Point(99, 18);
            this.txtWebPort.Name = "txtWebPort";
            this.txtWebPort.Size = new System.Drawing.Size(89, 20);
            this.txtWebPort.TabIndex = 3;
            this.txtWebPort.Text = "8080";
            // 
            // folderBrowserDialog1
            // 
            this.folderBrowserDialog1.Description = "Select folder for Log files.";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.DefaultExt = "exe";
            this.openFileDialog1.FileName = "openFileDialog1";
            this.openFileDialog1.Filter = "Exe Files|*.exe";
            // 
            // folderBrowserDlgSendDataList
            // 
            this.folderBrowserDlgSendDataList.Description = "Select default location of send data list files.";
            // 
            // tabMisc
            // 
            this.tabMisc.Controls.Add(this.chkUseTimeStamp);
            this.tabMisc.Location = new System.Drawing.Point(4, 22);
            this.tabMisc.Name = "tabMisc";
            this.tabMisc.Padding = new System.Windows.Forms.Padding(3);
            this.tabMisc.Size = new System.Drawing.Size(528, 347);
            this.tabMisc.TabIndex = 7;
            this.tabMisc.Text = "Misc";
            this.tabMisc.UseVisualStyleBackColor = true;
            // 
            // chkUseTimeStamp
            // 
            this.chkUseTimeStamp.AutoSize = true;
            this.chkUseTimeStamp.Location = new System.Drawing.Point(30, 19);
            this.chkUseTimeStamp.Name = "chkUseTimeStamp";
            this.chkUseTimeStamp.Size = new System.Drawing.Size(345, 17);
            this.chkUseTimeStamp.TabIndex = 0;
            this.chkUseTimeStamp.Text = "Use Time Stamp as  Default Comments when add to Send Data List";
            this.chkUseTimeStamp.UseVisualStyleBackColor = true;
            // 
            // frmOption
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(552, 428);
            this.Controls.Add(this.btnDefault);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.helpProvider.SetHelpKeyword(this, "Reference\\Options.htm");
            this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmOption";
            this.helpProvider.SetShowHelp(this, true);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            this.Load += new System.EventHandler(this.frmOption_Load);
            this.pageTimeFormat.ResumeLayout(false);
            this.pageTimeFormat.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupLine.ResumeLayout(false);
            this.groupLine.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picReceive)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSend)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTimeout)).EndInit();
            this.pageReturn.ResumeLayout(false);
            this.pageReturn.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.pageCheckSum.ResumeLayout(false);
            this.pageCheckSum.PerformLayout();
            this.pageFilePath.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.pageDataTransfer.ResumeLayout(false);
            this.pageDataTransfer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPacingBetweenBytes)).EndInit();
            this.pageAutoSend.ResumeLayout(false);
            this.pageAutoSend.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numAutoSendInterval)).EndInit();
            this.pageWebInterface.ResumeLayout(false);
            this.pageWebInterface.PerformLayout();
            this.tabMisc.ResumeLayout(false);
            this.tabMisc.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
