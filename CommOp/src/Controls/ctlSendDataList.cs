/*
 * A WinForms panel that shows tabbed pages of send items and sends the selected item once,
 * repeatedly at a fixed rate, or as a timed step run through the list. Tab 0 shows
 * mConfig.SendDataList, and each later tab shows an entry of TabDataList with a matching file tag
 * in FileTagList. A single DataListView serves every tab: whenever the selected tab changes,
 * RefreshListArea points its DataList at the right list through GetCurrentList. Every send path
 * ends in SendSelectedItem, which passes link items to OnOpenPort, file command items to
 * OnCommandItem and plain data to Send. The step run polls timerSend against mTimeForNextItem,
 * which CalcNextItemSendTime sets, while RefreshToolBar ties button state to IsSendEnable, the
 * selection and the step run.
 */
namespace CommOp.Controls
{
    using CommOp.Data;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// Most actions take the single selected row index and look up the item at that same index in
    /// the list behind the current tab, so rows and list items must stay in the same order.
    /// </summary>
    public class ctlSendDataList : CommOp.Controls.ctlBase
    {
        /// <summary>
        /// Backing field for IsSendEnable; a change to it also refreshes the toolbar.
        /// </summary>
        private bool mIsSendEnable;
        /// <summary>
        /// This view is shared by all tabs. Its DataList is swapped on each tab change and briefly
        /// during SaveAll, and InitSendDataList binds its ListView.
        /// </summary>
        private DataListView mDataListView = new DataListView();
        /// <summary>
        /// Earliest moment the step timer may advance to the next item. It stays MinValue until a
        /// run starts.
        /// </summary>
        private DateTime mTimeForNextItem = DateTime.MinValue;
        /// <summary>
        /// True while the repeat timer run is active. It decides whether btnSendRepeatly starts or
        /// stops a run.
        /// </summary>
        private bool mIsSending = false;
        /// <summary>
        /// Receives a copy of the selected plain item from CopyItemToInstance. When null, the copy
        /// does nothing.
        /// </summary>
        public ctlQuickSend QuickSendCtl;
        /// <summary>
        /// Receives SendFileCmd items from SendSelectedItem. When null, those items are skipped.
        /// </summary>
        public OnCommandData OnCommandItem;
        /// <summary>
        /// Receives LinkData items from SendSelectedItem, including when sending is disabled.
        /// </summary>
        public _OpenPortByDataHandler OnOpenPort;
        private IContainer components = null;
        private ListView sendDataList;
        private ColumnHeader listSendName;
        private ColumnHeader listFormat;
        private ColumnHeader listContent;
        private ColumnHeader columnHeader1;
        private TabControl tabCtrlPage;
        private Button btnLoadPage;
        private Button btnSendAndGoNext;
        private Button btnNewPage;
        private Button btnClosePage;
        private Button btnSaveAllPage;
        private Button btnSavePageAs;
        private Button btnSendItem;
        private Button btnEditList;
        private ContextMenuStrip listPopMenu;
        private ToolStripMenuItem popSendCurrent;
        private ToolStripMenuItem popSendDataSetting;
        private ToolStripMenuItem popCopyToInstance;
        private ToolStripMenuItem popSendAndGoNext;
        private ToolStripMenuItem popEditItem;
        private ToolTip toolTip;
        private GroupBox groupBox1;
        private Button btnStartTimer;
        private Label label1;
        private NumericUpDown txtInterval;
        /// <summary>
        /// Its Enabled flag also serves throughout the class as the "step run active" state.
        /// </summary>
        private Timer timerSend;
        private CheckBox chkLoop;
        private Button btnSendRepeatly;
        private NumericUpDown numRate;
        private Label label2;
        private GroupBox groupBox2;
        /// <summary>
        /// Repeats the selected item at the interval derived from numRate.
        /// </summary>
        private Timer timerRepeat;
        private ComboBox cmbIntervalUnit;
        private ImageList imageList1;
        private Panel panel1;
        private Panel panel2;

        /// <summary>
        /// Raised by RefreshListArea and again by the RefreshToolBar call inside it, so it fires
        /// twice per list refresh and once on each selection change.
        /// </summary>
        public event ctlSendDataList.SendListChangedHandler SendDataListChanged;

        public ctlSendDataList()
        {
            // No tabs exist yet; they are added when Init calls InitSendDataList.
            this.InitializeComponent();
        }

        /// <summary>
        /// Appends to the list currently shown in the view, which is the selected tab's list.
        /// </summary>
        public void AddItem(BaseData data)
        {
            this.mDataListView.AppendItem(data);
        }

        /// <summary>
        /// Copies the item strings into the sub-items by position, so the row needs at least as
        /// many sub-items as GetItemStrings returns.
        /// </summary>
        public void RefreshItem(ListViewItem item, BaseData data)
        {
            string[] itemStrings = data.GetItemStrings();
            for (int i = 0; i < itemStrings.Length; i++)
            {
                item.SubItems[i].Text = itemStrings[i];
            }
            // Selecting the row raises the list's selection events, which update the tooltip and
            // the toolbar.
            item.Selected = true;
        }

        /// <summary>
        /// Tab 0 is the fixed "Send Data List" page backed by mConfig.SendDataList. Tab i (i &gt;=
        /// 1) maps to TabDataList[i - 1] and FileTagList[i - 1], so every add or remove must keep
        /// the three collections in step.
        /// </summary>
        private void AddNewPage()
        {
            CommOp.Controls.frmAddPage form = new CommOp.Controls.frmAddPage();
            if (form.ShowDialog() == DialogResult.OK)
            {
                // Both lists are extended before SelectedIndex changes, because the change raises
                // SelectedIndexChanged, which reads TabDataList for the new tab.
                BaseList list = new BaseList();
                this.tabCtrlPage.TabPages.Add(form.PageName);
                base.mConfig.TabDataList.Add(list);
                // A new page has only a bare file name as its tag, for example "Page1" becomes
                // "Page1.sds". Names already ending in .sds or .txt are kept as they are.
                base.mConfig.FileTagList.Add(this.TrimSendDataFileName(form.PageName));
                this.tabCtrlPage.SelectedIndex = this.tabCtrlPage.TabPages.Count - 1;
            }
        }

        /// <summary>
        /// For example, "a.txt" is kept, while "a.dat" becomes "a.dat.sds".
        /// </summary>
        public string TrimSendDataFileName(string str)
        {
            string fileName = str;
            if (!this.IsSendDataFileName(str))
            {
                fileName += ".sds";
            }
            return fileName;
        }

        /// <summary>
        /// The extension test is case-sensitive, so "list.SDS" does not match and would get ".sds"
        /// appended.
        /// </summary>
        private bool IsSendDataFileName(string str)
        {
            // Path.GetExtension includes the leading dot, so "a.sds" gives ".sds".
            return (Path.GetExtension(str) == ".sds") || (Path.GetExtension(str) == ".txt");
        }

