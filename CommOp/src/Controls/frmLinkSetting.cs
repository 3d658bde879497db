/*
 * Edits five kinds of link in one dialog, with one panel per kind held in mPanels at the same
 * index as the type combo item. GetTypeIndex and CreateLink map between link classes and that
 * index. Both the type-change handler and OK use them to decide whether to edit the given link or
 * start a new one. Changing the type fills the controls from the given link when its type matches,
 * else from a new link's defaults, and shows only that type's panel. OK copies the controls into
 * the chosen link; Cancel leaves LinkData as given.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;
using CommOp.Data;

namespace CommOp.Controls
{
    /// <summary>
    /// Picks a link type and edits that link's settings. LinkData gives the result: the given
    /// link edited when its type is kept, else a new link of the chosen type.
    /// </summary>
    public class frmLinkSetting : Form
    {
        /// <summary>
        /// Order must match the indices used by GetTypeIndex, CreateLink and mPanels, 0 to 4.
        /// </summary>
        private static readonly string[] TypeNames = { "TCP Client", "TCP Server", "UDP", "Serial (COM)", "I2C" };

        private LinkData mLinkData;
        private ComboBox cmbType;
        private TextBox txtName;
        private TextBox txtComments;
        /// <summary>
        /// Indexed by type combo index; CreatePanel fills each slot.
        /// </summary>
        private Panel[] mPanels = new Panel[5];
        private TextBox txtClientIp;
        private NumericUpDown numClientPort;
        private NumericUpDown numServerPort;
        private TextBox txtUdpIp;
        private NumericUpDown numUdpInPort;
        private NumericUpDown numUdpOutPort;
        private ComboBox cmbComPort;
        private ComboBox cmbBaudRate;
        private ComboBox cmbParity;
        private NumericUpDown numDataBits;
        private ComboBox cmbStopBits;
        private ComboBox cmbHandshake;
        private ComboBox cmbAdapter;
        private NumericUpDown numLocation;
        private TextBox txtI2CComPort;
        private CheckBox chkUsbI2C;
        private Button btnOK;
        private Button btnCancel;

        public frmLinkSetting() : this(null)
        {
        }

        public frmLinkSetting(LinkData data)
        {
            InitializeComponent();
            mLinkData = data;
            // Raises SelectedIndexChanged, which fills the fields and shows the panel. A null link
            // starts as TCP Client.
            cmbType.SelectedIndex = data == null ? 0 : GetTypeIndex(data);
        }

        public LinkData LinkData
        {
            get { return mLinkData; }
        }

        /// <summary>
        /// A link that is none of the four listed classes maps to 0, the TCP Client entry.
        /// </summary>
        private static int GetTypeIndex(LinkData data)
        {
            if (data is TcpServerData) return 1;
            if (data is UdpData) return 2;
            if (data is ComLinkData) return 3;
            if (data is I2CLinkData) return 4;
            return 0;
        }

        /// <summary>
        /// Any index other than 1 to 4 gives a TCP Client link, matching GetTypeIndex's fallback.
        /// </summary>
        private static LinkData CreateLink(int typeIndex)
        {
            switch (typeIndex)
            {
                case 1: return new TcpServerData();
                case 2: return new UdpData();
                case 3: return new ComLinkData();
                case 4: return new I2CLinkData();
                default: return new TcpClientData();
            }
        }

        /// <summary>
        /// Fills the common fields, then only the controls for data's own type; other panels keep
        /// what they showed. NumericUpDown throws on out-of-range values, so ports, data bits and
        /// location must lie within the ranges set in InitializeComponent.
        /// </summary>
        private void ShowLink(LinkData data)
        {
            txtName.Text = data.LinkName;
            txtComments.Text = data.Comments;
            if (data is TcpClientData)
            {
                txtClientIp.Text = ((TcpClientData)data).Ip;
                numClientPort.Value = ((TcpClientData)data).Port;
            }
            else if (data is TcpServerData)
                numServerPort.Value = ((TcpServerData)data).Port;
            else if (data is UdpData)
            {
                UdpData udp = (UdpData)data;
                txtUdpIp.Text = udp.Ip;
                numUdpInPort.Value = udp.InPort;
                numUdpOutPort.Value = udp.OutPort;
            }
            else if (data is ComLinkData)
            {
                ComLinkData com = (ComLinkData)data;
                // Set through Text because this combo is editable, so a port name absent from the
                // list can still be shown.
                cmbComPort.Text = com.PortName;
                cmbBaudRate.Text = com.BaudRate.ToString();
                cmbParity.SelectedItem = com.Parity;
                numDataBits.Value = com.DataBits;
                cmbStopBits.SelectedItem = com.StopBits;
                cmbHandshake.SelectedItem = com.Handshake;
            }
            else if (data is I2CLinkData)
            {
                I2CLinkData i2c = (I2CLinkData)data;
                cmbAdapter.SelectedItem = i2c.AdapterType;
                numLocation.Value = i2c.Location;
                txtI2CComPort.Text = i2c.ComPort;
                chkUsbI2C.Checked = i2c.USB_I2C;
            }
        }

        private void cmbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A type not shown yet starts from that link's defaults.
            if (mLinkData == null || GetTypeIndex(mLinkData) != cmbType.SelectedIndex)
                ShowLink(CreateLink(cmbType.SelectedIndex));
            else
                ShowLink(mLinkData);
            // Only the panel whose index equals the chosen type is visible.
            for (int i = 0; i < mPanels.Length; i++)
                mPanels[i].Visible = i == cmbType.SelectedIndex;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            int baudRate;
            // The baud rate box is editable, so for Serial its text must be a positive integer.
            // "9600" passes; "96k" or "0" keeps the dialog open with focus on the box.
            if (cmbType.SelectedIndex == 3 && (!int.TryParse(cmbBaudRate.Text, out baudRate) || baudRate <= 0))
            {
                cmbBaudRate.Focus();
                DialogResult = DialogResult.None;
                return;
            }
            // When the type still matches, the given link is edited in place, so changes reach the
            // caller's object. Otherwise a new link replaces it, and the given one is not
            // modified.
            LinkData data = mLinkData;
            if (data == null || GetTypeIndex(data) != cmbType.SelectedIndex)
                data = CreateLink(cmbType.SelectedIndex);
            data.LinkName = txtName.Text;
            data.Comments = txtComments.Text;
            if (data is TcpClientData)
            {
                ((TcpClientData)data).Ip = txtClientIp.Text.Trim();
                ((TcpClientData)data).Port = (int)numClientPort.Value;
            }
            else if (data is TcpServerData)
                ((TcpServerData)data).Port = (int)numServerPort.Value;
            else if (data is UdpData)
            {
                UdpData udp = (UdpData)data;
                udp.Ip = txtUdpIp.Text.Trim();
                udp.InPort = (int)numUdpInPort.Value;
                udp.OutPort = (int)numUdpOutPort.Value;
            }
            else if (data is ComLinkData)
            {
                ComLinkData com = (ComLinkData)data;
                com.PortName = cmbComPort.Text.Trim();
                // Cannot fail: a ComLinkData is only used at index 3, where the check above
                // already passed.
                com.BaudRate = int.Parse(cmbBaudRate.Text);
                com.Parity = (Parity)cmbParity.SelectedItem;
                com.DataBits = (int)numDataBits.Value;
                com.StopBits = (StopBits)cmbStopBits.SelectedItem;
                com.Handshake = (Handshake)cmbHandshake.SelectedItem;
            }
            else if (data is I2CLinkData)
            {
                I2CLinkData i2c = (I2CLinkData)data;
                i2c.AdapterType = (I2CLinkData.I2CAdapterType)cmbAdapter.SelectedItem;
                // The control's range is 0 to uint.MaxValue, so the value fits a uint.
                i2c.Location = (uint)numLocation.Value;
                i2c.ComPort = txtI2CComPort.Text.Trim();
                i2c.USB_I2C = chkUsbI2C.Checked;
            }
            // LinkData changes only here, after every control has been copied.
            mLinkData = data;
            DialogResult = DialogResult.OK;
        }

        private Panel CreatePanel(int index)
        {
            Panel panel = new Panel();
            // Every type panel sits at the same spot below the top panel and starts hidden.
            panel.Location = new Point(0, 92);
            panel.Size = new Size(300, 170);
            panel.Visible = false;
            mPanels[index] = panel;
            return panel;
        }

        /// <summary>
        /// Adds a labelled field as the next row of the panel.
        /// </summary>
        private static T AddRow<T>(Control parent, string label, T field) where T : Control
        {
            // Each row adds two controls, so Count / 2 is the number of rows already present. The
            // third row (Count 4) goes at y = 5 + 2 * 26 = 57.
            int y = 5 + parent.Controls.Count / 2 * 26;
            Label lbl = new Label();
            lbl.AutoSize = true;
            lbl.Location = new Point(12, y + 3);
            lbl.Text = label;
            field.Location = new Point(100, y);
            field.Size = new Size(188, 20);
            parent.Controls.Add(lbl);
            parent.Controls.Add(field);
            return field;
        }

        private static NumericUpDown CreateNumber(decimal min, decimal max)
        {
            NumericUpDown number = new NumericUpDown();
            number.Minimum = min;
            number.Maximum = max;
            return number;
        }

        /// <summary>
        /// Fixed-choice list that takes any array, including the enum arrays from Enum.GetValues,
        /// whose boxed items become SelectedItem values.
        /// </summary>
        private static ComboBox CreateList(Array items)
        {
            ComboBox combo = new ComboBox();
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (object item in items)
                combo.Items.Add(item);
            return combo;
        }

        /// <summary>
        /// Panels are created in type index order so mPanels lines up with TypeNames. The handler
        /// is attached before the combo is selected in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            Panel top = new Panel();
            top.Location = new Point(0, 0);
            top.Size = new Size(300, 90);
            cmbType = AddRow(top, "Link type:", CreateList(TypeNames));
            txtName = AddRow(top, "Name:", new TextBox());
            txtComments = AddRow(top, "Comments:", new TextBox());
            cmbType.SelectedIndexChanged += new EventHandler(cmbType_SelectedIndexChanged);

            Panel panel = CreatePanel(0);
            txtClientIp = AddRow(panel, "IP address:", new TextBox());
            numClientPort = AddRow(panel, "Port:", CreateNumber(0, 65535));
            panel = CreatePanel(1);
            numServerPort = AddRow(panel, "Port:", CreateNumber(0, 65535));
            panel = CreatePanel(2);
            txtUdpIp = AddRow(panel, "Remote IP:", new TextBox());
            numUdpInPort = AddRow(panel, "Local port:", CreateNumber(0, 65535));
            numUdpOutPort = AddRow(panel, "Remote port:", CreateNumber(0, 65535));
            panel = CreatePanel(3);
            cmbComPort = AddRow(panel, "Port:", new ComboBox());
            cmbComPort.Items.AddRange(SerialPort.GetPortNames());
            cmbBaudRate = AddRow(panel, "Baud rate:", new ComboBox());
            cmbBaudRate.Items.AddRange(new object[] { "1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200" });
            cmbParity = AddRow(panel, "Parity:", CreateList(System.Enum.GetValues(typeof(Parity))));
            numDataBits = AddRow(panel, "Data bits:", CreateNumber(5, 8));
            cmbStopBits = AddRow(panel, "Stop bits:", CreateList(new StopBits[] { StopBits.One, StopBits.OnePointFive, StopBits.Two }));
            cmbHandshake = AddRow(panel, "Handshake:", CreateList(System.Enum.GetValues(typeof(Handshake))));
            panel = CreatePanel(4);
            cmbAdapter = AddRow(panel, "Adapter:", CreateList(System.Enum.GetValues(typeof(I2CLinkData.I2CAdapterType))));
            numLocation = AddRow(panel, "FTDI location:", CreateNumber(0, uint.MaxValue));
            txtI2CComPort = AddRow(panel, "COM port:", new TextBox());
            chkUsbI2C = AddRow(panel, "USB-I2C:", new CheckBox());

            btnOK = new Button();
            btnOK.Location = new Point(132, 268);
            btnOK.Size = new Size(75, 23);
            btnOK.Text = "OK";
            btnOK.Click += new EventHandler(btnOK_Click);
            btnCancel = new Button();
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(213, 268);
            btnCancel.Size = new Size(75, 23);
            btnCancel.Text = "Cancel";
            CancelButton = btnCancel;
            ClientSize = new Size(300, 300);
            Controls.Add(top);
            Controls.AddRange(mPanels);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Link Setting";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
