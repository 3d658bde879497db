/*
 * Shows received packets in a dialog where the user can edit, delete, merge, copy, save or queue
 * them for sending. Both constructors wrap a BaseList and lvData in a DataListView, which the form
 * calls to fill, save, copy and replace items. The handlers take row indices from lvData's
 * selection and change the data list and the rows in step. Load adds one column per received-data
 * header, fills the list, sets button states and widens the last column. RefreshControls runs
 * after each selection change and after deletes so that the buttons match the selection.
 */
using CommOp.Controls;
using CommOp.Data;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using static CommOp.MainForm;

namespace CommOp
{
    /// <summary>
    /// Dialog over a BaseList of received packets. Each edit is applied to the data list and to the
    /// ListView rows alike, so a row index always matches the item index.
    /// </summary>
    public class RecvDataList : Form
    {
        /// <summary>
        /// Used by AddToSendDataList and stays null until FormOwner is set.
        /// </summary>
        MainForm mOwner;
        /// <summary>
        /// Holds the data list behind lvData. Row indices from lvData are used directly as item
        /// indices into its DataList.
        /// </summary>
        DataListView mMyListView;
        /// <summary>
        /// Passed on to each frmDataEditor that EditItem opens.
        /// </summary>
        CommOp.Data.Configuration mConfig;

        private ListView lvData;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel2;
        private Button btnExit;
        private Button btnAddToSend;
        private Button btnSave;
        private Button btnDelete;
        private Button btnMergeUp;
        private Button btnDeleteAll;
        private Button btnEdit;
        private HelpProvider helpProviderReceivedDataList;
        private Button btnCopy;
        private IContainer components = null;

        /// <summary>
        /// Starts with an empty BaseList.
        /// </summary>
        public RecvDataList(CommOp.Data.Configuration _config)
        {
            InitializeComponent();
            mConfig = _config;
            mMyListView = new DataListView(new BaseList(), lvData);
        }

        /// <summary>
        /// Wraps the caller's dataList instead of an empty one.
        /// </summary>
        public RecvDataList(BaseList dataList, CommOp.Data.Configuration _config)
        {
            InitializeComponent();
            mConfig = _config;
            mMyListView = new DataListView(dataList, lvData);
        }

        /// <summary>
        /// InitForm must run first, because FillList needs the columns and AlignListColumnWidth
        /// indexes the last one.
        /// </summary>
        private void RecvDataList_Load(object sender, EventArgs e)
        {
            helpProviderReceivedDataList.HelpNamespace = HelpFunction.GetHelpPath();

            InitForm();
            RefreshControls();
            AlignListColumnWidth();
        }  

        /// <summary>
        /// Must be set before Add to Send is used, since AddToSendDataList calls into it.
        /// </summary>
        public MainForm FormOwner
        {
            set { mOwner = value; }
            get { return mOwner; }
        }

        private void InitForm()
        {
            this.Text = "Receive Data List";

            string[] headerStrings = CommOp.Data.ReceivedData.GetHeaderStrings();
            // Adds one column of width 100 for each header, in header order.
            foreach (string header in headerStrings)
            {
                lvData.Columns.Add(header, 100);
            }

            mMyListView.FillList();
        }

        public void RefreshControls()
        {
            int selItemIdx = mMyListView.GetSingleSelectedItemIndex();
            bool haveSel = (lvData.SelectedIndices.Count > 0);
            bool singleSelected = (lvData.SelectedIndices.Count == 1);
          
            // Editing needs exactly one selected row.
            btnEdit.Enabled = haveSel && (lvData.SelectedIndices.Count <= 1);
            btnDelete.Enabled = haveSel;
            btnAddToSend.Enabled = haveSel;
            // Merge Up joins the selected row into the one above it, so it needs a single
            // selection that is not the first row.
            btnMergeUp.Enabled = singleSelected && selItemIdx > 0 && (lvData.SelectedIndices.Count <= 1);

            // Depends on the row count rather than the selection, so it stays enabled when nothing
            // is selected.
            btnDeleteAll.Enabled = lvData.Items.Count > 0;

            btnCopy.Enabled = haveSel;
        }

        /// <summary>
        /// The last column takes the remaining width. With four columns of 100 on a 687-pixel list,
        /// the last gets 687 - 300 = 387. At least one column must exist.
        /// </summary>
        private void AlignListColumnWidth()
        {
            int nColumns = lvData.Columns.Count;
            int width = 0;
            // Sums the width of every column except the last.
            for (int i = 0; i < nColumns - 1; i++)
            {
                width += lvData.Columns[i].Width;
            }
            lvData.Columns[nColumns - 1].Width = lvData.Size.Width - width;
        }

        private void btnAddToSend_Click(object sender, EventArgs e)
        {
            AddToSendDataList();
        }

        /// <summary>
        /// Raised by AddToSendDataList so that subscribers can refresh once items are queued.
        /// </summary>
        public delegate void NeedRefreshHandle();
        public event NeedRefreshHandle NeedRefresh;

