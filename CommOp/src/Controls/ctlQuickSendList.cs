/*
 * Hosts a list of quick-send panels of several kinds, one per tab, and shows only the selected
 * tab's panel inside panelQuickSend, since the tab pages themselves stay empty. mPanels and
 * tabCtrlPage.TabPages are kept parallel: index i in each belongs to the same item, and every add,
 * delete, reorder and load keeps them in step. The whole list round-trips through
 * QuickSendListControlData. The getter gathers each tab's text and child data, the setter rebuilds
 * the panels from the runtime type of each child's data, and Load and Save use it for .qsp files.
 * The send flag, stop-repeated-sending calls and send requests pass between this control and its
 * children.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CommOp.Data;

namespace CommOp.Controls
{
    public partial class ctlQuickSendList : ctlQuickSend
    {
        public ctlQuickSendList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The setter stores the flag and pushes it to every panel now in the list. Panels added
        /// later pick up the stored value in AddPanel or in the ControlData setter.
        /// </summary>
        public override bool IsSendEnable
        {
            get
            {
                return mIsSendEnable;
            }
            set
            {
                mIsSendEnable = value;
                for (int i = 0; i < mPanels.Count; i++)
                {
                    ((ctlQuickSend)mPanels[i]).IsSendEnable = mIsSendEnable;
                }
            }
        }

        /// <summary>
        /// Forwards to the panel of the selected tab. With no tab selected, the getter gives false
        /// and the setter does nothing.
        /// </summary>
        public override bool AddToSendDataList
        {
            get
            {
                if (tabCtrlPage.SelectedIndex != -1)
                {
                    ctlQuickSend ctl = (ctlQuickSend)mPanels[tabCtrlPage.SelectedIndex];
                    return ctl.AddToSendDataList;
                }
                return false;
            }
            set
            {
                if (tabCtrlPage.SelectedIndex != -1)
                {
                    ctlQuickSend ctl = (ctlQuickSend)mPanels[tabCtrlPage.SelectedIndex];
                    ctl.AddToSendDataList = value;
                }
            }
        }

        /// <summary>
        /// The getter builds a new QuickSendListControlData on each call, with one item per panel
        /// in tab order. Each item pairs the tab text, as Name, with that panel's own ControlData.
        /// </summary>
        public override BaseData ControlData
        {
            get
            {
                QuickSendListControlData data = new QuickSendListControlData();
                for (int i = 0; i < mPanels.Count; i++)
                {
                    QuickSendListItemData itemData = new QuickSendListItemData();
                    itemData.Name = tabCtrlPage.TabPages[i].Text;
                    itemData.ControlData = ((ctlQuickSend)mPanels[i]).ControlData;
                    data.Items.AppendItem(itemData);
                }
                return data;
            }
            // A null value, as Init(null) passes, leaves the current tabs and panels untouched. A
            // non-null value of another type fails the cast.
            set
            {
                QuickSendListControlData data = (QuickSendListControlData)value;
                if (data != null)
                {
                    // Both lists are cleared so that item i of the data becomes tab i and panel i.
                    tabCtrlPage.TabPages.Clear();
                    mPanels.Clear();
                    int count = data.Items.GetItemCount();
                    for (int i = 0; i < count; i++)
                    {
                        QuickSendListItemData itemData = (QuickSendListItemData)data.Items.GetItem(i);
                        // The panel kind is chosen by the exact runtime type of the item's data.
                        // Each Add call appends the panel, selects its tab and calls Init(null).
                        // The panel then gets the list's send flag and is initialised a second
                        // time, now with the item's data.
                        if (itemData.ControlData.GetType() == typeof(StandardQuickSendControlData))
                        {
                            AddStandardPanel(itemData.Name);
                        }
                        if (itemData.ControlData.GetType() == typeof(TerminalQuickSendControlData))
                        {
                            AddTerminalPanel(itemData.Name);
                        }
                        if (itemData.ControlData.GetType() == typeof(NCDQuickSendControlData))
                        {
                            AddNCDPanel(itemData.Name);
                        }
                        else
                        {
                            if (itemData.ControlData.GetType() == typeof(CustomizedData))
                            {
                                AddCustomziedPanel(itemData.Name);
                            }
                        }
                        if (itemData.ControlData.GetType() == typeof(BinarySendControlData))
                        {
                            AddBinaryPanel(itemData.Name);
                        }

                        if (itemData.ControlData.GetType() == typeof(HttpControlData))
                        {
                            AddHttpPanel(itemData.Name);
                        }
                        if (itemData.ControlData.GetType() == typeof(I2CQuickSendControlData))
                        {
                            AddI2cPanel(itemData.Name);
                        }

                        ((ctlQuickSend)mPanels[i]).IsSendEnable = IsSendEnable;
                        ((ctlQuickSend)mPanels[i]).Init(itemData.ControlData);
                    }
                }
            }
        }


        /// <summary>
        /// Backing field of IsSendEnable, which the list keeps so it can hand the flag to panels
        /// added later.
        /// </summary>
        bool mIsSendEnable = false;
        /// <summary>
        /// Tab page last pressed in the header row, or null; MouseMove uses it as the drag source.
        /// </summary>
        TabPage mDragPage = null;
        /// <summary>
        /// Child panels, at the same indexes as tabCtrlPage.TabPages.
        /// </summary>
        System.Collections.ArrayList mPanels = new System.Collections.ArrayList();

        /// <summary>
        /// Opens the type picker preset to Customized. A panel of the chosen type and name is added
        /// only when the dialog returns OK.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            frmSelectQuickSend dlg = new frmSelectQuickSend();
            dlg.TypeSelected = frmSelectQuickSend.SelectQuickSendType.Customized;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                AddPanel(dlg.TypeSelected, dlg.ItemName);
            }
        }

        /// <summary>
        /// Replaces the whole list through the ControlData setter.
        /// </summary>
        public override void Init(BaseData data)
        {
            ControlData = data;
        }

        /// <summary>
        /// Deletion needs at least two tabs, so this button never empties the list. Only a Yes
        /// answer proceeds; No and Cancel leave everything as it was.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (tabCtrlPage.TabPages.Count > 1)
            {
                if (MessageBox.Show("Are you sure you want to delete selected items?", "Comm Operator", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    int selIndex = tabCtrlPage.SelectedIndex;
                    // The deleted panel stops its repeated sending, which the selection handler
                    // below no longer reaches.
                    ((ctlQuickSend)mPanels[selIndex]).StopSendingRepeatedly();
                    // The panel is removed before its tab, so the selection handler indexes a list
                    // that already matches the remaining tabs. It is run here too, as the selected
                    // index often stays the same and then raises no event.
                    mPanels.RemoveAt(selIndex);
                    tabCtrlPage.TabPages.RemoveAt(selIndex);
                    tabCtrlPage_SelectedIndexChanged(tabCtrlPage, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Dispatches on the type picked in the dialog. Each branch appends a panel and its tab and
        /// selects the new tab.
        /// </summary>
        private void AddPanel(frmSelectQuickSend.SelectQuickSendType type, string name)
        {
            switch (type)
            {
                case frmSelectQuickSend.SelectQuickSendType.Standard:
                    AddStandardPanel(name);
                    break;
                case frmSelectQuickSend.SelectQuickSendType.Terminal:
                    AddTerminalPanel(name);
                    break;
                case frmSelectQuickSend.SelectQuickSendType.NCD:
                    AddNCDPanel(name);
                    break;
                case frmSelectQuickSend.SelectQuickSendType.Customized:
                    AddCustomziedPanel(name);
                    break;
                case frmSelectQuickSend.SelectQuickSendType.Binary:
                    AddBinaryPanel(name);
                    break;
                case frmSelectQuickSend.SelectQuickSendType.CopyCurrent:
                    AddCopyCurrentPanel(name);
                    break;
                case frmSelectQuickSend.SelectQuickSendType.Http:
                    AddHttpPanel(name);
                    break;
                case frmSelectQuickSend.SelectQuickSendType.I2C:
                    AddI2cPanel(name);
                    break;
            }

            // Copy Current adds nothing to an empty list.
            if (mPanels.Count > 0)
                ((ctlQuickSend)mPanels[mPanels.Count - 1]).IsSendEnable = IsSendEnable;
        }

        /// <summary>
        /// Each Add…Panel method below follows the same order. It creates the panel, passes it to
        /// AddPanelToList so it is listed, tabbed, shown and wired, and then calls Init(null) on
        /// it.
        /// </summary>
        private void AddStandardPanel(string name)
        {
            ctlQuickSend panel = new ctlStandardQuickSend();
            AddPanelToList(panel, name);
            panel.Init(null);
        }

        private void AddTerminalPanel(string name)
        {
            ctlQuickSend panel = new ctlTermianlQuickSend();
            AddPanelToList(panel, name);
            panel.Init(null);
        }

        private void AddNCDPanel(string name)
        {
            ctlQuickSend panel = new ctlNcdQuickSend();
            AddPanelToList(panel, name);
            panel.Init(null);
        }

        private void AddI2cPanel(string name)
        {
            ctlQuickSend panel = new ctlI2CQuickSend();
            AddPanelToList(panel, name);
            panel.Init(null);
        }

        /// <summary>
        /// The Customized type is served by ctlStructureDataQuickSend, which the ControlData setter
        /// pairs with CustomizedData.
        /// </summary>
        private void AddCustomziedPanel(string name)
        {
            ctlQuickSend panel = new ctlStructureDataQuickSend();

            AddPanelToList(panel, name);
            panel.Init(null);
        }

        private void AddBinaryPanel(string name)
        {
            ctlQuickSend panel = new ctlBinaryQuickSend();
            AddPanelToList(panel, name);
            panel.Init(null);
        }

        private void AddHttpPanel(string name)
        {
            ctlQuickSend panel = new ctlHttpQuickSend();
            AddPanelToList(panel, name);
            panel.Init(null);
        }

        /// <summary>
        /// Duplicates the selected panel: Clone gives the new control, and the Copy of the selected
        /// panel's ControlData initialises it. Unlike the other Add methods, Init runs here before
        /// AddPanelToList. With no tab selected, nothing is added.
        /// </summary>
        private void AddCopyCurrentPanel(string name)
        {
            int sel = tabCtrlPage.SelectedIndex;
            if (sel == -1)
            {
                return;
            }
            ctlQuickSend panel = ((ctlQuickSend)mPanels[sel]).Clone();
            BaseData data = ((ctlQuickSend)mPanels[sel]).ControlData.Copy();
            panel.Init(data);
            AddPanelToList(panel, name);
        }

        /// <summary>
        /// mPanels gets the panel before its tab is added and before SelectedIndex moves. That way
        /// tabCtrlPage_SelectedIndexChanged, which indexes mPanels by the tab index, finds the
        /// matching panel.
        /// </summary>
        private void AddPanelToList(ctlQuickSend panel, string name)
        {
            mPanels.Add(panel);
            tabCtrlPage.TabPages.Add(name);
            // The new panel is also shown directly, in case setting SelectedIndex raises no event.
            panelQuickSend.Controls.Clear();
            panelQuickSend.Controls.Add(panel);
            // Send requests from the child reach SendClickedProcess. The child also receives this
            // control's mConfig.
            panel.SendClicked += new SendClickHandler(SendClickedProcess);
            panel.Config = mConfig;
            panelQuickSend.MinimumSize = panel.MinimumSize;
            panel.Dock = DockStyle.Fill;
            tabCtrlPage.SelectedIndex = tabCtrlPage.TabPages.Count - 1;
        }

        /// <summary>
        /// Runs on every selection change. It stops repeated sending in all panels, not only the
        /// one being hidden, then shows the panel at the new index. With no selection, the host
        /// area is left empty.
        /// </summary>
        private void tabCtrlPage_SelectedIndexChanged(object sender, EventArgs e)
        {
            StopSendingRepeatedly();
            panelQuickSend.Controls.Clear();
            if (tabCtrlPage.SelectedIndex != -1)
            {
                ctlQuickSend panel = (ctlQuickSend)mPanels[tabCtrlPage.SelectedIndex];
                panelQuickSend.Controls.Add(panel);
                panelQuickSend.MinimumSize = panel.MinimumSize;
                panel.Dock = DockStyle.Fill;
            }
        }

        /// <summary>
        /// Passes the child's send request on through Send, with the child panel as sender.
        /// </summary>
        void SendClickedProcess(Object sender, SendDataEventArgs e)
        {
            Send(sender, e);
        }

        /// <summary>
        /// Renames the selected tab. The new text becomes the item Name the next time ControlData
        /// is read, and so it is what Save writes.
        /// </summary>
        private void tabCtrlPage_DoubleClick(object sender, EventArgs e)
        {
            int index = tabCtrlPage.SelectedIndex;
            frmRenameListItem dlg = new frmRenameListItem();
            dlg.ItemName = tabCtrlPage.TabPages[index].Text;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                tabCtrlPage.TabPages[index].Text = dlg.ItemName;
            }
        }

        /// <summary>
        /// Remembers the tab whose header is under the press, or null when the press misses every
        /// header.
        /// </summary>
        private void tabCtrlPage_MouseDown(object sender, MouseEventArgs e)
        {
            Point pt = new Point(e.X, e.Y);
            TabPage page = GetTabPageByTab(pt);
            mDragPage = page;
        }

        /// <summary>
        /// e.X and e.Y are screen coordinates, so they are converted to tab-control client
        /// coordinates before the headers are hit-tested. Move is allowed only over a header other
        /// than the dragged page's own; anywhere else the effect is None.
        /// </summary>
        private void tabCtrlPage_DragOver(object sender, DragEventArgs e)
        {
            Point pt = new Point(e.X, e.Y);
            pt = tabCtrlPage.PointToClient(pt);
            TabPage page = GetTabPageByTab(pt);
            if (page != null)
            {
                if (e.Data.GetDataPresent(typeof(TabPage)))
                {
                    TabPage draggedPage = (TabPage)e.Data.GetData(typeof(TabPage));
                    int oldIndex = FindIndex(draggedPage);
                    int newIndex = FindIndex(page);
                    if (oldIndex != newIndex)
                    {
                        e.Effect = DragDropEffects.Move;
                    }
                    else
                    {
                        e.Effect = DragDropEffects.None;
                    }
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Stops repeated sending in every child panel, in list order.
        /// </summary>
        public override void StopSendingRepeatedly()
        {
            for (int i = 0; i < mPanels.Count; i++)
            {
                ((ctlQuickSend)mPanels[i]).StopSendingRepeatedly();
            }
        }

        /// <summary>
        /// Hit-tests the header rectangles in tab order and returns the first page whose header
        /// contains the client point, or null.
        /// </summary>
        private TabPage GetTabPageByTab(Point pt)
        {
            TabPage retPage = null;
            for (int i = 0; i < tabCtrlPage.TabPages.Count; i++)
            {
                Rectangle tabRect = tabCtrlPage.GetTabRect(i);
                if (tabRect.Contains(pt))
                {
                    retPage = tabCtrlPage.TabPages[i];
                    break;
                }
            }
            return retPage;
        }

        /// <summary>
        /// Looks the page up by reference and returns -1 when it is not among the current tabs.
        /// </summary>
        private int FindIndex(TabPage page)
        {
            for (int i = 0; i < tabCtrlPage.TabPages.Count; i++)
            {
                if (tabCtrlPage.TabPages[i] == page) return i;
            }
            return -1;
        }

        private void tabCtrlPage_MouseDoubleClick(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Starts a drag whenever the mouse moves with the left button held after a press on a
        /// header. The TabPage itself is the drag data, which DragOver and DragDrop read back by
        /// type.
        /// </summary>
        private void tabCtrlPage_MouseMove(object sender, MouseEventArgs e)
        {
            if (mDragPage != null && e.Button == MouseButtons.Left)
            {
                tabCtrlPage.DoDragDrop(mDragPage, DragDropEffects.All);
            }
        }

        /// <summary>
        /// Reorders the tabs and the panels together so that their indexes stay paired.
        /// </summary>
        private void tabCtrlPage_DragDrop(object sender, DragEventArgs e)
        {
            Point pt = new Point(e.X, e.Y);
            pt = tabCtrlPage.PointToClient(pt);
            TabPage page = GetTabPageByTab(pt);
            if (page != null)
            {
                if (e.Data.GetDataPresent(typeof(TabPage)))
                {
                    TabPage draggedPage = (TabPage)e.Data.GetData(typeof(TabPage));
                    int oldIndex = FindIndex(draggedPage);
                    int newIndex = FindIndex(page);

                    if (oldIndex != newIndex)
                    {
                        // The selection handler is detached while the tabs are cleared and
                        // re-added, so it cannot run against mPanels while that list is rebuilt.
                        // It is reattached only after the dragged page is selected.
                        tabCtrlPage.SelectedIndexChanged -= new EventHandler(tabCtrlPage_SelectedIndexChanged);
                        ArrayList pages = new ArrayList();
                        ArrayList panels = new ArrayList();
                        for (int i = 0; i < tabCtrlPage.TabPages.Count; i++)
                        {
                            if (i != oldIndex)
                            {
                                pages.Add(tabCtrlPage.TabPages[i]);
                                panels.Add(mPanels[i]);
                            }
                        }
                        // newIndex was taken from the full list, and draggedPage has already been
                        // removed. Inserting at newIndex leaves draggedPage at the drop position.
                        // With tabs A B C D, dragging A onto C gives B C A D. Dragging D onto B
                        // gives A D B C.
                        pages.Insert(newIndex, draggedPage);
                        // The dragged page's panel goes to the same index, which keeps mPanels in
                        // step with the new tab order.
                        panels.Insert(newIndex, mPanels[oldIndex]);
                        mPanels.Clear();
                        mPanels.AddRange(panels);
                        tabCtrlPage.TabPages.Clear();
                        // TabPages.AddRange needs a TabPage[], so the untyped list is converted
                        // with that element type.
                        tabCtrlPage.TabPages.AddRange((TabPage[])pages.ToArray(typeof(TabPage)));
                        tabCtrlPage.SelectedTab = draggedPage;
                        tabCtrlPage.SelectedIndexChanged += new EventHandler(tabCtrlPage_SelectedIndexChanged);
                    }
                }
            }
        }

        /// <summary>
        /// Reads a .qsp file into a new data object. Only when Load returns true is it applied,
        /// replacing every current tab and panel. Otherwise the list stays as it was and an error
        /// box is shown.
        /// </summary>
        private void btnLoad_Click(object sender, EventArgs e)
        {
            OpenFileDialog openDialog = new OpenFileDialog();
            openDialog.DefaultExt = "qsp";
            openDialog.Filter = "Quick Send Panel List (*.qsp)|*.qsp|All Files(*.*)|*.*";
            if (openDialog.ShowDialog() == DialogResult.OK)
            {
                QuickSendListControlData data = new QuickSendListControlData();
                if (data.Load(openDialog.FileName))
                {
                    ControlData = data;
                }
                else
                {
                    MessageBox.Show("Read File Error!");
                }
            }
        }

        /// <summary>
        /// Saves a snapshot built by the ControlData getter, so the file holds the current tab
        /// names and each panel's data in tab order. A false return from Save shows an error box.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.DefaultExt = "qsp";
            saveDialog.Filter = "Quick Send Panel List (*.qsp)|*.qsp|All Files(*.*)|*.*";
            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                if (!((QuickSendListControlData)ControlData).Save(saveDialog.FileName))
                {
                    MessageBox.Show("Save File Error!");
                }
            }
        }
    }
}
