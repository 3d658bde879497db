/*
 * Panel where the user builds a list of typed fields and sends them as one block of bytes. Add
 * runs Pack on the entered value and adds the row only if packing succeeds. Send packs every row
 * in list order and joins the results into one hex-format CommonData. ControlData saves the rows
 * as parallel type and value arrays in a CustomizedData and rebuilds the list from them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using CommOp.Data;

namespace CommOp.Controls
{
    /// <summary>
    /// A structure of typed fields whose values are packed in order into the bytes sent. Numbers
    /// are little-endian; Text is sent as its characters, with no terminator.
    /// </summary>
    public class ctlStructureDataQuickSend : ctlQuickSend
    {
        /// <summary>
        /// Pack compares against these exact strings. They also fill the type box, so the two have
        /// to stay in step.
        /// </summary>
        private static readonly string[] FieldTypes = { "Byte", "Int16", "Int32", "Float", "Text" };

        private GroupBox groupBox1;
        private ListView lvFields;
        private Panel panel2;
        private ComboBox cmbType;
        private TextBox txtValue;
        private Button btnAdd;
        private Button btnRemove;
        private Panel panel1;
        private Button btnSend;
        private CheckBox chkAddToList;
        private static int SendDataCount = 0;

        public ctlStructureDataQuickSend()
        {
            InitializeComponent();
        }

        public override BaseData ControlData
        {
            get
            {
                CustomizedData data = new CustomizedData();
                data.AddToList = chkAddToList.Checked;
                data.FieldTypes = new string[lvFields.Items.Count];
                data.FieldValues = new string[lvFields.Items.Count];
                for (int i = 0; i < lvFields.Items.Count; i++)
                {
                    // SubItems[0] is the item's own text, the Type column; SubItems[1] is the
                    // Value column.
                    data.FieldTypes[i] = lvFields.Items[i].SubItems[0].Text;
                    data.FieldValues[i] = lvFields.Items[i].SubItems[1].Text;
                }
                return data;
            }
            set
            {
                CustomizedData data = value as CustomizedData;
                if (data != null)
                {
                    chkAddToList.Checked = data.AddToList;
                    lvFields.Items.Clear();
                    // FieldValues is read at every index of FieldTypes, so the two arrays must be
                    // the same length.
                    for (int i = 0; i < data.FieldTypes.Length; i++)
                        lvFields.Items.Add(new ListViewItem(new string[] { data.FieldTypes[i], data.FieldValues[i] }));
                }
            }
        }

        public override bool IsSendEnable
        {
            get { return btnSend.Enabled; }
            set { btnSend.Enabled = value; }
        }

        public override bool AddToSendDataList
        {
            get { return chkAddToList.Checked; }
            set { chkAddToList.Checked = value; }
        }

        public override void Init(BaseData data)
        {
            ControlData = data;
        }

        /// <summary>
        /// Throws a FormatException or OverflowException when the value does not fit the type.
        /// Integers may be given signed or unsigned.
        /// </summary>
        private static byte[] Pack(string type, string value)
        {
            if (type == "Text")
                return CommonData.GetBytesFromTextString(value, "\r");
            long number;
            int size;
            if (type == "Float")
            {
                // A float is sent as its 32-bit pattern. For example, 1.5 is 0x3FC00000 and goes
                // out as the bytes 00 00 C0 3F.
                number = BitConverter.ToInt32(BitConverter.GetBytes(float.Parse(value, CultureInfo.InvariantCulture)), 0);
                size = 4;
            }
            else
            {
                number = long.Parse(value, CultureInfo.InvariantCulture);
                // Any type other than Byte and Int16, including an unknown name, packs as 4 bytes.
                size = type == "Byte" ? 1 : type == "Int16" ? 2 : 4;
                // The accepted range runs from the signed minimum to the unsigned maximum. For
                // Byte that is -128..255, so 200 and -56 both pack to 0xC8.
                if (number < -(1L << (size * 8 - 1)) || number >= (1L << (size * 8)))
                    throw new OverflowException();
            }
            byte[] bytes = new byte[size];
            // The low byte goes first. For example, the Int16 value 0x1234 (4660) gives the bytes
            // 34 12.
            for (int i = 0; i < size; i++)
                bytes[i] = (byte)(number >> (8 * i));
            return bytes;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // Packing here only tests the value. The result is discarded, the row keeps the
                // typed string, and Pack runs again on that string at send time.
                Pack(cmbType.Text, txtValue.Text);
            }
            catch (Exception)
            {
                MessageBox.Show("The value does not fit the type " + cmbType.Text + ".");
                return;
            }
            lvFields.Items.Add(new ListViewItem(new string[] { cmbType.Text, txtValue.Text }));
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // An index of -1 leaves the list unchanged.
            int index = HelpFunction.GetSingleSelectId(lvFields);
            if (index != -1)
                lvFields.Items.RemoveAt(index);
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            List<byte> bytes = new List<byte>();
            foreach (ListViewItem item in lvFields.Items)
                bytes.AddRange(Pack(item.SubItems[0].Text, item.SubItems[1].Text));
            CommonData data = new CommonData();
            data.Format = emViewFormat.Hex;
            data.Content = bytes.ToArray();
            if (Config.Options.UseTimeStamp)
                data.Comments = DateTime.Now.ToLongTimeString();
            data.Name = string.Format("Send{0:D5}", SendDataCount++);
            Send(this, new SendDataEventArgs(data));
        }

        private void chkAddToList_CheckedChanged(object sender, EventArgs e)
        {
            mConfig.Options.IsAddToList = chkAddToList.Checked;
        }

        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox();
            this.lvFields = new ListView();
            this.panel2 = new Panel();
            this.cmbType = new ComboBox();
            this.txtValue = new TextBox();
            this.btnAdd = new Button();
            this.btnRemove = new Button();
            this.panel1 = new Panel();
            this.btnSend = new Button();
            this.chkAddToList = new CheckBox();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            this.lvFields.Dock = DockStyle.Fill;
            this.lvFields.View = View.Details;
            this.lvFields.FullRowSelect = true;
            this.lvFields.HideSelection = false;
            this.lvFields.Columns.Add("Type", 80);
            this.lvFields.Columns.Add("Value", 200);
            this.cmbType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbType.Items.AddRange(FieldTypes);
            this.cmbType.SelectedIndex = 0;
            this.cmbType.Location = new System.Drawing.Point(4, 2);
            this.cmbType.Size = new System.Drawing.Size(70, 21);
            this.txtValue.Location = new System.Drawing.Point(78, 2);
            this.txtValue.Size = new System.Drawing.Size(150, 20);
            this.btnAdd.Location = new System.Drawing.Point(232, 1);
            this.btnAdd.Size = new System.Drawing.Size(60, 23);
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.btnRemove.Location = new System.Drawing.Point(296, 1);
            this.btnRemove.Size = new System.Drawing.Size(60, 23);
            this.btnRemove.Text = "Remove";
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            this.panel2.Controls.AddRange(new Control[] { this.cmbType, this.txtValue, this.btnAdd, this.btnRemove });
            this.panel2.Dock = DockStyle.Bottom;
            this.panel2.Size = new System.Drawing.Size(500, 26);
            this.btnSend.Location = new System.Drawing.Point(11, 0);
            this.btnSend.Size = new System.Drawing.Size(105, 23);
            this.btnSend.Text = "&Send";
            this.btnSend.Click += new EventHandler(this.btnSend_Click);
            this.chkAddToList.Location = new System.Drawing.Point(11, 28);
            this.chkAddToList.Size = new System.Drawing.Size(105, 17);
            this.chkAddToList.Text = "Add to List";
            this.chkAddToList.CheckedChanged += new EventHandler(this.chkAddToList_CheckedChanged);
            this.panel1.Controls.Add(this.btnSend);
            this.panel1.Controls.Add(this.chkAddToList);
            this.panel1.Dock = DockStyle.Right;
            this.panel1.Size = new System.Drawing.Size(125, 78);
            this.groupBox1.Controls.Add(this.lvFields);
            this.groupBox1.Controls.Add(this.panel2);
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Dock = DockStyle.Fill;
            this.groupBox1.Text = "Quick Send - Structure Data";
            this.Controls.Add(this.groupBox1);
            this.MinimumSize = new System.Drawing.Size(640, 140);
            this.Name = "ctlStructureDataQuickSend";
            this.Size = new System.Drawing.Size(648, 140);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