        private void AddToSendDataList()
        {
            // The selected row indices are used as DataList indices, which relies on rows and
            // items staying aligned.
            ListView.SelectedIndexCollection selCollection = lvData.SelectedIndices;
            foreach (int index in selCollection)
            {
                CommonData dataItem = (CommonData)mMyListView.DataList.GetItem(index);
                // A copy is queued, not the listed item itself.
                CommonData copy = (CommonData)dataItem.Copy();
                mOwner.AddToSendDataList(copy);
            }

            // Fires once after all selected items are queued.
            if (NeedRefresh != null)
                NeedRefresh();
        }

        private void btnDeleteAll_Click(object sender, EventArgs e)
        {
            // RefreshControls follows so that the button states match the emptied view.
            mMyListView.DeleteAllItems();
            RefreshControls();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            DeleteItems();
        }

        private void DeleteItems()
        {
            ListView.SelectedIndexCollection selCollection = lvData.SelectedIndices;
            BaseList dataList = mMyListView.DataList;

            // Stays 0 when nothing is selected, so the first row is selected if any items remain.
            int newFocusIndex = 0;
            foreach (int index in selCollection)
            {
                // Each pass removes the current first selected row. The data list goes first,
                // while the index still refers to the same row in both.
                newFocusIndex = (selCollection[0]);
                dataList.DeleteItem(selCollection[0]);
                lvData.Items[selCollection[0]].Remove();
            }

            if (newFocusIndex != -1 && dataList.GetItemCount() > 0)
            {
                // Keeps the focus in range. Deleting row 4 of 5 leaves 4 items, so the focus moves
                // to row 3.
                newFocusIndex = Math.Min(newFocusIndex, dataList.GetItemCount() - 1); 
                // Changing the selection raises SelectedIndexChanged, which also runs
                // RefreshControls.
                lvData.Items[newFocusIndex].Selected = true;
            }

            RefreshControls();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveToFile();
        }

        private void SaveToFile()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.InitialDirectory = HelpFunction.GetCurrentPath();
            saveFileDialog.Filter = "Received Data Setting files (*.rds)|*.rds|All files (*.*)|*.*";
            saveFileDialog.FilterIndex = 0;
            saveFileDialog.RestoreDirectory = true;

