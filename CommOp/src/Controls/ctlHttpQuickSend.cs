/*
 * Panel that turns its method, path, host, header and body fields into one HTTP request text and
 * raises Send with it as a CommonData item. The request is rebuilt from the current fields at each
 * click. ControlData copies the fields out to an HttpControlData and back in; a value of any other
 * type is ignored.
 */
using System;
using System.Text;
using System.Windows.Forms;
using CommOp.Data;

namespace CommOp.Controls
{
    /// <summary>
    /// Builds an HTTP/1.1 request from method, path, host, headers (one a line) and body, and
    /// sends it as text. A body adds its Content-Length.
    /// </summary>
    public class ctlHttpQuickSend : ctlQuickSend
    {
        private GroupBox groupBox1;
        private ComboBox cmbMethod;
        private TextBox txtPath;
        private Label label1;
        private TextBox txtHost;
        private Label label2;
        private TextBox txtHeaders;
        private Label label3;
        private TextBox txtBody;
        private Panel panel1;
        private Button btnSend;
        private CheckBox chkAddToList;
        /// <summary>
        /// Static, so every HTTP panel shares it. It counts up from 0, and names follow on across
        /// panels: Send00000, Send00001 and so on.
        /// </summary>
        private static int SendDataCount = 0;

        public ctlHttpQuickSend()
        {
            InitializeComponent();
        }

        public override BaseData ControlData
        {
            get
            {
                HttpControlData data = new HttpControlData();
                data.AddToList = chkAddToList.Checked;
                data.Method = cmbMethod.Text;
                data.Path = txtPath.Text;
                data.Host = txtHost.Text;
                data.Headers = txtHeaders.Text;
                data.Body = txtBody.Text;
                return data;
            }
            set
            {
                // A null or non-HTTP value leaves every field as it was.
                HttpControlData data = value as HttpControlData;
                if (data != null)
                {
                    chkAddToList.Checked = data.AddToList;
                    cmbMethod.Text = data.Method;
                    txtPath.Text = data.Path;
                    txtHost.Text = data.Host;
                    txtHeaders.Text = data.Headers;
                    txtBody.Text = data.Body;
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

        private string BuildRequest()
        {
            StringBuilder sb = new StringBuilder();
            string path = txtPath.Text.Trim();
            // An empty path is sent as "/", so a blank path field still gives a request line such
            // as "GET / HTTP/1.1".
            sb.AppendFormat("{0} {1} HTTP/1.1\r\n", cmbMethod.Text.Trim(), path.Length > 0 ? path : "/");
            if (txtHost.Text.Trim().Length > 0)
                sb.AppendFormat("Host: {0}\r\n", txtHost.Text.Trim());
            // Splitting on both CR and LF and dropping empty entries means CRLF, LF and blank
            // lines each yield one header per text line, each ended again with CRLF.
            foreach (string line in txtHeaders.Text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                sb.Append(line.Trim()).Append("\r\n");
            // Content-Length counts the bytes the body text converts to, not the characters typed.
            // The body that follows the header is the text view of those same bytes.
            byte[] body = CommonData.GetBytesFromTextString(txtBody.Text, "\r\n");
            if (body.Length > 0)
                sb.AppendFormat("Content-Length: {0}\r\n", body.Length);
            // This blank line ends the header block and is written even when there is no body.
            sb.Append("\r\n");
            return sb.ToString() + CommonData.GetViewString(body, emViewFormat.Text);
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            CommonData data = new CommonData();
            data.Content = CommonData.GetBytesFromTextString(BuildRequest(), "\r\n");
            if (Config.Options.UseTimeStamp)
                data.Comments = DateTime.Now.ToLongTimeString();
            // Post-increment, so the first send is named Send00000.
            data.Name = string.Format("Send{0:D5}", SendDataCount++);
            Send(this, new SendDataEventArgs(data));
        }

        private void chkAddToList_CheckedChanged(object sender, EventArgs e)
        {
            // The tick is stored in the shared options as well as in the panel.
            mConfig.Options.IsAddToList = chkAddToList.Checked;
        }

        /// <summary>
        /// Places the caption label at x and the text box 52 pixels to its right, both inside
        /// groupBox1. The label is set 3 pixels lower so it lines up with the box text. The
        /// 20-pixel height fits one line only, so callers resize boxes they make multiline.
        /// </summary>
        private TextBox AddBox(Label label, string caption, int x, int y, int width)
        {
            label.Location = new System.Drawing.Point(x, y + 3);
            label.Size = new System.Drawing.Size(50, 13);
            label.Text = caption;
            TextBox box = new TextBox();
            box.Location = new System.Drawing.Point(x + 52, y);
            box.Size = new System.Drawing.Size(width, 20);
            this.groupBox1.Controls.Add(label);
            this.groupBox1.Controls.Add(box);
            return box;
        }

        /// <summary>
        /// The method box keeps the editable drop-down style, so a method that is not in the list
        /// can still be typed.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox();
            this.cmbMethod = new ComboBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.panel1 = new Panel();
            this.btnSend = new Button();
            this.chkAddToList = new CheckBox();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            this.cmbMethod.Items.AddRange(new object[] { "GET", "POST", "PUT", "DELETE", "HEAD" });
            this.cmbMethod.Text = "GET";
            this.cmbMethod.Location = new System.Drawing.Point(8, 18);
            this.cmbMethod.Size = new System.Drawing.Size(70, 21);
            this.groupBox1.Controls.Add(this.cmbMethod);
            this.txtPath = new TextBox();
            this.txtPath.Text = "/";
            this.txtPath.Location = new System.Drawing.Point(82, 18);
            this.txtPath.Size = new System.Drawing.Size(200, 20);
            this.groupBox1.Controls.Add(this.txtPath);
            this.txtHost = AddBox(this.label1, "Host:", 290, 18, 150);
            this.txtHeaders = AddBox(this.label2, "Headers:", 8, 44, 170);
            this.txtHeaders.Multiline = true;
            this.txtHeaders.Size = new System.Drawing.Size(170, 66);
            this.txtBody = AddBox(this.label3, "Body:", 236, 44, 204);
            this.txtBody.Multiline = true;
            this.txtBody.Size = new System.Drawing.Size(204, 66);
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
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Dock = DockStyle.Fill;
            this.groupBox1.Text = "Quick Send - HTTP";
            this.Controls.Add(this.groupBox1);
            this.MinimumSize = new System.Drawing.Size(640, 140);
            this.Name = "ctlHttpQuickSend";
            this.Size = new System.Drawing.Size(648, 140);
            this.panel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
