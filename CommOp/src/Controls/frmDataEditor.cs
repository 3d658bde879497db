/*
 * The constructor loads every field of the CommonData into the controls, whatever its format.
 * Switching format therefore keeps each field's value, and OK writes all of them back. Only the
 * content box depends on the shown format: it is parsed in that format, and a switch between two
 * byte formats reparses the text and redisplays it. ShowFormatControls then makes visible only the
 * controls for the current format.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CommOp.Data;

namespace CommOp.Controls
{
    /// <summary>
    /// Edits a CommonData: name, comments, format and what that format holds (bytes as text, hex
    /// or decimal; a file; the RTS/DTR/Break lines; a wait period or a time of day). The given
    /// object is changed only on OK, and Data returns that same object.
    /// </summary>
    public class frmDataEditor : Form
    {
        private CommonData mData;
        private CommOp.Data.Configuration mConfig;
        /// <summary>
        /// The format the content box text is written in. Parsing and the switch check use this
        /// value, not the combo's index, and it changes only after a switch succeeds.
        /// </summary>
        private emViewFormat mShownFormat;

        private Label lblName;
        private TextBox txtName;
        private Label lblComments;
        private TextBox txtComments;
        private Label lblFormat;
        private ComboBox cmbFormat;
        private TextBox txtContent;
        private Panel pnlFile;
        private TextBox txtFilename;
        private Button btnBrowse;
        private Panel pnlComStatus;
        private CheckBox chkRts;
        private CheckBox chkDtr;
        private CheckBox chkBreak;
        private Panel pnlWaitPeriod;
        private NumericUpDown numWaitPeriod;
        private Panel pnlWaitTime;
        private DateTimePicker dtpWaitTime;
        private Button btnOK;
        private Button btnCancel;

        public frmDataEditor(CommonData data, CommOp.Data.Configuration config)
        {
            InitializeComponent();
            mData = data;
            // With no configuration a fresh one is used, so the CR string can still be read when
            // parsing.
            mConfig = config ?? new CommOp.Data.Configuration();
            txtName.Text = data.Name;
            txtComments.Text = data.Comments;
            mShownFormat = data.Format;
            txtContent.Text = GetContentText(data.Content, data.Format);
            txtFilename.Text = data.Filename;
            chkRts.CheckState = data.RTSEnable;
            chkDtr.CheckState = data.DTREnable;
            chkBreak.CheckState = data.BreakStatus;
            // Clamped to the control's range because assigning a NumericUpDown Value outside
            // Minimum..Maximum throws.
            numWaitPeriod.Value = Math.Max(numWaitPeriod.Minimum, Math.Min(numWaitPeriod.Maximum, data.WaitInfo.WaitPeriodInMilliSeconds));
            // Only the time of day is kept, placed on today's date.
            dtpWaitTime.Value = DateTime.Today.Add(data.WaitInfo.WaitToTime.TimeOfDay);
            // Index and format are cast to each other, so the combo items must follow the
            // emViewFormat order. This raises SelectedIndexChanged, but mShownFormat already
            // matches, so the handler returns early.
            cmbFormat.SelectedIndex = (int)data.Format;
            // Needed here because the handler returned before showing the controls.
            ShowFormatControls();
        }

        public CommonData Data
        {
            get { return mData; }
        }

        private static bool IsBytesFormat(emViewFormat format)
        {
            return format == emViewFormat.Text || format == emViewFormat.Hex || format == emViewFormat.Dec;
        }

        private string GetContentText(byte[] content, emViewFormat format)
        {
            // For non-byte formats the box starts empty; their content is not displayed.
            return IsBytesFormat(format) ? CommonData.GetViewString(content, format) : "";
        }

        /// <summary>
        /// Parses the content box in the format it is shown in; marks the first bad token and
        /// gives null when it does not parse.
        /// </summary>
        private byte[] GetContentBytes()
        {
            HelpFunction.ValidateResult result = HelpFunction.CheckInput(txtContent.Text, mShownFormat);
            if (!result.IsValid)
            {
                txtContent.Select(result.StartPosition, result.Length);
                txtContent.Focus();
                return null;
            }
            return CommonData.GetBytes(txtContent.Text, mShownFormat, mConfig.Options.GetCRString());
        }

        private void cmbFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            emViewFormat format = (emViewFormat)cmbFormat.SelectedIndex;
            if (format == mShownFormat)
                return;
            // Between Text, Hex and Dec the bytes stay and are shown in the new format.
            if (IsBytesFormat(format) && IsBytesFormat(mShownFormat))
            {
                byte[] bytes = GetContentBytes();
                if (bytes == null)
                {
                    // Puts the combo back on the shown format. The event this re-raises returns at
                    // the equality check, so the bad token stays selected for correction.
                    cmbFormat.SelectedIndex = (int)mShownFormat;
                    return;
                }
                txtContent.Text = GetContentText(bytes, format);
            }
            // Switching to or from a non-byte format leaves the box text untouched (only hidden).
            // Whatever byte format is shown later is used to parse that text.
            mShownFormat = format;
            ShowFormatControls();
        }

        private void ShowFormatControls()
        {
            txtContent.Visible = IsBytesFormat(mShownFormat);
            pnlFile.Visible = mShownFormat == emViewFormat.File;
            pnlComStatus.Visible = mShownFormat == emViewFormat.ComStatus;
            pnlWaitPeriod.Visible = mShownFormat == emViewFormat.WaitPeriod;
            pnlWaitTime.Visible = mShownFormat == emViewFormat.WaitTime;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "All files (*.*)|*.*";
            dialog.FileName = txtFilename.Text;
            if (dialog.ShowDialog() == DialogResult.OK)
                txtFilename.Text = dialog.FileName;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            byte[] content = null;
            // Only byte formats are parsed. For other formats content stays null, and the existing
            // Content is kept.
            if (IsBytesFormat(mShownFormat))
            {
                content = GetContentBytes();
                if (content == null)
                {
                    // btnOK has no DialogResult of its own. None keeps the dialog open, and the
                    // assignment at the end is what closes it with OK.
                    DialogResult = DialogResult.None;
                    return;
                }
            }
            // Every field is written whatever the format, so values edited under other formats are
            // saved too.
            mData.Name = txtName.Text;
            mData.Comments = txtComments.Text;
            mData.Format = mShownFormat;
            if (content != null)
                mData.Content = content;
            mData.Filename = txtFilename.Text;
            mData.RTSEnable = chkRts.CheckState;
            mData.DTREnable = chkDtr.CheckState;
            mData.BreakStatus = chkBreak.CheckState;
            mData.WaitInfo.WaitPeriodInMilliSeconds = (int)numWaitPeriod.Value;
            mData.WaitInfo.WaitToTime = dtpWaitTime.Value;
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Three-state so each line can be checked, unchecked or indeterminate, matching the
        /// CheckState values stored in CommonData.
        /// </summary>
        private static CheckBox CreateLineBox(string text, int x)
        {
            CheckBox box = new CheckBox();
            box.Text = text;
            box.ThreeState = true;
            box.Location = new Point(x, 5);
            box.Size = new Size(70, 20);
            return box;
        }

        /// <summary>
        /// The content box and all four format panels share location (12, 94); ShowFormatControls
        /// decides which one is visible.
        /// </summary>
        private void InitializeComponent()
        {
            lblName = new Label();
            txtName = new TextBox();
            lblComments = new Label();
            txtComments = new TextBox();
            lblFormat = new Label();
            cmbFormat = new ComboBox();
            txtContent = new TextBox();
            pnlFile = new Panel();
            txtFilename = new TextBox();
            btnBrowse = new Button();
            pnlComStatus = new Panel();
            chkRts = CreateLineBox("RTS", 5);
            chkDtr = CreateLineBox("DTR", 80);
            chkBreak = CreateLineBox("Break", 155);
            pnlWaitPeriod = new Panel();
            numWaitPeriod = new NumericUpDown();
            pnlWaitTime = new Panel();
            dtpWaitTime = new DateTimePicker();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();
            lblName.AutoSize = true;
            lblName.Location = new Point(12, 15);
            lblName.Text = "Name:";
            txtName.Location = new Point(90, 12);
            txtName.Size = new Size(290, 20);
            lblComments.AutoSize = true;
            lblComments.Location = new Point(12, 41);
            lblComments.Text = "Comments:";
            txtComments.Location = new Point(90, 38);
            txtComments.Size = new Size(290, 20);
            lblFormat.AutoSize = true;
            lblFormat.Location = new Point(12, 67);
            lblFormat.Text = "Format:";
            cmbFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbFormat.Items.AddRange(new object[] { "TEXT", "HEX", "DEC", "FILE", "COM Status", "Wait Period", "Wait Until" });
            cmbFormat.Location = new Point(90, 64);
            cmbFormat.Size = new Size(120, 21);
            cmbFormat.SelectedIndexChanged += new EventHandler(cmbFormat_SelectedIndexChanged);
            txtContent.Location = new Point(12, 94);
            txtContent.Multiline = true;
            txtContent.ScrollBars = ScrollBars.Vertical;
            txtContent.AcceptsReturn = true;
            txtContent.Size = new Size(368, 110);
            pnlFile.Location = new Point(12, 94);
            pnlFile.Size = new Size(368, 30);
            txtFilename.Location = new Point(0, 5);
            txtFilename.Size = new Size(285, 20);
            btnBrowse.Location = new Point(293, 3);
            btnBrowse.Size = new Size(75, 23);
            btnBrowse.Text = "Browse...";
            btnBrowse.Click += new EventHandler(btnBrowse_Click);
            pnlFile.Controls.AddRange(new Control[] { txtFilename, btnBrowse });
            pnlComStatus.Location = new Point(12, 94);
            pnlComStatus.Size = new Size(368, 30);
            pnlComStatus.Controls.AddRange(new Control[] { chkRts, chkDtr, chkBreak });
            pnlWaitPeriod.Location = new Point(12, 94);
            pnlWaitPeriod.Size = new Size(368, 30);
            numWaitPeriod.Location = new Point(0, 5);
            numWaitPeriod.Size = new Size(100, 20);
            numWaitPeriod.Maximum = 86400000;
            Label lblMs = new Label();
            lblMs.AutoSize = true;
            lblMs.Location = new Point(105, 8);
            lblMs.Text = "ms";
            pnlWaitPeriod.Controls.AddRange(new Control[] { numWaitPeriod, lblMs });
            pnlWaitTime.Location = new Point(12, 94);
            pnlWaitTime.Size = new Size(368, 30);
            dtpWaitTime.Format = DateTimePickerFormat.Time;
            dtpWaitTime.ShowUpDown = true;
            dtpWaitTime.Location = new Point(0, 5);
            dtpWaitTime.Size = new Size(100, 20);
            pnlWaitTime.Controls.Add(dtpWaitTime);
            btnOK.Location = new Point(224, 214);
            btnOK.Size = new Size(75, 23);
            btnOK.Text = "OK";
            btnOK.Click += new EventHandler(btnOK_Click);
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(305, 214);
            btnCancel.Size = new Size(75, 23);
            btnCancel.Text = "Cancel";
            CancelButton = btnCancel;
            ClientSize = new Size(392, 249);
            Controls.AddRange(new Control[] { lblName, txtName, lblComments, txtComments, lblFormat, cmbFormat, txtContent, pnlFile, pnlComStatus, pnlWaitPeriod, pnlWaitTime, btnOK, btnCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Edit Data";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