        /// <summary>
        /// The view is not refilled here directly. Selecting the new last tab always changes the
        /// index, which raises SelectedIndexChanged and so calls RefreshListArea.
        /// </summary>
        private void AddPageFromFile(string filename)
        {
            BaseList list = new BaseList();
            if (list.LoadFromFile(filename))
            {
                // The list and its tag are added before the tab, for the same reason as in
                // AddNewPage. Nothing is added when loading fails.
                base.mConfig.TabDataList.Add(list);
                // Passing the path through ProcessPath stores files under the program folder in
                // relative form.
                string fileTag = ProcessPath(filename);
                base.mConfig.FileTagList.Add(fileTag);
                // The tab title is the text after the last backslash. A name without one gives
                // LastIndexOf -1, so the whole string is used.
                string tabTitle = filename.Substring(filename.LastIndexOf(@"\") + 1);
                this.tabCtrlPage.TabPages.Add(tabTitle);
                this.tabCtrlPage.SelectedIndex = this.tabCtrlPage.TabPages.Count - 1;
            }
            else
            {
                // When loading fails, mConfig and the tabs stay unchanged.
                MessageBox.Show("Load File Failed. \nCorrupt file content!", "Comm Operator", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Paths under the program folder are stored relative to Application.StartupPath. Other
        /// paths are kept as given.
        /// </summary>
        private string ProcessPath(string path)
        {
            if (HelpFunction.IsUnderCommOpFolder(path))
            {
                string startupPath = Application.StartupPath;
                path = HelpFunction.GetRelativePath(startupPath, path);
            }
            return path;
        }

        /// <summary>
        /// Removes the tab and its list and tag at index minus one, which keeps the three
        /// collections aligned.
        /// </summary>
        private void btnClosePage_Click(object sender, EventArgs e)
        {
            int selectedIndex = this.tabCtrlPage.SelectedIndex;
            // Tab 0 cannot be closed.
            if (selectedIndex != 0)
            {
                this.tabCtrlPage.TabPages.RemoveAt(selectedIndex);
                base.mConfig.TabDataList.RemoveAt(selectedIndex - 1);
                base.mConfig.FileTagList.RemoveAt(selectedIndex - 1);
                // When the last tab is closed, selection moves to the one before it. For example,
                // with tabs 0, 1 and 2, closing 2 leaves TabCount 2, so tab 1 is selected.
                if (this.tabCtrlPage.TabCount == selectedIndex)
                {
                    selectedIndex--;
                }
                if (selectedIndex > -1)
                {
                    this.tabCtrlPage.SelectedIndex = selectedIndex;
                }
            }
        }

        /// <summary>
        /// Returns true only when a plain data item was sent. Link items open a port and
        /// SendFileCmd items go to OnCommandItem; both return false. Wait items are never sent.
        /// </summary>
        private bool SendSelectedItem()
        {
            bool sent = false;
            // GetSingleSelectId gives -1 when no row is selected. The count check protects against
            // a row that has no matching list item.
            int id = HelpFunction.GetSingleSelectId(this.sendDataList);
            if ((id != -1) && (id < this.mDataListView.DataList.GetItemCount()))
            {
                BaseData data = this.mDataListView.DataList.GetItem(id);
                // Link items are tested first, then SendFileCmd, then CommonData, so the order of
                // these branches decides which handler gets an item.
                if (data is LinkData)
                {
                    if (this.OnOpenPort != null)
                    {
                        this.OnOpenPort(data as LinkData);
                    }
                }
                else if (data is SendFileCmd)
                {
                    if (this.OnCommandItem != null)
                    {
                        this.OnCommandItem(data as CommandData);
                    }
                }
                else if (data is CommonData)
                {
                    CommonData commonData = data as CommonData;
                    // Wait items are not sent. CalcNextItemSendTime applies their delay instead.
                    if ((commonData.Format != emViewFormat.WaitPeriod) && (commonData.Format != emViewFormat.WaitTime))
                    {
                        this.Send(this, new SendDataEventArgs(commonData));
                        sent = true;
                    }
                }
            }
            return sent;
        }

        /// <summary>
        /// Sends the selected item, then moves the selection on. At the last item it wraps to 0
        /// when Loop is checked. Otherwise the selection stays on the last item and a running step
        /// timer is stopped.
        /// </summary>
        public bool SendAndGoNext()
        {
            bool sent = false;
            // While sending is disabled, this returns false and leaves the selection unchanged,
            // whatever the item type.
            if (!this.IsSendEnable)
            {
                return sent;
            }
            int singleSelectId = HelpFunction.GetSingleSelectId(this.sendDataList);
            if (singleSelectId == -1)
            {
                return sent;
            }
            // The return value reports only the send. The selection moves on below regardless of
            // that result.
            sent = this.SendSelectedItem();
            if (singleSelectId != (this.sendDataList.Items.Count - 1))
            {
                singleSelectId++;
            }
            else if (this.chkLoop.Checked)
            {
                singleSelectId = 0;
            }
            else if (this.timerSend.Enabled)
            {
                // ToggleTime stops the run and also refreshes the toolbar, which unlocks the list.
                this.ToggleTime();
            }
            // For example, with three items and row 2 selected, Loop off reselects row 2, while
            // Loop on selects row 0.
            this.sendDataList.Items[singleSelectId].Selected = true;
            this.sendDataList.EnsureVisible(singleSelectId);
            return sent;
        }

        private void CopyItemToInstance()
        {
            int singleSelectId = HelpFunction.GetSingleSelectId(this.sendDataList);
            if ((singleSelectId != -1) && (singleSelectId < this.mDataListView.DataList.GetItemCount()))
            {
                // Only CommonData items can be copied; other item types are ignored.
                if (this.QuickSendCtl != null && this.mDataListView.DataList.GetItem(singleSelectId) is CommonData)
                {
                    // A copy is handed over so that edits in the quick send editor leave the list
                    // item unchanged.
                    this.QuickSendCtl.Data = (CommonData) this.mDataListView.DataList.GetItem(singleSelectId).Copy();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void EditItem()
        {
            int singleSelectId = HelpFunction.GetSingleSelectId(this.sendDataList);
            // Only CommonData items open the editor.
            if ((singleSelectId != -1) && (this.mDataListView.DataList.GetItem(singleSelectId) is CommonData))
            {
                CommOp.Data.CommonData data = (CommOp.Data.CommonData) this.mDataListView.DataList.GetItem(singleSelectId);
                CommOp.Controls.frmDataEditor editor = new CommOp.Controls.frmDataEditor(data, base.mConfig);
                if (editor.ShowDialog() == DialogResult.OK)
                {
                    // The item instance given to the editor is the one written back, and its row
                    // text is refreshed from it.
                    this.mDataListView.DataList.ReplaceItem(singleSelectId, data);
                    this.RefreshItem(this.sendDataList.Items[singleSelectId], data);
                    this.sendDataList.EnsureVisible(singleSelectId);
                }
            }
        }

        public void Save()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.InitialDirectory = Config.DefaultSendDataListFolder;
            dialog.Filter = "Send Data Setting files (*.sds)|*.sds|All files (*.*)|*.*";
            dialog.FilterIndex = 0;
            dialog.RestoreDirectory = true;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                string fileName = dialog.FileName;
                // Writes the list that is in the view, which is the selected tab's list, including
                // tab 0.
                this.mDataListView.SaveToFile(fileName);
                // Tab 0 is written to the file but keeps no file tag, so only other tabs get a new
                // title and tag.
                if (this.tabCtrlPage.SelectedIndex != 0)
                {
                    // The title drops the start folder prefix. A file saved in another folder
                    // shows its full path as the title. The tag stores the absolute path, not the
                    // ProcessPath form.
                    string folderPrefix = dialog.InitialDirectory + @"\";
                    this.tabCtrlPage.SelectedTab.Text = dialog.FileName.Replace(folderPrefix, string.Empty);
                    if (this.tabCtrlPage.SelectedIndex > 0)
                    {
                        base.mConfig.FileTagList[this.tabCtrlPage.SelectedIndex - 1] = fileName;
                    }
                }
            }
        }

        /// <summary>
        /// Reuses the one DataListView to write each file page. It swaps in each page's list in
        /// turn, then restores the current tab's list. Tab 0 is not written.
        /// </summary>
        public void SaveAll()
        {
            // Tab i writes its list to its stored tag at index i - 1, so a tag may be a relative
            // path produced by ProcessPath.
            for (int i = 1; i < this.tabCtrlPage.TabPages.Count; i++)
            {
                string path = (string) base.mConfig.FileTagList[i - 1];
                string fileName = Path.GetFileName(path);
                this.mDataListView.DataList = (BaseList) base.mConfig.TabDataList[i - 1];
                this.mDataListView.SaveToFile(path);
                // The title becomes the bare file name; for example, the tag "lists\a.sds" gives
                // "a.sds".
                this.tabCtrlPage.TabPages[i].Text = fileName;
            }
            // Points the view back at the selected tab's list after the loop has swapped it.
            this.mDataListView.DataList = this.GetCurrentList();
        }

        public void EditSendDataList()
        {
            // The dialog edits a copy, so Cancel leaves the stored list untouched. The view is
            // refreshed either way.
            BaseList list = this.mDataListView.DataList.Copy();
            // The dialog title names the tab, except for tab 0.
            CommOp.Controls.frmSendDataList form = new CommOp.Controls.frmSendDataList(list, base.mConfig);
            if (this.tabCtrlPage.SelectedIndex == 0)
            {
                form.Text = "Send Data List";
            }
            else
            {
                form.Text = "Send Data List - " + this.tabCtrlPage.SelectedTab.Text;
            }
            if (form.ShowDialog() == DialogResult.OK)
            {
                if (this.tabCtrlPage.SelectedIndex == 0)
                {
                    // On OK, the stored list object is replaced by the edited copy, and the view
                    // is then re-pointed by RefreshListArea.
                    base.mConfig.SendDataList = list;
                }
                else
                {
                    base.mConfig.TabDataList[this.tabCtrlPage.SelectedIndex - 1] = list;
                }
            }
            this.RefreshListArea();
        }

        public void RefreshListArea()
        {
            // Called on every tab switch and after list edits. Apart from SaveAll, this is where
            // the view is re-pointed to another list.
            this.mDataListView.UpdateColumnWidth();
            this.btnClosePage.Enabled = this.tabCtrlPage.SelectedIndex != 0;
            this.mDataListView.DataList = this.GetCurrentList();
            // FillList rebuilds the rows from the list that was just set.
            this.mDataListView.FillList();
            if (this.SendDataListChanged != null)
            {
                this.SendDataListChanged(this, new EventArgs());
            }
            this.RefreshToolBar();
        }

        private void RefreshToolBar()
        {
            // Send buttons need a selection, sending enabled, a non-empty list and no step run.
            int selectedIndex = (this.sendDataList.SelectedIndices.Count > 0) ? this.sendDataList.SelectedIndices[0] : -1;
            bool hasItems = this.sendDataList.Items.Count > 0;
            bool hasSelection = selectedIndex != -1;
            bool isTimerRunning = this.timerSend.Enabled;
            bool canSend = hasSelection && this.IsSendEnable && hasItems && !isTimerRunning;
            this.btnSendItem.Enabled = canSend;
            this.btnSendRepeatly.Enabled = canSend;
            this.btnSendAndGoNext.Enabled = canSend;
            bool isLinkSelected = false;
            if (hasSelection)
            {
                BaseData data = this.mDataListView.DataList.GetItem(selectedIndex);
                if (data is LinkData)
                {
                    isLinkSelected = true;
                }
            }
            // A link item keeps Send and Send & Go Next usable even while sending is disabled,
            // since it opens a port rather than sending data.
            if (isLinkSelected)
            {
                this.btnSendItem.Enabled = true;
                this.btnSendAndGoNext.Enabled = true;
            }
            // The step timer needs at least one item, because ToggleTime selects Items[0] when
            // nothing is selected.
            this.btnStartTimer.Enabled = (this.IsSendEnable || isLinkSelected) && hasItems;
            if (this.SendDataListChanged != null)
            {
                this.SendDataListChanged(this, new EventArgs());
            }
            // While the step timer runs, paging, editing and the list itself are locked, so the
            // list cannot change under the run.
            this.tabCtrlPage.Enabled = !this.timerSend.Enabled;
            this.btnEditList.Enabled = !this.timerSend.Enabled;
            this.btnNewPage.Enabled = !this.timerSend.Enabled;
            this.btnLoadPage.Enabled = !this.timerSend.Enabled;
            this.btnSaveAllPage.Enabled = !this.timerSend.Enabled;
            this.btnSavePageAs.Enabled = !this.timerSend.Enabled;
            this.btnClosePage.Enabled = !this.timerSend.Enabled;
            this.sendDataList.Enabled = !this.timerSend.Enabled;
        }

        /// <summary>
        /// Same advance rule as SendAndGoNext, without sending.
        /// </summary>
        private void GoToNext()
        {
            // The tick calls this before sending, so each tick sends the item after the one the
            // previous tick left selected.
            int singleSelectId = HelpFunction.GetSingleSelectId(this.sendDataList);
            if (singleSelectId != -1)
            {
                if (singleSelectId != (this.sendDataList.Items.Count - 1))
                {
                    singleSelectId++;
                }
                else if (this.chkLoop.Checked)
                {
                    singleSelectId = 0;
                }
                else if (this.timerSend.Enabled)
                {
                    this.ToggleTime();
                }
                this.sendDataList.Items[singleSelectId].Selected = true;
                this.sendDataList.EnsureVisible(singleSelectId);
            }
        }

        private void InitSendDataList(bool resize)
        {
            // Binds the shared view to this control's ListView before any fill.
            this.mDataListView.ListView = this.sendDataList;
            // Tab 0 is added first so that tab i lines up with tag i - 1 in the loop below.
            this.tabCtrlPage.TabPages.Add("Send Data List");
            for (int i = 0; i < base.mConfig.FileTagList.Count; i++)
            {
                string title = base.mConfig.FileTagList[i].ToString();
                // Titles are rebuilt from the stored tags, showing only the part after the last
                // backslash.
                title = title.Substring(title.LastIndexOf(@"\") + 1);
                this.tabCtrlPage.TabPages.Add(title);
            }
            // Fills the view explicitly instead of waiting for a selection change.
            this.RefreshListArea();
        }

        /// <summary>
        /// Side effect: mTimeForNextItem is set to now, so the next step tick acts at once.
        /// </summary>
        private bool IsConnectionCommandSelected()
        {
            int singleSelectId = HelpFunction.GetSingleSelectId(this.sendDataList);
            if ((singleSelectId != -1) && (singleSelectId < this.mDataListView.DataList.GetItemCount()))
            {
                this.mTimeForNextItem = DateTime.Now;
                BaseData data = this.mDataListView.DataList.GetItem(singleSelectId);
                if (data is LinkData)
                {
                    return true;
                }
            }
            return false;
        }

        private void LoadSendDataFromFile()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.InitialDirectory = Config.DefaultSendDataListFolder;
            // This dialog offers more file types than drag and drop, which accepts only .sds and
            // .txt.
            dialog.Filter = "Send Data Setting files (*.sds)|*.sds|Comm Op Pal(*.cop)|*.cop|Text Files(*.txt)|*.txt|Hex Files(*.hex)|*.hex|Decimal Files(*.dec)|*.dec|All files (*.*)|*.*";
            dialog.FilterIndex = 0;
            dialog.RestoreDirectory = true;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                this.AddPageFromFile(dialog.FileName);
                // Redraws the rows after loading. After a failed load, this redraws the current
                // tab.
                this.mDataListView.FillList();
            }
        }

        public override void OnLinkStatusChanged(object sender, LinkStatusChangeEventArgs e)
        {
            // A lost link stops both timers. The exception is a step run whose selected item is a
            // connection item; that run keeps going so it can reopen the port.
            if ((e.Status != LinkStatus.Connected) && !(this.timerSend.Enabled && this.IsConnectionCommandSelected()))
            {
                this.StopSendingRepeatedly();
                // Unlike ToggleTime, this only disables the timer and resets the button text. It
                // does not re-enable the interval controls or refresh the toolbar.
                this.timerSend.Enabled = false;
                this.btnStartTimer.Text = "Start";
            }
        }

        public override void Init(BaseData data)
        {
            // Any failure is swallowed, and the settings after the failing step keep their
            // defaults. Each assignment also raises the matching change handler, which writes the
            // same value back into Options.
            try
            {
                base.Init(data);
                this.chkLoop.Checked = base.mConfig.Options.IsSendListLoop;
                // InitSendDataList builds the tabs from mConfig.FileTagList and fills the view.
                this.InitSendDataList(true);
                this.numRate.Value = base.mConfig.Options.SendListRepeatRate;
                this.txtInterval.Value = base.mConfig.Options.SendListInterval;
                // A stored unit outside 0 to 2 makes ComboBox.SelectedIndex throw, and the catch
                // below absorbs it.
                this.cmbIntervalUnit.SelectedIndex = base.mConfig.Options.SendListIntervalUnit;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the controls and wires every event. A double click on the list and the F7 context
        /// item both run btnSendItem_Click, and F8 runs Send and Go Next. txtInterval accepts 1 to
        /// 1000 and numRate starts at 1. The list shows state images 0 and 1 from imageList1 and
        /// accepts dropped files. Tabs are added later by InitSendDataList, not here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager manager = new ComponentResourceManager(typeof(ctlSendDataList));
            this.sendDataList = new ListView();
            this.listSendName = new ColumnHeader();
            this.listFormat = new ColumnHeader();
            this.listContent = new ColumnHeader();
            this.columnHeader1 = new ColumnHeader();
            this.listPopMenu = new ContextMenuStrip(this.components);
            this.popSendCurrent = new ToolStripMenuItem();
            this.popSendDataSetting = new ToolStripMenuItem();
            this.popCopyToInstance = new ToolStripMenuItem();
            this.popSendAndGoNext = new ToolStripMenuItem();
            this.popEditItem = new ToolStripMenuItem();
            this.imageList1 = new ImageList(this.components);
            this.tabCtrlPage = new TabControl();
            this.btnEditList = new Button();
            this.groupBox2 = new GroupBox();
            this.label2 = new Label();
            this.btnSendRepeatly = new Button();
            this.numRate = new NumericUpDown();
            this.btnSaveAllPage = new Button();
            this.btnClosePage = new Button();
            this.btnSavePageAs = new Button();
            this.btnLoadPage = new Button();
            this.btnNewPage = new Button();
            this.groupBox1 = new GroupBox();
            this.cmbIntervalUnit = new ComboBox();
            this.btnStartTimer = new Button();
            this.label1 = new Label();
            this.txtInterval = new NumericUpDown();
            this.chkLoop = new CheckBox();
            this.btnSendAndGoNext = new Button();
            this.btnSendItem = new Button();
            this.toolTip = new ToolTip(this.components);
            this.timerSend = new Timer(this.components);
            this.timerRepeat = new Timer(this.components);
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.listPopMenu.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((ISupportInitialize) this.numRate).BeginInit();
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize) this.txtInterval).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            base.SuspendLayout();
            this.sendDataList.AllowDrop = true;
            this.sendDataList.Columns.AddRange(new ColumnHeader[] { this.listSendName, this.listFormat, this.listContent, this.columnHeader1 });
            this.sendDataList.ContextMenuStrip = this.listPopMenu;
            this.sendDataList.Dock = DockStyle.Fill;
            this.sendDataList.FullRowSelect = true;
            this.sendDataList.GridLines = true;
            this.sendDataList.HideSelection = false;
            this.sendDataList.Location = new Point(0, 0x1c);
            this.sendDataList.MinimumSize = new Size(300, 150);
            this.sendDataList.MultiSelect = false;
            this.sendDataList.Name = "sendDataList";
            this.sendDataList.Size = new Size(0x16e, 0xce);
            this.sendDataList.StateImageList = this.imageList1;
            this.sendDataList.TabIndex = 2;
            this.sendDataList.UseCompatibleStateImageBehavior = false;
            this.sendDataList.View = View.Details;
            this.sendDataList.SelectedIndexChanged += new EventHandler(this.sendDataList_SelectedIndexChanged);
            this.sendDataList.DoubleClick += new EventHandler(this.btnSendItem_Click);
            this.sendDataList.DragDrop += new DragEventHandler(this.sendDataList_DragDrop);
            this.sendDataList.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.sendDataList_ItemSelectionChanged);
            this.sendDataList.DragEnter += new DragEventHandler(this.sendDataList_DragEnter);
            this.listSendName.Text = "Name";
            this.listSendName.Width = 90;
            this.listFormat.Text = "Type";
            this.listFormat.Width = 120;
            this.listContent.Text = "Content";
            this.listContent.Width = 0x129;
            this.columnHeader1.Text = "Comments";
            this.columnHeader1.Width = 0x151;
            this.listPopMenu.Items.AddRange(new ToolStripItem[] { this.popSendCurrent, this.popSendDataSetting, this.popCopyToInstance, this.popSendAndGoNext, this.popEditItem });
            this.listPopMenu.Name = "listPopMenu";
            this.listPopMenu.Size = new Size(200, 0x72);
            this.popSendCurrent.Name = "popSendCurrent";
            this.popSendCurrent.ShortcutKeyDisplayString = "F7";
            this.popSendCurrent.ShortcutKeys = Keys.F7;
            this.popSendCurrent.Size = new Size(0xc7, 0x16);
            this.popSendCurrent.Text = "&Send Current";
            this.popSendCurrent.Click += new EventHandler(this.btnSendItem_Click);
            this.popSendDataSetting.Name = "popSendDataSetting";
            this.popSendDataSetting.Size = new Size(0xc7, 0x16);
            this.popSendDataSetting.Text = "Edit Send &Data List";
            this.popSendDataSetting.Click += new EventHandler(this.btnEditList_Click);
            this.popCopyToInstance.Name = "popCopyToInstance";
            this.popCopyToInstance.Size = new Size(0xc7, 0x16);
            this.popCopyToInstance.Text = "&Copy to Quick Send Editor";
            this.popCopyToInstance.Click += new EventHandler(this.popCopyToInstance_Click);
            this.popSendAndGoNext.Name = "popSendAndGoNext";
            this.popSendAndGoNext.ShortcutKeyDisplayString = "F8";
            this.popSendAndGoNext.ShortcutKeys = Keys.F8;
            this.popSendAndGoNext.Size = new Size(0xc7, 0x16);
            this.popSendAndGoNext.Text = "Send and Go Next";
            this.popSendAndGoNext.Click += new EventHandler(this.btnSendAndGoNext_Click);
            this.popEditItem.Name = "popEditItem";
            this.popEditItem.Size = new Size(0xc7, 0x16);
            this.popEditItem.Text = "&Edit Item";
            this.popEditItem.Click += new EventHandler(this.popEditItem_Click);
            this.imageList1.ImageStream = (ImageListStreamer) manager.GetObject("imageList1.ImageStream");
            this.imageList1.TransparentColor = Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "notcurrentSend.bmp");
            this.imageList1.Images.SetKeyName(1, "currentSend.bmp");
            this.tabCtrlPage.Dock = DockStyle.Top;
            this.tabCtrlPage.Location = new Point(0, 0);
            this.tabCtrlPage.Name = "tabCtrlPage";
            this.tabCtrlPage.SelectedIndex = 0;
            this.tabCtrlPage.Size = new Size(0x16e, 0x1c);
            this.tabCtrlPage.TabIndex = 0;
            this.tabCtrlPage.DoubleClick += new EventHandler(this.tabCtrlPage_DoubleClick);
            this.tabCtrlPage.MouseDown += new MouseEventHandler(this.tabCtrlPage_MouseDown);
            this.tabCtrlPage.SelectedIndexChanged += new EventHandler(this.tabCtrlPage_SelectedIndexChanged);
            this.btnEditList.Location = new Point(0x85, 0x57);
            this.btnEditList.Name = "btnEditList";
            this.btnEditList.Size = new Size(0x3b, 0x17);
            this.btnEditList.TabIndex = 3;
            this.btnEditList.Text = "Edit";
            this.btnEditList.UseVisualStyleBackColor = true;
            this.btnEditList.Click += new EventHandler(this.btnEditList_Click);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.btnSendRepeatly);
            this.groupBox2.Controls.Add(this.numRate);
            this.groupBox2.Location = new Point(6, 0x3b);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(120, 0x43);
            this.groupBox2.TabIndex = 8;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Repeatedly";
            this.label2.AutoSize = true;
            this.label2.Location = new Point(4, 0x13);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x21, 13);
            this.label2.TabIndex = 15;
            this.label2.Text = "Rate:";
            this.btnSendRepeatly.Location = new Point(0x39, 0x23);
            this.btnSendRepeatly.Name = "btnSendRepeatly";
            this.btnSendRepeatly.Size = new Size(0x3b, 0x17);
            this.btnSendRepeatly.TabIndex = 1;
            this.btnSendRepeatly.Text = "Send";
            this.btnSendRepeatly.UseVisualStyleBackColor = true;
            this.btnSendRepeatly.Click += new EventHandler(this.btnSendRepeatly_Click);
            this.numRate.Location = new Point(7, 0x24);
            this.numRate.Name = "numRate";
            this.numRate.Size = new Size(0x30, 20);
            this.numRate.TabIndex = 0;
            int[] numArray3 = new int[4];
            numArray3[0] = 1;
            this.numRate.Value = new decimal(numArray3);
            this.numRate.ValueChanged += new EventHandler(this.numRate_ValueChanged);
            this.btnSaveAllPage.Location = new Point(0x85, 0xab);
            this.btnSaveAllPage.Name = "btnSaveAllPage";
            this.btnSaveAllPage.Size = new Size(0x3b, 0x17);
            this.btnSaveAllPage.TabIndex = 6;
            this.btnSaveAllPage.Text = "Save All";
            this.btnSaveAllPage.UseVisualStyleBackColor = true;
            this.btnSaveAllPage.Click += new EventHandler(this.btnSaveAllPage_Click);
            this.btnClosePage.Location = new Point(0x85, 199);
            this.btnClosePage.Name = "btnClosePage";
            this.btnClosePage.Size = new Size(0x3b, 0x17);
            this.btnClosePage.TabIndex = 7;
            this.btnClosePage.Text = "Close";
            this.btnClosePage.UseVisualStyleBackColor = true;
            this.btnClosePage.Click += new EventHandler(this.btnClosePage_Click);
            this.btnSavePageAs.Location = new Point(0x85, 0x8f);
            this.btnSavePageAs.Name = "btnSavePageAs";
            this.btnSavePageAs.Size = new Size(0x3b, 0x17);
            this.btnSavePageAs.TabIndex = 5;
            this.btnSavePageAs.Text = "Save As";
            this.btnSavePageAs.UseVisualStyleBackColor = true;
            this.btnSavePageAs.Click += new EventHandler(this.btnSavePageAs_Click);
            this.btnLoadPage.Location = new Point(0x85, 0x73);
            this.btnLoadPage.Name = "btnLoadPage";
            this.btnLoadPage.Size = new Size(0x3b, 0x17);
            this.btnLoadPage.TabIndex = 4;
            this.btnLoadPage.Text = "Load";
            this.btnLoadPage.UseVisualStyleBackColor = true;
            this.btnLoadPage.Click += new EventHandler(this.btnLoadPage_Click);
            this.btnNewPage.Location = new Point(0x85, 0x3b);
            this.btnNewPage.Name = "btnNewPage";
            this.btnNewPage.Size = new Size(0x3b, 0x17);
            this.btnNewPage.TabIndex = 2;
            this.btnNewPage.Text = "New";
            this.btnNewPage.UseVisualStyleBackColor = true;
            this.btnNewPage.Click += new EventHandler(this.btnNewPage_Click);
            this.groupBox1.Controls.Add(this.cmbIntervalUnit);
            this.groupBox1.Controls.Add(this.btnStartTimer);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtInterval);
            this.groupBox1.Controls.Add(this.chkLoop);
            this.groupBox1.Location = new Point(6, 0x84);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(120, 0x63);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Automatically";
            this.cmbIntervalUnit.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbIntervalUnit.FormattingEnabled = true;
            this.cmbIntervalUnit.Items.AddRange(new object[] { "ms", "sec", "min" });
            this.cmbIntervalUnit.Location = new Point(0x3a, 0x29);
            this.cmbIntervalUnit.Name = "cmbIntervalUnit";
            this.cmbIntervalUnit.Size = new Size(0x38, 0x15);
            this.cmbIntervalUnit.TabIndex = 1;
            this.cmbIntervalUnit.SelectedIndexChanged += new EventHandler(this.cmbIntervalUnit_SelectedIndexChanged);
            this.btnStartTimer.Location = new Point(0x38, 0x44);
            this.btnStartTimer.Name = "btnStartTimer";
            this.btnStartTimer.Size = new Size(0x3b, 0x17);
            this.btnStartTimer.TabIndex = 2;
            this.btnStartTimer.Text = "Start";
            this.btnStartTimer.UseVisualStyleBackColor = true;
            this.btnStartTimer.Click += new EventHandler(this.btnStartTimer_Click);
            this.label1.AutoSize = true;
            this.label1.Location = new Point(3, 0x15);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x2d, 13);
            this.label1.TabIndex = 13;
            this.label1.Text = "Interval:";
            this.txtInterval.Location = new Point(6, 0x29);
            int[] numArray5 = new int[4];
            numArray5[0] = 0x3e8;
            this.txtInterval.Maximum = new decimal(numArray5);
            int[] numArray6 = new int[4];
            numArray6[0] = 1;
            this.txtInterval.Minimum = new decimal(numArray6);
            this.txtInterval.Name = "txtInterval";
            this.txtInterval.Size = new Size(0x30, 20);
            this.txtInterval.TabIndex = 0;
            int[] numArray7 = new int[4];
            numArray7[0] = 1;
            this.txtInterval.Value = new decimal(numArray7);
            this.txtInterval.ValueChanged += new EventHandler(this.txtInterval_ValueChanged);
            this.chkLoop.AutoSize = true;
            this.chkLoop.Location = new Point(5, 0x48);
            this.chkLoop.Name = "chkLoop";
            this.chkLoop.Size = new Size(0x32, 0x11);
            this.chkLoop.TabIndex = 13;
            this.chkLoop.Text = "Loop";
            this.chkLoop.UseVisualStyleBackColor = true;
            this.chkLoop.CheckedChanged += new EventHandler(this.chkLoop_CheckedChanged);
            this.btnSendAndGoNext.Location = new Point(0x65, 30);
            this.btnSendAndGoNext.Name = "btnSendAndGoNext";
            this.btnSendAndGoNext.Size = new Size(0x5c, 0x17);
            this.btnSendAndGoNext.TabIndex = 1;
            this.btnSendAndGoNext.Text = "Send && Go Next";
            this.btnSendAndGoNext.UseVisualStyleBackColor = true;
            this.btnSendAndGoNext.Click += new EventHandler(this.btnSendAndGoNext_Click);
            this.btnSendItem.Location = new Point(3, 30);
            this.btnSendItem.Name = "btnSendItem";
            this.btnSendItem.Size = new Size(0x5c, 0x17);
            this.btnSendItem.TabIndex = 0;
            this.btnSendItem.Text = "Send Item";
            this.btnSendItem.UseVisualStyleBackColor = true;
            this.btnSendItem.Click += new EventHandler(this.btnSendItem_Click);
            this.timerSend.Tick += new EventHandler(this.timerSend_Tick);
            this.timerRepeat.Tick += new EventHandler(this.timerRepeat_Tick);
            this.panel1.Controls.Add(this.btnEditList);
            this.panel1.Controls.Add(this.btnSendItem);
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.btnSendAndGoNext);
            this.panel1.Controls.Add(this.btnSaveAllPage);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.btnClosePage);
            this.panel1.Controls.Add(this.btnNewPage);
            this.panel1.Controls.Add(this.btnSavePageAs);
            this.panel1.Controls.Add(this.btnLoadPage);
            this.panel1.Dock = DockStyle.Right;
            this.panel1.Location = new Point(0x16e, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(0xc3, 0xea);
            this.panel1.TabIndex = 0;
            this.panel2.Controls.Add(this.sendDataList);
            this.panel2.Controls.Add(this.tabCtrlPage);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Location = new Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(0x16e, 0xea);
            this.panel2.TabIndex = 5;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.panel2);
            base.Controls.Add(this.panel1);
            base.MinimumSize = new Size(430, 234);
            base.Name = "ctlSendDataList";
            base.Size = new Size(0x231, 0xea);
            this.listPopMenu.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((ISupportInitialize) this.numRate).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((ISupportInitialize) this.txtInterval).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Looks at the following item, wrapping to the first one whatever the Loop setting is.
        /// </summary>
        private BaseData GetNextItem(int id)
        {
            // With a single item, id 0 becomes 1, which equals the count, so the same item is
            // returned.
            id++;
            if (id == this.sendDataList.Items.Count)
            {
                id = 0;
            }
            return this.mDataListView.DataList.GetItem(id);
        }

        /// <summary>
        /// Sets when the step timer may act next. A link item, or a plain item followed by a plain
        /// or link item, waits one interval. A plain item followed by a wait item gives "now", so
        /// the wait item is reached at once and its own wait starts.
        /// </summary>
        private void CalcNextItemSendTime()
        {
            // The step tick calls this after each send, and ToggleTime calls it once at start.
            int singleSelectId = HelpFunction.GetSingleSelectId(this.sendDataList);
            if ((singleSelectId != -1) && (singleSelectId < this.mDataListView.DataList.GetItemCount()))
            {
                this.mTimeForNextItem = DateTime.Now;
                BaseData data = this.mDataListView.DataList.GetItem(singleSelectId);
                if (data is CommandData)
                {
                    // For example, an interval of 2 with unit "sec" gives now plus 2000 ms.
                    this.mTimeForNextItem = DateTime.Now.AddMilliseconds(this.GetIntervalInMilliseconds());
                }
                else
                {
                    // Every item that is not a CommandData is cast to CommonData, so any other
                    // type would throw InvalidCastException here.
                    CommonData current = (CommonData) data;
                    if ((current.Format != emViewFormat.WaitPeriod) && (current.Format != emViewFormat.WaitTime))
                    {
                        // GetNextItem wraps even with Loop off. At the last item, the next tick
                        // stops the run before this time is used.
                        BaseData nextData = this.GetNextItem(singleSelectId);
                        if (nextData is CommandData)
                        {
                            this.mTimeForNextItem = DateTime.Now.AddMilliseconds(this.GetIntervalInMilliseconds());
                        }
                        else
                        {
                            CommonData next = (CommonData) nextData;
                            if ((next.Format != emViewFormat.WaitPeriod) && (next.Format != emViewFormat.WaitTime))
                            {
                                this.mTimeForNextItem = DateTime.Now.AddMilliseconds(this.GetIntervalInMilliseconds());
                            }
                            else
                            {
                                this.mTimeForNextItem = DateTime.Now;
                            }
                        }
                    }
                    else if (current.Format == emViewFormat.WaitTime)
                    {
                        // WaitTime means that clock time today. For example, 14:30 gives Today
                        // plus 52200 s. A time already past lies in the past, so the next tick
                        // proceeds at once.
                        this.mTimeForNextItem = DateTime.Today.AddSeconds(current.WaitInfo.WaitToTime.TimeOfDay.TotalSeconds);
                    }
                    else if (current.Format == emViewFormat.WaitPeriod)
                    {
                        // WaitPeriod counts from now.
                        this.mTimeForNextItem = DateTime.Now.AddMilliseconds(current.WaitInfo.WaitPeriodInMilliSeconds);
                    }
                }
            }
        }

        private void ToggleTime()
        {
            // On start, the selected item is sent at once, and the next step time is worked out
            // from it.
            this.timerSend.Enabled = !this.timerSend.Enabled;
            // Selection defaults to the first item when none is chosen, so a run starts there.
            if (this.sendDataList.SelectedIndices.Count == 0)
            {
                // An empty list would make Items[0] throw; btnStartTimer stays disabled while the
                // list has no items.
                this.sendDataList.Items[0].Selected = true;
            }
            if (this.timerSend.Enabled)
            {
                this.mTimeForNextItem = DateTime.Now;
                // The send result is ignored; wait items simply send nothing.
                this.SendSelectedItem();
                this.CalcNextItemSendTime();
            }
            // The timer only polls every 10 ms; the real pacing comes from mTimeForNextItem.
            this.timerSend.Interval = 10;
            // The interval controls are locked while the run is active, because
            // GetIntervalInMilliseconds reads them on every step.
            this.txtInterval.Enabled = !this.timerSend.Enabled;
            this.cmbIntervalUnit.Enabled = !this.timerSend.Enabled;
            this.btnStartTimer.Text = this.timerSend.Enabled ? "Stop" : "Start";
            this.RefreshToolBar();
        }

        private void timerSend_Tick(object sender, EventArgs e)
        {
            // While sending is disabled, the run pauses without stopping the timer.
            // mTimeForNextItem is kept, so an overdue step fires as soon as sending is enabled
            // again.
            if (this.IsSendEnable)
            {
                int singleSelectId = HelpFunction.GetSingleSelectId(this.sendDataList);
                // At the last item without Loop, the run is stopped; that tick sends nothing more.
                if ((singleSelectId == (this.sendDataList.Items.Count - 1)) && !this.chkLoop.Checked)
                {
                    this.ToggleTime();
                    return;
                }
                // For example, with a 500 ms interval and 10 ms ticks, about 50 ticks pass before
                // the next item is sent.
                if (DateTime.Now >= this.mTimeForNextItem)
                {
                    this.GoToNext();
                    this.SendSelectedItem();
                    this.CalcNextItemSendTime();
                }
            }
        }

        /// <summary>
        /// Sends the same selected item on each tick until stopped; the selection does not move.
        /// </summary>
        private void timerRepeat_Tick(object sender, EventArgs e)
        {
            if (this.IsSendEnable)
            {
                this.SendSelectedItem();
            }
        }

        /// <summary>
        /// The same button both starts and stops a run, chosen by mIsSending.
        /// </summary>
        private void btnSendRepeatly_Click(object sender, EventArgs e)
        {
            if (this.mIsSending)
            {
                this.StopSendingRepeatedly();
            }
            else
            {
                this.StartSendingRepeatedly();
            }
        }

        protected void StartSendingRepeatedly()
        {
            // Nothing happens while sending is disabled, and mIsSending stays false.
            if (this.IsSendEnable)
            {
                int interval = 1;
                if (this.numRate.Value != decimal.Zero)
                {
                    // The rate is sends per second and uses integer division. For example, rate 4
                    // gives 250 ms and rate 3 gives 333 ms. Rate 0 falls back to 1 ms.
                    interval = 1000 / ((int) this.numRate.Value);
                }
                this.timerRepeat.Interval = interval;
                // The first send happens at once, not after the first interval.
                this.SendSelectedItem();
                // The timer is enabled only after the immediate first send.
                this.timerRepeat.Enabled = true;
                this.mIsSending = true;
                this.btnSendRepeatly.Text = "Stop";
            }
        }

        /// <summary>
        /// OnLinkStatusChanged also calls this when the link is lost.
        /// </summary>
        protected void StopSendingRepeatedly()
        {
            this.timerRepeat.Enabled = false;
            this.mIsSending = false;
            this.btnSendRepeatly.Text = "Send";
        }

        private void btnEditList_Click(object sender, EventArgs e)
        {
            this.EditSendDataList();
        }

        private void btnSaveAllPage_Click(object sender, EventArgs e)
        {
            this.SaveAll();
        }

        private void btnLoadPage_Click(object sender, EventArgs e)
        {
            this.LoadSendDataFromFile();
        }

        private void btnNewPage_Click(object sender, EventArgs e)
        {
            this.AddNewPage();
        }

        private void btnSavePageAs_Click(object sender, EventArgs e)
        {
            this.Save();
        }

        private void btnSendAndGoNext_Click(object sender, EventArgs e)
        {
            this.SendAndGoNext();
        }

        private void btnSendItem_Click(object sender, EventArgs e)
        {
            // A link item opens its port even when sending is disabled.
            int singleSelectId = (this.sendDataList.SelectedIndices.Count > 0) ? this.sendDataList.SelectedIndices[0] : -1;
            if (singleSelectId != -1)
            {
                BaseData data = this.mDataListView.DataList.GetItem(singleSelectId);
                if (data is LinkData)
                {
                    this.SendSelectedItem();
                    return;
                }
            }
            if (this.IsSendEnable)
            {
                // Non-link items are sent only while sending is enabled.
                this.SendSelectedItem();
            }
        }

        private void btnStartTimer_Click(object sender, EventArgs e)
        {
            this.ToggleTime();
        }

        private void popCopyToInstance_Click(object sender, EventArgs e)
        {
            this.CopyItemToInstance();
        }

        private void popEditItem_Click(object sender, EventArgs e)
        {
            this.EditItem();
        }

        /// <summary>
        /// The event also fires for deselected rows, which resets their image to 0.
        /// </summary>
        private void sendDataList_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // State image 1 marks the current item only while a step run is active. Every other
            // row shows image 0.
            if (e.IsSelected && this.timerSend.Enabled)
            {
                e.Item.StateImageIndex = 1;
            }
            else
            {
                e.Item.StateImageIndex = 0;
            }
        }

        private void tabCtrlPage_DoubleClick(object sender, EventArgs e)
        {
            this.EditSendDataList();
        }

        private void tabCtrlPage_MouseDown(object sender, MouseEventArgs e)
        {
            // A right click selects the tab under the pointer, searching each tab rectangle.
            if (e.Button == MouseButtons.Right)
            {
                Point point = new Point(e.X, e.Y);
                Rectangle rectangle = new Rectangle();
                int tabIndex = 0;
                // The loop stops at the first tab whose rectangle contains the click point.
                while (tabIndex < this.tabCtrlPage.TabCount)
                {
                    rectangle = this.tabCtrlPage.GetTabRect(tabIndex);
                    if (rectangle.Contains(point))
                    {
                        break;
                    }
                    tabIndex++;
                }
                this.tabCtrlPage.SelectedIndex = tabIndex;
            }
        }

        /// <summary>
        /// Switching tabs reloads the view from that tab's list.
        /// </summary>
        private void tabCtrlPage_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.RefreshListArea();
        }

        /// <summary>
        /// This handler and the three below write one control value straight into Options, so each
        /// change is stored in mConfig at once, including during Init.
        /// </summary>
        private void cmbIntervalUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            base.mConfig.Options.SendListIntervalUnit = this.cmbIntervalUnit.SelectedIndex;
        }

        private void numRate_ValueChanged(object sender, EventArgs e)
        {
            base.mConfig.Options.SendListRepeatRate = (int) this.numRate.Value;
        }

        private void txtInterval_ValueChanged(object sender, EventArgs e)
        {
            base.mConfig.Options.SendListInterval = (int) this.txtInterval.Value;
        }

        private void chkLoop_CheckedChanged(object sender, EventArgs e)
        {
            base.mConfig.Options.IsSendListLoop = this.chkLoop.Checked;
        }

        private void sendDataList_DragDrop(object sender, DragEventArgs e)
        {
            // Only .sds and .txt files become pages. Other dropped files are ignored without a
            // message.
            string[] fileNames = (string[]) e.Data.GetData(DataFormats.FileDrop, true);
            // Files are added in order. Each new page becomes selected in turn, so the last valid
            // file ends up selected.
            foreach (string fileName in fileNames)
            {
                if (this.IsSendDataFileName(fileName))
                {
                    this.AddPageFromFile(fileName);
                }
            }
        }

        private void sendDataList_DragEnter(object sender, DragEventArgs e)
        {
            // Any file drop is accepted here; the extension is filtered on drop.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Link;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void sendDataList_SelectedIndexChanged(object sender, EventArgs e)
        {
            int singleSelectId = HelpFunction.GetSingleSelectId(this.sendDataList);
            if (singleSelectId != -1)
            {
                // The tooltip shows the selected item's Comments and is cleared when no row is
                // selected.
                this.toolTip.SetToolTip(this.sendDataList, this.mDataListView.DataList.GetItem(singleSelectId).Comments);
            }
            else
            {
                this.toolTip.SetToolTip(this.sendDataList, string.Empty);
            }
            this.RefreshToolBar();
        }

        /// <summary>
        /// Tab 0 reads mConfig.SendDataList; other tabs read TabDataList shifted by one.
        /// </summary>
        public BaseList GetCurrentList()
        {
            BaseList dataList = null;
            if (this.tabCtrlPage.SelectedIndex == 0)
            {
                dataList = base.mConfig.SendDataList;
            }
            else
            {
                // The stored entry is cast to BaseList. Tab i reads entry i - 1.
                dataList = (BaseList) base.mConfig.TabDataList[this.tabCtrlPage.SelectedIndex - 1];
            }
            return dataList;
        }

        /// <summary>
        /// Unit index 0 is ms, 1 is seconds and 2 is minutes. For example, 5 in minutes gives
        /// 300000 ms. Any other index counts as seconds.
        /// </summary>
        private int GetIntervalInMilliseconds()
        {
            int multiplier = 1000;
            if (this.cmbIntervalUnit.SelectedIndex == 0)
            {
                multiplier = 1;
            }
            else if (this.cmbIntervalUnit.SelectedIndex == 2)
            {
                multiplier = 60000;
            }
            // At most 1000 times 60000 gives 60000000 ms, which is within int range.
            return (((int) this.txtInterval.Value) * multiplier);
        }

        /// <summary>
        /// Reads only the list view's selection, with no check against the data list.
        /// </summary>
        public bool HasDataSelected => 
            (this.sendDataList.SelectedIndices.Count > 0);

        /// <summary>
        /// Only file pages, not tab 0, count as savable.
        /// </summary>
        public bool IsSaveEnable =>
            (this.tabCtrlPage.SelectedIndex != 0);

        /// <summary>
        /// Other classes set this, and RefreshToolBar, the tick handlers and the send buttons all
        /// read it.
        /// </summary>
        public override bool IsSendEnable
        {
            get => 
                this.mIsSendEnable;
            set
            {
                // The toolbar is refreshed only when the value actually changes.
                if (this.mIsSendEnable != value)
                {
                    this.mIsSendEnable = value;
                    this.RefreshToolBar();
                }
            }
        }

        /// <summary>
        /// Gives the visible title of the selected tab, which for file pages is trimmed from the
        /// path.
        /// </summary>
        public string CurrentTabName =>
            this.tabCtrlPage.SelectedTab.Text;

        /// <summary>
        /// Signature of SendDataListChanged, which is always raised with an empty EventArgs.
        /// </summary>
        public delegate void SendListChangedHandler(object sender, EventArgs e);
    }
}