            // Nothing is written unless the user confirms with OK.
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                string fileName = saveFileDialog.FileName;
                mMyListView.SaveToFile(fileName);
            }
        }

        private void btnMergeUp_Click(object sender, EventArgs e)
        {
            MergeUp();
        }

        private void MergeUp()
        {
            int selItemIdx = mMyListView.GetSingleSelectedItemIndex();
            // Both -1 (no single selection) and 0 (top row, nothing above it) stop here.
            if (selItemIdx <= 0)
                return;

            BaseList dataList = mMyListView.DataList;
            // The two hex strings are joined with a space, so the upper packet's bytes come before
            // the selected packet's bytes.
            string hexStr = ((CommonData)dataList.GetItem(selItemIdx - 1)).GetHexString() + " " + ((CommonData)dataList.GetItem(selItemIdx)).GetHexString();

            // This is the same upper item read above. It is changed in place and then put back at
            // its old position.
            CommonData item = (CommonData)dataList.GetItem(selItemIdx - 1);
            // If the upper item holds bytes 01 02 and the selected one holds 03, the upper item
            // ends up with 01 02 03.
            item.Content = CommonData.GetBytesFromHexString(hexStr);

            // The higher index is deleted first, so the lower index still points at the upper
            // item. The merged item is then reinserted at that same position.
            dataList.DeleteItem(selItemIdx);
            dataList.DeleteItem(selItemIdx - 1);
            dataList.InsertItem(selItemIdx - 1, item);

            // Only the selected row is removed; the row above it is redrawn in place with the
            // merged content.
            lvData.Items.RemoveAt(selItemIdx);
            mMyListView.RefreshItem(lvData.Items[selItemIdx - 1], item);
        }

        /// <summary>
        /// Also handles a double-click on lvData.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            EditItem();
        }

        private void EditItem()
        {
            // Returns -1 unless exactly one row is selected.
            int index = mMyListView.GetSingleSelectedItemIndex();
            if (index != -1)
            {
                CommonData data = (CommonData)mMyListView.DataList.GetItem(index);
                // The editor gets the stored item and the configuration. On OK, its Data replaces
                // the item at index.
                frmDataEditor formEditData = new frmDataEditor(data, mConfig);
                if (formEditData.ShowDialog() == DialogResult.OK)
                {
                    // The item is replaced only on OK. Cancelling the editor leaves it unchanged.
                    mMyListView.ReplaceItem(index, formEditData.Data);
                }
                // A form shown with ShowDialog is not disposed when it closes, so it is disposed
                // here after each use.
                formEditData.Dispose();
            }
        }

        private void lvData_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshControls();
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            // Passes the CommonData type that the list items are cast to elsewhere in this form.
            mMyListView.Copy(typeof(CommonData));
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so only the base disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls. lvData fills the top row of a two-row table and the buttons sit in
        /// a 41-pixel bottom row. A double-click on lvData runs Edit. Exit is the CancelButton and
        /// returns Cancel, so Esc closes the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.lvData = new ListView();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.panel2 = new Panel();
            this.btnExit = new Button();
            this.btnAddToSend = new Button();
            this.btnSave = new Button();
            this.btnDelete = new Button();
            this.btnMergeUp = new Button();
            this.btnDeleteAll = new Button();
            this.btnEdit = new Button();
            this.helpProviderReceivedDataList = new HelpProvider();
            this.btnCopy = new Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvData
            // 
            this.lvData.Dock = DockStyle.Fill;
            this.lvData.FullRowSelect = true;
            this.lvData.GridLines = true;
            this.lvData.HideSelection = false;
            this.lvData.Location = new Point(3, 3);
            this.lvData.Name = "lvData";
            this.lvData.Size = new Size(687, 350);
            this.lvData.TabIndex = 0;
            this.lvData.UseCompatibleStateImageBehavior = false;
            this.lvData.View = View.Details;
            this.lvData.DoubleClick += new EventHandler(this.btnEdit_Click);
            this.lvData.SelectedIndexChanged += new EventHandler(this.lvData_SelectedIndexChanged);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lvData, 0, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 41F));
            this.tableLayoutPanel1.Size = new Size(693, 397);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnExit);
            this.panel2.Controls.Add(this.btnAddToSend);
            this.panel2.Controls.Add(this.btnSave);
            this.panel2.Controls.Add(this.btnDelete);
            this.panel2.Controls.Add(this.btnMergeUp);
            this.panel2.Controls.Add(this.btnDeleteAll);
            this.panel2.Controls.Add(this.btnCopy);
            this.panel2.Controls.Add(this.btnEdit);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Location = new Point(3, 359);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(687, 35);
            this.panel2.TabIndex = 1;
            // 
            // btnExit
            // 
            this.btnExit.DialogResult = DialogResult.Cancel;
            this.btnExit.Location = new Point(611, 3);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new Size(75, 25);
            this.btnExit.TabIndex = 6;
            this.btnExit.Text = "E&xit";
            this.btnExit.UseVisualStyleBackColor = true;
            // 
            // btnAddToSend
            // 
            this.btnAddToSend.Location = new Point(2, 3);
            this.btnAddToSend.Name = "btnAddToSend";
            this.btnAddToSend.Size = new Size(110, 25);
            this.btnAddToSend.TabIndex = 0;
            this.btnAddToSend.Text = "&Add to Send Data";
            this.btnAddToSend.UseVisualStyleBackColor = true;
            this.btnAddToSend.Click += new EventHandler(this.btnAddToSend_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new Point(530, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(75, 25);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "&Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new Point(199, 3);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(75, 25);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.Text = "&Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            // 
            // btnMergeUp
            // 
            this.btnMergeUp.Location = new Point(361, 3);
            this.btnMergeUp.Name = "btnMergeUp";
            this.btnMergeUp.Size = new Size(75, 25);
            this.btnMergeUp.TabIndex = 4;
            this.btnMergeUp.Text = "&Merge Up";
            this.btnMergeUp.UseVisualStyleBackColor = true;
            this.btnMergeUp.Click += new EventHandler(this.btnMergeUp_Click);
            // 
            // btnDeleteAll
            // 
            this.btnDeleteAll.Location = new Point(118, 3);
            this.btnDeleteAll.Name = "btnDeleteAll";
            this.btnDeleteAll.Size = new Size(75, 25);
            this.btnDeleteAll.TabIndex = 1;
            this.btnDeleteAll.Text = "Delete All";
            this.btnDeleteAll.UseVisualStyleBackColor = true;
            this.btnDeleteAll.Click += new EventHandler(this.btnDeleteAll_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Location = new Point(442, 3);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new Size(75, 25);
            this.btnEdit.TabIndex = 5;
            this.btnEdit.Text = "&Edit";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new EventHandler(this.btnEdit_Click);
            // 
            // btnCopy
            // 
            this.btnCopy.Location = new Point(280, 3);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new Size(75, 25);
            this.btnCopy.TabIndex = 5;
            this.btnCopy.Text = "&Copy";
            this.btnCopy.UseVisualStyleBackColor = true;
            this.btnCopy.Click += new EventHandler(this.btnCopy_Click);
            // 
            // RecvDataList
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnExit;
            this.ClientSize = new Size(693, 397);
            this.Controls.Add(this.tableLayoutPanel1);
            this.helpProviderReceivedDataList.SetHelpKeyword(this, "Reference\\ReceiveDataList.htm");
            this.helpProviderReceivedDataList.SetHelpNavigator(this, HelpNavigator.Topic);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(620, 376);
            this.Name = "RecvDataList";
            this.helpProviderReceivedDataList.SetShowHelp(this, true);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Receive Data List";
            this.Load += new EventHandler(this.RecvDataList_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
