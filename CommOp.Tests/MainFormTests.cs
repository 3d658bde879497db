/*
 * Runs the main form end to end. The tests open links (a TCP server, devices started through
 * LinkTests, an I2C adapter), send from quick-send panels, and check the log window, the received
 * and send lists, the options dialog, saved configuration and the web interface. Reflection
 * helpers reach private fields and event handlers. Pump runs the message loop until a condition
 * holds, because socket and timer events arrive asynchronously. The file at
 * Configuration.GetConfigPath is deleted before and after each test, so each MainForm starts from
 * defaults unless a test writes that file first.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using CommOp.Controls;
using CommOp.Data;
using Xunit;

namespace CommOp.Tests
{
    [Collection("WinForms")]
    public class MainFormTests : IDisposable
    {
        /// <summary>
        /// Instance flags that include non-public members, so F and Click can reach designer fields
        /// and private handlers.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        MainForm mForm;

        public MainFormTests()
        {
            File.Delete(Configuration.GetConfigPath());
        }

        public void Dispose()
        {
            if (mForm != null && !mForm.IsDisposed)
                mForm.Close();
            File.Delete(Configuration.GetConfigPath());
        }

        /// <summary>
        /// Looks the field up on the runtime type only; if the name is missing, GetField returns
        /// null and the GetValue call throws NullReferenceException.
        /// </summary>
        static T F<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, Any).GetValue(o);
        }

        /// <summary>
        /// Calls a handler as if the control had raised it, with the object itself as sender and
        /// EventArgs.Empty.
        /// </summary>
        static void Click(object o, string handler)
        {
            o.GetType().GetMethod(handler, Any).Invoke(o, new object[] { o, EventArgs.Empty });
        }

        /// <summary>
        /// Checks the condition, handling queued window messages every 10 ms, for up to ms
        /// milliseconds (5000 by default). It returns the condition's final value so callers can
        /// assert on it; Pump(() =&gt; false, 300) serves as a 300 ms wait with the message loop
        /// running.
        /// </summary>
        static bool Pump(Func<bool> condition, int ms = 5000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return condition();
        }

        /// <summary>
        /// The form is kept in mForm so Dispose can close it even after a failed assertion.
        /// </summary>
        MainForm Open()
        {
            mForm = new MainForm();
            mForm.Show();
            return mForm;
        }

        Configuration Config { get { return F<Configuration>(mForm, "mConfig"); } }

        ctlStandardQuickSend StandardPanel()
        {
            // The first entry of the quick-send list's private panel list is taken as the standard
            // panel.
            return (ctlStandardQuickSend)F<System.Collections.ArrayList>(mForm.QuickSendList, "mPanels")[0];
        }

        void SendFromStandardPanel(string text)
        {
            ctlStandardQuickSend panel = StandardPanel();
            F<RichTextBox>(panel, "txtQuickSend").Text = text;
            Click(panel, "btnSend_Click");
        }

        TcpClient ConnectPeer(int port)
        {
            // The server link is opened before the client connects. IsSendEnable is then polled
            // because sending only becomes possible once the peer's connection is accepted.
            mForm.OpenLink(new TcpServerData { Port = port });
            TcpClient peer = new TcpClient("127.0.0.1", port);
            Assert.True(Pump(() => mForm.QuickSendList.IsSendEnable));
            return peer;
        }

        [Fact]
        public void TcpServerLinkSendsFromThePanelAndLogsAndListsWhatComes()
        {
            Open();
            using (TcpClient peer = ConnectPeer(LinkTests.FreePort()))
            {
                SendFromStandardPanel("hello");
                byte[] buffer = new byte[64];
                // ReadAsync lets Pump keep the message loop running while the peer waits for the
                // bytes the form sends.
                Task<int> read = peer.GetStream().ReadAsync(buffer, 0, buffer.Length);
                Assert.True(Pump(() => read.IsCompleted));
                Assert.Equal("hello", Encoding.ASCII.GetString(buffer, 0, read.Result));
                Assert.Contains("Sent: hello", mForm.LogWindow.GetText());

                peer.GetStream().Write(Encoding.ASCII.GetBytes("reply"), 0, 5);
                Assert.True(Pump(() => mForm.LogWindow.GetText().Contains("reply")));
                BaseList received = F<BaseList>(mForm, "mReceivedList");
                // The first item in the form's received list must hold the peer's reply, shown as
                // text.
                Assert.Equal("reply", CommonData.GetViewString(((CommonData)received.GetItem(0)).Content, emViewFormat.Text));

                // The list made with the settings alone shows empty.
                using (RecvDataList empty = new RecvDataList(Config))
                {
                    // A RecvDataList built from the configuration alone has nothing to delete, so
                    // its delete-all button stays disabled.
                    empty.Show();
                    Assert.False(F<Button>(empty, "btnDeleteAll").Enabled);
                }
                // With the real received list and the main form as owner, "add to send" copies the
                // selected item into the current send-list page; the expected bytes are the ASCII
                // codes of "reply".
                RecvDataList list = new RecvDataList(received, Config) { FormOwner = mForm };
                list.Show();
                F<ListView>(list, "lvData").Items[0].Selected = true;
                Click(list, "btnAddToSend_Click");
                list.Close();
                BaseList page = mForm.SendDataList.GetCurrentList();
                Assert.Equal(1, page.GetItemCount());
                Assert.Equal(new byte[] { 0x72, 0x65, 0x70, 0x6C, 0x79 }, ((CommonData)page.GetItem(0)).Content);
            }
        }

        [Fact]
        public void SendListLinkItemOpensItsLink()
        {
            Open();
            int port = LinkTests.FreePort();
            mForm.AddToSendDataList(new CommonData());
            // The placeholder item is replaced by TCP server link data, so the send list holds a
            // link item. Sending that item opens the link and leaves the layer listening.
            mForm.SendDataList.GetCurrentList().ReplaceItem(0, new TcpServerData { Port = port });
            mForm.SendDataList.RefreshListArea();
            F<ListView>(mForm.SendDataList, "sendDataList").Items[0].Selected = true;
            Click(mForm.SendDataList, "btnSendItem_Click");
            Assert.Equal(LinkStatus.Listening, F<CommLayerBase>(mForm, "mLayer").LinkStatus);
            // Once a client connects, the send list becomes able to send.
            using (new TcpClient("127.0.0.1", port))
                Assert.True(Pump(() => mForm.SendDataList.IsSendEnable));
        }

        [Fact]
        public void CRSetInOptionsChangesWhatThePanelSends()
        {
            Open();
            CommonData sent = null;
            // The event handler records what the panel sends, so no link is needed here.
            mForm.QuickSendList.SendClicked += (s, e) => sent = e.Data;
            frmOption options = new frmOption { Config = Config };
            options.Show();
            F<RadioButton>(options, "radioBtn0D").Checked = true;
            // Choosing the 0D option and applying it changes the shared configuration. The panel
            // then appends 0x0D after 'x' (0x78) when its add-return box is checked.
            Click(options, "btnApply_Click");
            options.Close();
            // Sending is enabled directly because no link is open.
            StandardPanel().IsSendEnable = true;
            F<CheckBox>(StandardPanel(), "chkAddReturn").Checked = true;
            SendFromStandardPanel("x");
            Assert.Equal(new byte[] { 0x78, 0x0D }, sent.Content);
        }

        [Fact]
        public void QuickSendListLoadsASavedListIntoTheShownForm()
        {
            Open();
            F<RichTextBox>(StandardPanel(), "txtQuickSend").Text = "kept";
            string path = Path.Combine(Path.GetTempPath(), "qs" + Guid.NewGuid().ToString("N") + ".qsp");
            // Saves the shown list's control data to a temporary file and loads it into a fresh
            // object, as the load command would with a file picked in its dialog.
            Assert.True(((QuickSendListControlData)mForm.QuickSendList.ControlData).Save(path));
            QuickSendListControlData data = new QuickSendListControlData();
            Assert.True(data.Load(path));
            File.Delete(path);
            // What Load does with the file its dialog gives.
            mForm.QuickSendList.ControlData = data;
            Assert.Equal("kept", F<RichTextBox>(StandardPanel(), "txtQuickSend").Text);
        }

        [Fact]
        public void QuickSendListDeleteShowsThePanelOfTheTabLeftSelected()
        {
            Open();
            ctlQuickSendList list = mForm.QuickSendList;
            // Each add opens the selection dialog, and its OK button is pressed; the list then has
            // three tabs and the first one is selected.
            for (int i = 0; i < 2; i++)
                QuickSendTests.CloseModal(() => F<Button>(list, "btnAdd").PerformClick(), f => F<Button>(f, "btnOK").PerformClick());
            F<TabControl>(list, "tabCtrlPage").SelectedIndex = 0;
            // The deleted panel was sending repeatedly: it stops.
            int sends = 0;
            list.SendClicked += (s, e) => sends++;
            list.IsSendEnable = true;
            F<NumericUpDown>(StandardPanel(), "numRate").Value = 20;
            F<RichTextBox>(StandardPanel(), "txtQuickSend").Text = "again";
            // At rate 20 the panel keeps sending by itself; more than one counted send shows that
            // it is repeating.
            F<Button>(StandardPanel(), "btnSendRepeatly").PerformClick();
            Assert.True(Pump(() => sends > 1));
            // Deleting asks for confirmation, which is answered with Yes; two tabs remain.
            QuickSendTests.CloseModal(() => F<Button>(list, "btnDelete").PerformClick(), f => f.DialogResult = DialogResult.Yes);
            Assert.Equal(2, F<TabControl>(list, "tabCtrlPage").TabCount);
            // The panel area must now show the first panel in mPanels, the one whose tab is left
            // selected.
            Assert.Same(F<System.Collections.ArrayList>(list, "mPanels")[0], F<Panel>(list, "panelQuickSend").Controls[0]);
            int before = sends;
            // Waits 300 ms with messages handled; an unchanged count means the deleted panel's
            // repeat stopped.
            Pump(() => false, 300);
            Assert.Equal(before, sends);
        }

        [Fact]
        public void OptionsOkKeepsTheEditsOfEveryPageAndCancelKeepsNone()
        {
            Open();
            frmOption options = new frmOption { Config = Config };
            options.Show();
            F<ComboBox>(options, "comboBoxTimeFormat").SelectedIndex = 1;
            // Cancel discards the combo change, so TimeFormat keeps its default "hh:mm:ss".
            F<Button>(options, "btnCancel").PerformClick();
            options.Close();
            Assert.Equal("hh:mm:ss", Config.Options.TimeFormat);
            options = new frmOption { Config = Config };
            options.Show();
            F<TextBox>(options, "txtWebPort").Text = "18461";
            // The edits are made on two tab pages before OK, and both must be kept.
            F<TabControl>(options, "tabControl1").SelectedIndex = 1;
            F<RadioButton>(options, "radioBtn0D").Checked = true;
            F<Button>(options, "btnOK").PerformClick();
            options.Close();
            Assert.Equal(18461, Config.WebInterfaceOption.Port);
            Assert.Equal("0D", Config.Options.CRstring);
        }

        [Fact]
        public void ConfigurationSurvivesACloseAndANewMainForm()
        {
            Open();
            Config.Options.CRstring = "0A";
            mForm.AddToSendDataList(new CommonData { Name = "kept" });
            // Closing the form must save the configuration, so the new form reads back CRstring,
            // the send-list item and the "Standard" first quick-send tab.
            mForm.Close();
            Open();
            Assert.Equal("0A", Config.Options.CRstring);
            Assert.Equal("kept", ((CommonData)mForm.SendDataList.GetCurrentList().GetItem(0)).Name);
            Assert.Equal("Standard", F<TabControl>(mForm.QuickSendList, "tabCtrlPage").TabPages[0].Text);
        }

        [Fact]
        public void ScanI2CSaysWhenTheAdapterCannotScan()
        {
            string path;
            // StartDevice starts a helper process that acts as the device and gives its port path;
            // the finally block closes the link and kills the process.
            Process device = LinkTests.StartDevice("robot", out path);
            try
            {
                Open();
                mForm.OpenLink(new I2CLinkData { AdapterType = I2CLinkData.I2CAdapterType.Robot_Electronics, ComPort = path });
                string shown = null;
                // The message box's text is read from its private msgbox_text field before the box
                // is closed.
                QuickSendTests.CloseModal(() => Click(mForm, "menuScanI2C_Click"), box =>
                {
                    shown = (string)box.GetType().GetField("msgbox_text", Any).GetValue(box);
                    box.Close();
                });
                Assert.Equal("This adapter cannot scan the I2C bus.", shown);
            }
            finally
            {
                mForm.CloseLink();
                device.Kill();
            }
        }

        [Fact]
        public void ComStatusSendLogsNoData()
        {
            string path;
            Process device = LinkTests.StartDevice("echo", out path);
            try
            {
                Open();
                mForm.OpenLink(new ComLinkData { PortName = path, BaudRate = 115200 });
                Assert.True(Pump(() => mForm.QuickSendList.IsSendEnable));
                SendFromStandardPanel("abc");
                F<ComboBox>(StandardPanel(), "cmbShowFormat").SelectedIndex = (int)emViewFormat.ComStatus;
                Click(StandardPanel(), "btnSend_Click");
                // Splitting on "Sent: abc" gives two pieces only if that text appears once, so the
                // ComStatus send added no data to the log.
                Assert.Equal(2, mForm.LogWindow.GetText().Split(new[] { "Sent: abc" }, StringSplitOptions.None).Length);
            }
            finally
            {
                mForm.CloseLink();
                device.Kill();
            }
        }

        [Fact]
        public void WebInterfaceServesTheLogText()
        {
            Configuration config = new Configuration();
            config.WebInterfaceOption.Port = LinkTests.FreePort();
            // A configuration with a free port is saved before Open so the form starts the web
            // interface on that port.
            config.Save(Configuration.GetConfigPath());
            Open();
            mForm.LogWindow.OnMessage(this, new MessageArgs("web <marker>"));
            Task<string> page = Task.Run(() => new WebClient().DownloadString("http://localhost:" + config.WebInterfaceOption.Port + "/"));
            Assert.True(Pump(() => page.IsCompleted));
            // The angle brackets of the message must arrive HTML-escaped.
            Assert.Contains("web &lt;marker&gt;", page.Result);
            // Once the window is closed, the web interface no longer uses the processor.
            mForm.Close();
            // Process CPU time over a 500 ms sleep must stay under 200 ms; the assertion message
            // shows the value measured.
            TimeSpan before = Process.GetCurrentProcess().TotalProcessorTime;
            System.Threading.Thread.Sleep(500);
            Assert.True(Process.GetCurrentProcess().TotalProcessorTime - before < TimeSpan.FromMilliseconds(200), (Process.GetCurrentProcess().TotalProcessorTime - before).ToString());
        }
    }
}
