/*
 * Drives the send-list control through its buttons and menus on a shown host form, reaching its
 * private controls and handlers by reflection and recording the name and time of each SendClicked
 * item. A WinForms timer answers modal dialogs from a queue of form-type and action pairs while a
 * Click is blocked in the dialog, so a test must queue its answers before the click that opens
 * them. Exceptions that reach Application.ThreadException are collected so tests can assert none
 * happened. Dispose stops the timer, unhooks the handler and disposes the host form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CommOp;
using CommOp.Controls;
using CommOp.Data;
using Xunit;

namespace CommOp.Tests
{
    /// <summary>
    /// xUnit runs tests of one collection one at a time, which matters here because all of them
    /// share Application.OpenForms and the ThreadException event.
    /// </summary>
    [Collection("WinForms")]
    public class SendListTests : IDisposable
    {
        private readonly Form mHost = new Form();
        /// <summary>
        /// Filled by OnThreadException; tests check it is empty after runs that go through
        /// handlers.
        /// </summary>
        private readonly List<Exception> mErrors = new List<Exception>();
        /// <summary>
        /// First in, first out; only the head entry is tried, and it matches only a visible form of
        /// exactly that type, so a queued answer whose form never opens holds back all later ones.
        /// </summary>
        private readonly Queue<KeyValuePair<Type, Action<Form>>> mDialogs = new Queue<KeyValuePair<Type, Action<Form>>>();
        /// <summary>
        /// A WinForms timer ticks on the UI thread and keeps ticking inside a modal dialog's
        /// message loop, which is how answers reach dialogs while the test's Click call is still
        /// blocked.
        /// </summary>
        private readonly System.Windows.Forms.Timer mDialogTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// mSent and mSentTimes grow together, so index i of each describes the same send.
        /// </summary>
        private readonly List<string> mSent = new List<string>();
        private readonly List<DateTime> mSentTimes = new List<DateTime>();

        public SendListTests()
        {
            Application.ThreadException += OnThreadException;
            // Answers the modal dialogs in the order queued, as a user would.
            mDialogTimer.Interval = 20;
            mDialogTimer.Tick += (s, e) =>
            {
                if (mDialogs.Count == 0)
                    return;
                foreach (Form form in Application.OpenForms)
                {
                    if (form.GetType() == mDialogs.Peek().Key && form.Visible)
                    {
                        Action<Form> action = mDialogs.Dequeue().Value;
                        // Dequeued before running so later ticks cannot answer the same form
                        // twice; BeginInvoke posts the action to run from the dialog's own message
                        // loop rather than inside the tick.
                        form.BeginInvoke(action, form);
                        return;
                    }
                }
            };
            mDialogTimer.Start();
        }

        public void Dispose()
        {
            mDialogTimer.Stop();
            Application.ThreadException -= OnThreadException;
            mHost.Dispose();
        }

        private void OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            mErrors.Add(e.Exception);
        }

        /// <summary>
        /// Reads a private instance field by name; a wrong name makes GetField return null and
        /// GetValue then throws, failing the test.
        /// </summary>
        private static T F<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// PerformClick runs the handler synchronously, so a button that opens a modal dialog
        /// returns only after that dialog has closed.
        /// </summary>
        private static void Click(object o, string button)
        {
            F<Button>(o, button).PerformClick();
        }

        /// <summary>
        /// Name and Content both come from the text, so the names in mSent identify which item was
        /// sent.
        /// </summary>
        private static CommonData Item(string text, emViewFormat format = emViewFormat.Text)
        {
            CommonData data = new CommonData();
            data.Name = text;
            data.Format = format;
            data.Content = CommonData.GetBytesFromTextString(text, "");
            return data;
        }

        /// <summary>
        /// Pumps messages while polling, so UI timers and posted calls keep running; on timeout it
        /// just returns and leaves the asserts to fail. Wait(() =&gt; false, 100) simply pumps for
        /// 100 ms.
        /// </summary>
        private static void Wait(Func<bool> condition, int ms = 3000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Items go into the config's SendDataList in argument order; the control is placed on the
        /// shown host before Config and Init are set, and sending is enabled with every send
        /// recorded.
        /// </summary>
        private ctlSendDataList Create(params BaseData[] items)
        {
            Configuration config = new Configuration();
            foreach (BaseData item in items)
                config.SendDataList.AppendItem(item);
            ctlSendDataList ctl = new ctlSendDataList();
            ctl.Dock = DockStyle.Fill;
            mHost.Controls.Add(ctl);
            mHost.Show();
            ctl.Config = config;
            ctl.Init(null);
            ctl.IsSendEnable = true;
            ctl.SendClicked += (s, e) =>
            {
                mSent.Add(e.Data.Name);
                mSentTimes.Add(DateTime.Now);
            };
            return ctl;
        }

        private static ListView List(ctlSendDataList ctl)
        {
            return F<ListView>(ctl, "sendDataList");
        }

        /// <summary>
        /// DoEvents lets the selection change be handled before the next click reads it.
        /// </summary>
        private static void Select(ctlSendDataList ctl, int index)
        {
            List(ctl).Items[index].Selected = true;
            Application.DoEvents();
        }

        [Fact]
        public void SendItemSendsTheSelectedItem()
        {
            ctlSendDataList ctl = Create(Item("one"), Item("two"));
            Select(ctl, 1);
            Click(ctl, "btnSendItem");
            // With "two" selected, only that item is sent.
            Assert.Equal(new[] { "two" }, mSent);
        }

        [Fact]
        public void SendAndGoNextMovesOnAndWrapsWithLoop()
        {
            ctlSendDataList ctl = Create(Item("one"), Item("two"));
            Select(ctl, 0);
            Click(ctl, "btnSendAndGoNext");
            Click(ctl, "btnSendAndGoNext");
            // Two clicks send "one" then "two"; without Loop the selection stays on the last item,
            // index 1.
            Assert.Equal(1, HelpFunction.GetSingleSelectId(List(ctl)));
            F<CheckBox>(ctl, "chkLoop").Checked = true;
            Click(ctl, "btnSendAndGoNext");
            Assert.Equal(new[] { "one", "two", "two" }, mSent);
            // With Loop on, sending from the last item wraps the selection back to index 0.
            Assert.Equal(0, HelpFunction.GetSingleSelectId(List(ctl)));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void StepTimerWaitsTheWaitItemsPeriodAndSendsEachItemOnce(bool firstSelected)
        {
            CommonData wait = Item("wait", emViewFormat.WaitPeriod);
            wait.WaitInfo.WaitPeriodInMilliSeconds = 300;
            ctlSendDataList ctl = Create(Item("one"), wait, Item("two"));
            // Sets the first unit choice so the wait item's period is what spaces the sends.
            F<ComboBox>(ctl, "cmbIntervalUnit").SelectedIndex = 0;
            // With none selected, the run starts at the first item.
            if (firstSelected)
                Select(ctl, 0);
            Click(ctl, "btnStartTimer");
            // The button text going back to "Start" marks the end of the run; the extra 100 ms
            // pump then catches any late second send.
            Wait(() => F<Button>(ctl, "btnStartTimer").Text == "Start");
            Wait(() => false, 100);
            Assert.Equal(new[] { "one", "two" }, mSent);
            // The wait item is never sent itself; 290 rather than 300 leaves slack for timer and
            // clock resolution.
            Assert.True((mSentTimes[1] - mSentTimes[0]).TotalMilliseconds >= 290);
        }

        [Fact]
        public void LinkItemOpensThePortAndSendFileItemGoesToOnCommandItem()
        {
            TcpClientData link = new TcpClientData();
            SendFileCmd file = new SendFileCmd("data.bin");
            ctlSendDataList ctl = Create(link, file, Item("last"));
            LinkData opened = null;
            List<CommandData> commands = new List<CommandData>();
            ctl.OnOpenPort = data => opened = data;
            ctl.OnCommandItem = data => commands.Add(data);
            // A link item opens its port even while sending is off.
            ctl.IsSendEnable = false;
            Select(ctl, 0);
            Click(ctl, "btnSendItem");
            Assert.Same(link, opened);
            // The step run passes the send-file item on and goes on to the next item.
            ctl.IsSendEnable = true;
            F<ComboBox>(ctl, "cmbIntervalUnit").SelectedIndex = 0;
            Select(ctl, 1);
            Click(ctl, "btnStartTimer");
            // Stops at the first send or the first error, whichever comes first.
            Wait(() => mSent.Count > 0 || mErrors.Count > 0);
            Assert.Empty(mErrors);
            Assert.Equal(new CommandData[] { file }, commands);
            // The send-file item goes to OnCommandItem, not SendClicked, and the run still reaches
            // "last".
            Assert.Equal(new[] { "last" }, mSent);
        }

        [Fact]
        public void NewPageSavesToSdsAndLoadsBackIntoANewTab()
        {
            // A unique folder is made current, so the page save writes Page1.sds where the test
            // looks for it.
            string folder = Path.Combine(Path.GetTempPath(), "sendlist" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string oldDir = Environment.CurrentDirectory;
            try
            {
                Environment.CurrentDirectory = folder;
                ctlSendDataList ctl = Create(Item("first"));
                // Queued before the click, because btnNewPage blocks in frmAddPage until this
                // answer closes it.
                mDialogs.Enqueue(new KeyValuePair<Type, Action<Form>>(typeof(frmAddPage), form =>
                {
                    ((frmAddPage)form).PageName = "Page1";
                    form.DialogResult = DialogResult.OK;
                }));
                Click(ctl, "btnNewPage");
                TabControl tabs = F<TabControl>(ctl, "tabCtrlPage");
                // The original tab plus the new page; the next AddItem lands on the new page.
                Assert.Equal(2, tabs.TabCount);
                ctl.AddItem(Item("paged"));
                Click(ctl, "btnSaveAllPage");
                string path = Path.Combine(folder, "Page1.sds");
                Assert.True(File.Exists(path));

                DataObject drop = new DataObject(DataFormats.FileDrop, new string[] { path });
                // A real drag cannot be simulated, so the private drop handler is called with the
                // list view as sender and a file-drop payload.
                MethodInfo dragDrop = typeof(ctlSendDataList).GetMethod("sendDataList_DragDrop", BindingFlags.NonPublic | BindingFlags.Instance);
                dragDrop.Invoke(ctl, new object[] { List(ctl), new DragEventArgs(drop, 0, 0, 0, DragDropEffects.Link, DragDropEffects.Link) });
                // Loading the file opens a third tab and selects it, and the list then shows only
                // that page's single item.
                Assert.Equal(3, tabs.TabCount);
                Assert.Equal(2, tabs.SelectedIndex);
                Assert.EndsWith("Page1.sds", tabs.SelectedTab.Text);
                Assert.Single(List(ctl).Items);
                Assert.Equal("paged", List(ctl).Items[0].Text);
            }
            finally
            {
                // Restored before the delete, because Windows does not delete a folder that is the
                // current directory of a running process.
                Environment.CurrentDirectory = oldDir;
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ListEditorChangesReachThePageOnOkOnly()
        {
            ctlSendDataList ctl = Create(Item("one"), Item("two"));
            Configuration config = ctl.Config;
            // OK: move "two" up and add a UDP link item through the link dialog.
            mDialogs.Enqueue(new KeyValuePair<Type, Action<Form>>(typeof(frmSendDataList), form =>
            {
                F<ListView>(form, "lvData").Items[1].Selected = true;
                Click(form, "btnUp");
                Click(form, "btnAddLink");
                Click(form, "btnOK");
            }));
            // Answered while the list editor's action is still blocked in Click(btnAddLink); queue
            // order follows this nesting, with the outer dialog first.
            mDialogs.Enqueue(new KeyValuePair<Type, Action<Form>>(typeof(frmLinkSetting), form =>
            {
                // The asserts below expect this choice to produce a UdpData item.
                F<ComboBox>(form, "cmbType").SelectedIndex = 2;
                F<TextBox>(form, "txtUdpIp").Text = "127.0.0.1";
                F<NumericUpDown>(form, "numUdpOutPort").Value = 4321;
                Click(form, "btnOK");
            }));
            Click(ctl, "btnEditList");
            BaseList list = config.SendDataList;
            Assert.Equal(3, list.GetItemCount());
            // After OK, "two" has moved to the top and the new link item is at index 1.
            Assert.Equal("two", ((CommonData)list.GetItem(0)).Name);
            UdpData udp = Assert.IsType<UdpData>(list.GetItem(1));
            Assert.Equal(4321, udp.OutPort);
            Assert.Equal(3, List(ctl).Items.Count);

            // Cancel: a delete does not reach the page.
            mDialogs.Enqueue(new KeyValuePair<Type, Action<Form>>(typeof(frmSendDataList), form =>
            {
                F<ListView>(form, "lvData").Items[0].Selected = true;
                Click(form, "btnDelete");
                Click(form, "btnCancel");
            }));
            Click(ctl, "btnEditList");
            // Cancel keeps the very same list object with all three items, so the deleted item is
            // still there.
            Assert.Same(list, config.SendDataList);
            Assert.Equal(3, config.SendDataList.GetItemCount());
            Assert.Empty(mErrors);
        }

        [Fact]
        public void EditItemChangesTheItemThroughTheDataEditor()
        {
            CommonData item = Item("AB");
            ctlSendDataList ctl = Create(new TcpClientData(), item);
            string converted = null;
            bool openAfterBadInput = false;
            mDialogs.Enqueue(new KeyValuePair<Type, Action<Form>>(typeof(frmDataEditor), form =>
            {
                // Switching to Hex re-renders the current content, so "AB" shows as "41 42".
                F<ComboBox>(form, "cmbFormat").SelectedIndex = (int)emViewFormat.Hex;
                TextBox content = F<TextBox>(form, "txtContent");
                converted = content.Text;
                content.Text = "41 4G";
                Click(form, "btnOK");
                // Invalid hex keeps the editor open, leaving DialogResult at None.
                openAfterBadInput = form.DialogResult == DialogResult.None;
                content.Text = "41 0D";
                F<TextBox>(form, "txtName").Text = "renamed";
                Click(form, "btnOK");
            }));
            // Edit Item on a link item opens no data editor.
            Select(ctl, 0);
            // The link item at index 0 opens no editor, so the queued answer is still waiting when
            // item 1 is edited.
            F<ContextMenuStrip>(ctl, "listPopMenu").Items["popEditItem"].PerformClick();
            Select(ctl, 1);
            F<ContextMenuStrip>(ctl, "listPopMenu").Items["popEditItem"].PerformClick();
            Assert.Equal("41 42", converted);
            Assert.True(openAfterBadInput);
            // The editor changes the item in place rather than replacing it in the list.
            Assert.Same(item, ctl.Config.SendDataList.GetItem(1));
            Assert.Equal(emViewFormat.Hex, item.Format);
            Assert.Equal(new byte[] { 0x41, 0x0D }, item.Content);
            Assert.Equal("renamed", List(ctl).Items[1].Text);
            Assert.Empty(mErrors);
        }
    }
}
