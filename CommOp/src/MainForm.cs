/*
 * The main window. It loads the configuration, builds the log window, the quick send list and the
 * send data list, and routes their send requests through one communication layer, mLayer. Layer
 * events and auto send callbacks can arrive on other threads, so they are marshalled through
 * OnUiThread before they touch any control. Every send goes through SendData, which needs a
 * connected layer and writes what it sent to the log window. A localhost web listener runs on its
 * own background thread and serves the log text. Closing the window stops the auto sender, the
 * link, the web listener and logging, then saves the panel layout with the configuration.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CommOp.Controls;
using CommOp.Data;

namespace CommOp
{
    /// <summary>
    /// The main window: hosts the log window, the quick send list and the send data list, and
    /// joins them to the open link.
    /// </summary>
    public class MainForm : Form
    {
        private Configuration mConfig;
        /// <summary>
        /// Null whenever no link is open; only one layer exists at a time.
        /// </summary>
        private CommLayerBase mLayer;
        /// <summary>
        /// Every received packet is added here for as long as the window is open, and RecvDataList
        /// shows the list.
        /// </summary>
        private readonly BaseList mReceivedList = new BaseList();
        /// <summary>
        /// The listener in use now; ServeWebInterface compares its own listener with this field to
        /// know when to stop.
        /// </summary>
        private HttpListener mWebListener;
        private AutoSendEngine mAutoSend;

        internal ctlStandardLogWindow LogWindow = new ctlStandardLogWindow();
        internal ctlQuickSendList QuickSendList = new ctlQuickSendList();
        internal ctlSendDataList SendDataList = new ctlSendDataList();
        private readonly ToolStripStatusLabel lbLink = new ToolStripStatusLabel();
        private readonly ToolStripStatusLabel lbCount = new ToolStripStatusLabel();
        private readonly System.Windows.Forms.Timer timerStatus = new System.Windows.Forms.Timer();
        private ToolStripMenuItem menuLogStart, menuLogStop;

        public MainForm()
        {
            frmSplashScreen splash = new frmSplashScreen();
            splash.Show();
            ((ISplashForm)splash).SetStatusInfo("Loading settings...");
            // DoEvents lets the splash screen paint before the settings are loaded, which may take
            // some time.
            Application.DoEvents();
            // Loaded before InitializeComponent, whose menu handlers read mConfig.
            mConfig = Configuration.Load(Configuration.GetConfigPath());

            ((ISplashForm)splash).SetStatusInfo("Creating screens...");
            InitializeComponent();
            LogWindow.Config = mConfig;
            QuickSendList.Config = mConfig;
            SendDataList.Config = mConfig;
            // Falls back to a single Standard tab when the configuration holds no saved panels.
            QuickSendList.Init(mConfig.QuickSendPanels ?? DefaultQuickSendPanels());
            SendDataList.Init(null);
            QuickSendList.SendClicked += QuickSendList_SendClicked;
            SendDataList.SendClicked += (sender, e) => SendData(e.Data);
            SendDataList.OnOpenPort = OpenLink;
            SendDataList.OnCommandItem = RunCommand;
            // The engine may call back from another thread, so the send is marshalled to the UI
            // thread; the data goes out as Hex CommonData named "Auto Send".
            mAutoSend = new AutoSendEngine(mConfig, data => OnUiThread(() => SendData(new CommonData { Name = "Auto Send", Format = emViewFormat.Hex, Content = data })));
            mAutoSend.Message += (sender, e) => OnUiThread(() => LogWindow.OnMessage(sender, e));
            // StartLogging enables and disables menu items, so it can only run after
            // InitializeComponent has created them.
            if (mConfig.LogFile.LogAutomatically)
                StartLogging();
            StartWebInterface();
            RefreshLinkStatus();
            // The splash screen is closed only after the settings, the screens, logging and the
            // web interface are all set up.
            splash.Close();
        }

        /// <summary>
        /// The same single Standard tab is used on first start and whenever no panels were saved.
        /// </summary>
        private static BaseData DefaultQuickSendPanels()
        {
            QuickSendListControlData data = new QuickSendListControlData();
            data.Items.AppendItem(new QuickSendListItemData { Name = "Standard", ControlData = new StandardQuickSendControlData() });
            return data;
        }

        #region Links

        /// <summary>
        /// Closes the open link and opens one for the link data.
        /// </summary>
        public void OpenLink(LinkData data)
        {
            // The previous layer is closed first, so no more than one link is open at any time.
            CloseLink();
            switch (data.Type)
            {
                case LinkType.TcpClient: mLayer = new Communicate.CommLayer_TCPClient(); break;
                case LinkType.TcpServer: mLayer = new Communicate.CommLayer_TCPServer(); break;
                case LinkType.Udp: mLayer = new CommLayer_UDP(); break;
                case LinkType.I2C: mLayer = new Communicate.I2CLayer(); break;
                case LinkType.Com: mLayer = new CommLayer_COM(); break;
                // For any other link type mLayer stays null after CloseLink, so the status bar
                // shows "No link".
                default:
                    MessageBox.Show("This link type cannot be opened.", ProductInfo.ApplicationName);
                    return;
            }
            // Handlers are attached before OpenWithPara, so status changes raised while the link
            // opens are not missed.
            mLayer.DataReceived += (sender, e) => OnUiThread(() => Layer_DataReceived(e));
            mLayer.LinkStatusChanged += (sender, e) => OnUiThread(() => Layer_LinkStatusChanged(sender, e));
            mLayer.LineStatusChanged += (sender, e) => OnUiThread(() => LogWindow.OnLineStatusChanged(sender, e));
            mLayer.Message += (sender, e) => OnUiThread(() => LogWindow.OnMessage(sender, e));
            // An exception while opening is logged, and the layer stays in mLayer with whatever
            // status it reached.
            try
            {
                mLayer.OpenWithPara(data);
            }
            catch (Exception ex)
            {
                LogWindow.OnMessage(this, new MessageArgs(ex.Message));
            }
            RefreshLinkStatus();
        }

        public void CloseLink()
        {
            if (mLayer == null)
                return;
            // mLayer is cleared before Close, so status events raised during Close, and the
            // RefreshLinkStatus they trigger, already see no link.
            CommLayerBase layer = mLayer;
            mLayer = null;
            try
            {
                layer.Close();
            }
            catch (Exception ex)
            {
                LogWindow.OnMessage(this, new MessageArgs(ex.Message));
            }
            RefreshLinkStatus();
        }

        private void OnUiThread(Action action)
        {
            // Events that arrive before the window handle exists or after the form is disposed are
            // dropped.
            if (IsDisposed || !IsHandleCreated)
                return;
            // BeginInvoke queues the action without waiting, so the layer's thread is never
            // blocked by the UI.
            if (InvokeRequired)
                BeginInvoke(action);
            else
                action();
        }

        private void Layer_DataReceived(DataReceivedEventArgs e)
        {
            // Each packet is stored, then shown in the log, then given to the auto send engine, in
            // that order.
            mReceivedList.AppendItem(new ReceivedData(e.Data, e.DataSourceDescription));
            LogWindow.OnDataReceived(e);
            mAutoSend.OnDataReceived(e.Data);
        }

        private void Layer_LinkStatusChanged(object sender, LinkStatusChangeEventArgs e)
        {
            LogWindow.OnLinkStatusChanged(sender, e);
            QuickSendList.OnLinkStatusChanged(sender, e);
            SendDataList.OnLinkStatusChanged(sender, e);
            RefreshLinkStatus();
        }

        private void RefreshLinkStatus()
        {
            // Send buttons are enabled only while a layer exists and reports itself connected.
            bool connected = mLayer != null && mLayer.IsConnected;
            QuickSendList.IsSendEnable = connected;
            SendDataList.IsSendEnable = connected;
            lbLink.Text = mLayer == null ? "No link" : string.Format("{0}: {1}", mLayer.LinkData.LinkName, mLayer.LinkStatus);
            // The byte counters come from the layer and are refreshed every second by timerStatus.
            lbCount.Text = mLayer == null ? "" : string.Format("Sent {0} bytes, received {1} bytes", mLayer.BytesSent, mLayer.BytesReceived);
        }

        private void menuOpenLink_Click(object sender, EventArgs e)
        {
            // The dialog starts from the last quick link, which is replaced only when the user
            // confirms with OK.
            frmLinkSetting dlg = new frmLinkSetting(mConfig.QuickLink);
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                mConfig.QuickLink = dlg.LinkData;
                OpenLink(dlg.LinkData);
            }
        }

        private void menuSwitchToTLS_Click(object sender, EventArgs e)
        {
            Communicate.CommLayer_TCPClient client = mLayer as Communicate.CommLayer_TCPClient;
            if (client == null || !client.IsConnected)
            {
                MessageBox.Show("Open a TCP client link first.", ProductInfo.ApplicationName);
                return;
            }
            // The default host is the client's Ip, which assumes that its LinkData is a
            // TcpClientData.
            string host = InputBox("Target host of the server certificate:", ((TcpClientData)client.LinkData).Ip);
            if (host != null)
            {
                client.SwitchToTLS(host);
                // TLSMode shows whether SwitchToTLS took effect.
                LogWindow.OnMessage(this, new MessageArgs(client.TLSMode ? "Switched to TLS." : "TLS switch failed; the link stays plain."));
            }
        }

        private void menuSendOOB_Click(object sender, EventArgs e)
        {
            Communicate.TCPLayer tcp = mLayer as Communicate.TCPLayer;
            if (tcp == null || !tcp.IsConnected)
            {
                MessageBox.Show("Open a TCP link first.", ProductInfo.ApplicationName);
                return;
            }
            string text = InputBox("Out-of-band byte (hex):", "00");
            if (text == null)
                return;
            byte value;
            // HexNumber after Trim accepts one or two digits: "7F" gives 127, while "1FF"
            // overflows a byte and is rejected.
            if (!byte.TryParse(text.Trim(), System.Globalization.NumberStyles.HexNumber, null, out value))
            {
                MessageBox.Show("Please enter one hex byte.", ProductInfo.ApplicationName);
                return;
            }
            tcp.WriteOOBData(value);
            // The byte is logged as sent data like any other send.
            LogWindow.OnDataSent(new byte[] { value });
        }

        private void menuScanI2C_Click(object sender, EventArgs e)
        {
            Communicate.I2CLayer i2c = mLayer as Communicate.I2CLayer;
            if (i2c == null || !i2c.IsConnected)
            {
                MessageBox.Show("Open an I2C link first.", ProductInfo.ApplicationName);
                return;
            }
            // Port 0 is passed; a null result means the adapter cannot scan at all, which is shown
            // as a separate message.
            byte[] found = i2c.ScanDevices(0);
            MessageBox.Show(found == null ? "This adapter cannot scan the I2C bus." : found.Length == 0 ? "No device found." : "Devices found at: " + CommonData.GetViewString(found, emViewFormat.Hex), ProductInfo.ApplicationName);
        }

        #endregion

        #region Sending

        private void QuickSendList_SendClicked(object sender, SendDataEventArgs e)
        {
            // A copy is added only when the send worked and the panel's option is on; the result
            // of Copy is stored rather than the panel's own object.
            if (SendData(e.Data) && QuickSendList.AddToSendDataList)
                AddToSendDataList((CommonData)e.Data.Copy());
        }

        /// <summary>
        /// Writes the data through the open link and shows it in the log window. False when no
        /// link is open or the write fails.
        /// </summary>
        public bool SendData(CommonData data)
        {
            // Without a connected link nothing is written and nothing is logged.
            if (mLayer == null || !mLayer.IsConnected)
                return false;
            // Pacing is copied from the options on every send, so a change takes effect on the
            // next send.
            mLayer.HasPacingBetweenBytes = mConfig.Options.HasPacingBetweenBytes;
            mLayer.PacingBetweenBytes = mConfig.Options.PacingBetweenBytes;
            try
            {
                byte[] sent = data.Content;
                // For a file send, the bytes come from GetBytes and are written as one raw buffer
                // with no ReadData call.
                if (data.Format == emViewFormat.File)
                {
                    sent = data.GetBytes();
                    mLayer.Write(sent, 0, sent.Length);
                }
                else
                {
                    I2CData i2c = data as I2CData;
                    // An I2C send with no write buffer skips the write and only reads.
                    if (i2c == null || i2c.GetBuffer() != null)
                        mLayer.Write(data);
                    // ReadData is called for every send that is not a file send, so reading is up
                    // to the layer.
                    mLayer.ReadData(data);
                }
                // A COM status send sets the lines and writes no data; its content is stale.
                if (data.Format != emViewFormat.ComStatus)
                    LogWindow.OnDataSent(sent);
                // Updates the byte counters right away instead of waiting for the next timer tick.
                RefreshLinkStatus();
                return true;
            }
            catch (Exception ex)
            {
                LogWindow.OnMessage(this, new MessageArgs(ex.Message));
                return false;
            }
        }

        private void RunCommand(CommandData command)
        {
            // Only SendFileCmd is handled; any other command is ignored.
            SendFileCmd sendFile = command as SendFileCmd;
            if (sendFile != null)
                SendData(new CommonData { Name = sendFile.Filename, Format = emViewFormat.File, Filename = sendFile.Filename });
        }

        /// <summary>
        /// Adds the data to the send list page shown now.
        /// </summary>
        public void AddToSendDataList(CommonData data)
        {
            // The item goes to the page shown now, then the list area is redrawn to show it.
            SendDataList.GetCurrentList().AppendItem(data);
            SendDataList.RefreshListArea();
        }

        #endregion

        #region View, log, options

        private void SetViewFormat(emViewFormat format)
        {
            // Only the configuration changes; the log window reads the format from there.
            mConfig.ViewStatus.ViewFormat = format;
        }

        private void menuRecvDataList_Click(object sender, EventArgs e)
        {
            // The dialog shares mReceivedList, and NeedRefresh redraws the send list when the
            // dialog changes it.
            RecvDataList dlg = new RecvDataList(mReceivedList, mConfig);
            dlg.FormOwner = this;
            dlg.NeedRefresh += SendDataList.RefreshListArea;
            dlg.ShowDialog(this);
        }

        private void StartLogging()
        {
            LogWindow.StartLogging();
            // Only one of the two logging menu items is enabled at a time.
            menuLogStart.Enabled = false;
            menuLogStop.Enabled = true;
        }

        private void StopLogging()
        {
            LogWindow.StopLogging();
            menuLogStart.Enabled = true;
            menuLogStop.Enabled = false;
        }

        private void menuOptions_Click(object sender, EventArgs e)
        {
            // The old port is remembered, so the web interface is restarted only when the dialog
            // changes it.
            int port = mConfig.WebInterfaceOption.Port;
            frmOption dlg = new frmOption();
            dlg.Config = mConfig;
            dlg.ShowDialog(this);
            if (port != mConfig.WebInterfaceOption.Port)
                StartWebInterface();
        }

        /// <summary>
        /// Lists the ASCII codes 0..127; a double click edits how the log window shows one.
        /// </summary>
        private void menuAsciiSymbols_Click(object sender, EventArgs e)
        {
            Form dlg = new Form { Text = "ASCII Symbols", Width = 300, Height = 400, StartPosition = FormStartPosition.CenterParent };
            ListBox list = new ListBox { Dock = DockStyle.Fill };
            // List rows follow the order of mConfig.AsciiSymbols, so a row's index selects the
            // same entry in the double click handler; the id is shown as two hex digits.
            foreach (AsciiData data in mConfig.AsciiSymbols)
                list.Items.Add(string.Format("{0:X2}  {1}", data.id, data.Symbol.UseSymbol ? (data.Symbol.ShowNothing ? "(nothing)" : data.Symbol.Symbol) : ""));
            list.DoubleClick += (s, a) =>
            {
                if (list.SelectedIndex >= 0)
                    new SymbolEditor(mConfig.AsciiSymbols[list.SelectedIndex]).ShowDialog(dlg);
            };
            dlg.Controls.Add(list);
            dlg.ShowDialog(this);
        }

        private void menuAutoSendPause_Click(object sender, EventArgs e)
        {
            // One menu item toggles the engine between paused and running.
            if (mAutoSend.IsPaused)
                mAutoSend.Resume();
            else
                mAutoSend.Pause();
        }

        #endregion

        #region Web interface

        /// <summary>
        /// Serves the log window's text as a page on the web interface port.
        /// </summary>
        private void StartWebInterface()
        {
            // Any earlier listener is stopped first, which also ends its serving thread.
            StopWebInterface();
            try
            {
                HttpListener listener = new HttpListener();
                // The prefix binds only localhost on the configured port.
                listener.Prefixes.Add(string.Format("http://localhost:{0}/", mConfig.WebInterfaceOption.Port));
                listener.Start();
                // Set before the thread starts, so the loop condition in ServeWebInterface is true
                // on its first check.
                mWebListener = listener;
                Thread thread = new Thread(() => ServeWebInterface(listener));
                thread.IsBackground = true;
                // A background thread does not keep the process alive after the window closes.
                thread.Start();
            }
            catch (Exception ex)
            {
                // A listener that fails to start is logged, and mWebListener stays null.
                LogWindow.OnMessage(this, new MessageArgs("Web interface: " + ex.Message));
            }
        }

        private void ServeWebInterface(HttpListener listener)
        {
            // Mono's HttpListener still reports IsListening after Close, and GetContext then
            // throws at once: the loop ends when StopWebInterface has let this listener go.
            while (listener.IsListening && listener == mWebListener)
            {
                try
                {
                    HttpListenerContext context = listener.GetContext();
                    // Invoke blocks this thread until the UI thread returns the log text, because
                    // the control must be read on its own thread.
                    string text = (string)Invoke(new Func<string>(LogWindow.GetText));
                    // HtmlEncode keeps log text from being read as markup, and every request gets
                    // this same page whatever path it asks for.
                    byte[] page = Encoding.UTF8.GetBytes("<html><head><title>" + ProductInfo.ApplicationName + "</title></head><body><pre>"
                        + WebUtility.HtmlEncode(text) + "</pre></body></html>");
                    context.Response.ContentType = "text/html; charset=utf-8";
                    context.Response.OutputStream.Write(page, 0, page.Length);
                    // Errors in a single request are ignored, and the loop moves on to wait for
                    // the next one.
                    context.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        private void StopWebInterface()
        {
            if (mWebListener != null)
            {
                // After Close, clearing the field makes the serving loop's check fail, so its
                // thread ends.
                mWebListener.Close();
                mWebListener = null;
            }
        }

        #endregion

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Sending stops before the link closes, and the panel layout is put into the
            // configuration before it is saved.
            base.OnFormClosing(e);
            mAutoSend.Stop();
            CloseLink();
            StopWebInterface();
            LogWindow.StopLogging();
            mConfig.QuickSendPanels = QuickSendList.ControlData;
            try
            {
                // A save failure is shown to the user, and the window still closes.
                mConfig.Save(Configuration.GetConfigPath());
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot save the settings: " + ex.Message, ProductInfo.ApplicationName);
            }
        }

        /// <summary>
        /// Asks for one line of text; null when cancelled.
        /// </summary>
        private string InputBox(string prompt, string value)
        {
            Form dlg = new Form { Text = ProductInfo.ApplicationName, Width = 320, Height = 130, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent };
            Label label = new Label { Text = prompt, Left = 10, Top = 10, Width = 290 };
            TextBox text = new TextBox { Text = value, Left = 10, Top = 32, Width = 290 };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 144, Top = 62 };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 225, Top = 62 };
            dlg.Controls.AddRange(new Control[] { label, text, ok, cancel });
            dlg.AcceptButton = ok;
            dlg.CancelButton = cancel;
            // Returns null when the user cancels or closes the dialog.
            return dlg.ShowDialog(this) == DialogResult.OK ? text.Text : null;
        }

        private ToolStripMenuItem Item(string text, EventHandler click)
        {
            return new ToolStripMenuItem(text, null, click);
        }

        /// <summary>
        /// Builds the menus, the two split containers and the status bar. The View menu sets its
        /// check marks from the configuration each time it opens, so they always show the current
        /// state. Splitter distances are set on Load, once the form has its final size. timerStatus
        /// refreshes the link status every second.
        /// </summary>
        private void InitializeComponent()
        {
            Text = ProductInfo.ApplicationName;
            Width = 1280;
            Height = 760;

            MenuStrip menu = new MenuStrip();
            menu.Items.Add(new ToolStripMenuItem("&Link", null,
                Item("&Open...", menuOpenLink_Click),
                Item("&Close", (s, e) => CloseLink()),
                new ToolStripSeparator(),
                Item("Switch to &TLS...", menuSwitchToTLS_Click),
                Item("Send &Out-of-Band Byte...", menuSendOOB_Click),
                Item("&Scan I2C Bus", menuScanI2C_Click)));
            ToolStripMenuItem menuShowTime = Item("Show &Time", (s, e) => mConfig.ViewStatus.IsShowTime = !mConfig.ViewStatus.IsShowTime);
            ToolStripMenuItem menuShowSent = Item("Show &Sent Data", (s, e) => mConfig.ViewStatus.IsShowSendData = !mConfig.ViewStatus.IsShowSendData);
            ToolStripMenuItem menuShowSource = Item("Show Data S&ource", (s, e) => mConfig.ViewStatus.IsShowDataSource = !mConfig.ViewStatus.IsShowDataSource);
            ToolStripMenuItem menuText = Item("Te&xt", (s, e) => SetViewFormat(emViewFormat.Text));
            ToolStripMenuItem menuHex = Item("&Hex", (s, e) => SetViewFormat(emViewFormat.Hex));
            ToolStripMenuItem menuDec = Item("&Dec", (s, e) => SetViewFormat(emViewFormat.Dec));
            ToolStripMenuItem menuView = new ToolStripMenuItem("&View", null, menuText, menuHex, menuDec, new ToolStripSeparator(),
                menuShowTime, menuShowSent, menuShowSource, new ToolStripSeparator(),
                Item("&Clear", (s, e) => LogWindow.Clear()),
                Item("&Received Data List...", menuRecvDataList_Click));
            menuView.DropDownOpening += (s, e) =>
            {
                menuText.Checked = mConfig.ViewStatus.ViewFormat == emViewFormat.Text;
                menuHex.Checked = mConfig.ViewStatus.ViewFormat == emViewFormat.Hex;
                menuDec.Checked = mConfig.ViewStatus.ViewFormat == emViewFormat.Dec;
                menuShowTime.Checked = mConfig.ViewStatus.IsShowTime;
                menuShowSent.Checked = mConfig.ViewStatus.IsShowSendData;
                menuShowSource.Checked = mConfig.ViewStatus.IsShowDataSource;
            };
            menu.Items.Add(menuView);
            menuLogStart = Item("&Start Logging to File", (s, e) => StartLogging());
            menuLogStop = Item("S&top Logging", (s, e) => StopLogging());
            menuLogStop.Enabled = false;
            menu.Items.Add(new ToolStripMenuItem("L&og", null, menuLogStart, menuLogStop));
            menu.Items.Add(new ToolStripMenuItem("&Auto Send", null,
                Item("&Rules...", (s, e) => new frmAutoSend(mConfig).ShowDialog(this)),
                Item("&Start", (s, e) => mAutoSend.Start()),
                Item("&Pause / Resume", menuAutoSendPause_Click),
                Item("S&top", (s, e) => mAutoSend.Stop())));
            menu.Items.Add(new ToolStripMenuItem("O&ptions", null,
                Item("&Options...", menuOptions_Click),
                Item("&ASCII Symbols...", menuAsciiSymbols_Click)));
            menu.Items.Add(new ToolStripMenuItem("&Help", null,
                Item("&About...", (s, e) => new AboutDialog().ShowDialog(this))));

            SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            SplitContainer bottom = new SplitContainer { Dock = DockStyle.Fill };
            LogWindow.Dock = DockStyle.Fill;
            QuickSendList.Dock = DockStyle.Fill;
            SendDataList.Dock = DockStyle.Fill;
            split.Panel1.Controls.Add(LogWindow);
            bottom.Panel1.Controls.Add(QuickSendList);
            bottom.Panel2.Controls.Add(SendDataList);
            split.Panel2.Controls.Add(bottom);
            Load += (s, e) => { split.SplitterDistance = 380; bottom.SplitterDistance = 830; };

            StatusStrip status = new StatusStrip();
            status.Items.Add(lbLink);
            status.Items.Add(lbCount);
            timerStatus.Interval = 1000;
            timerStatus.Tick += (s, e) => RefreshLinkStatus();
            timerStatus.Start();

            Controls.Add(split);
            Controls.Add(status);
            Controls.Add(menu);
            MainMenuStrip = menu;
        }
    }
}
