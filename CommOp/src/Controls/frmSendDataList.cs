/*
 * Dialog that edits the items of a BaseList through a details ListView. The Add buttons open an
 * editor or a file chooser and insert the result after the selected row. Edit acts according to
 * the item's type. Delete and Move Up/Down work on the single selected row. Inserts, deletes and
 * moves rebuild the rows with FillList and then call Select, which restores the selection and
 * refreshes the buttons. The selected row index is used directly as an index into mList, so the
 * rows must stay in list order.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CommOp.Data;

namespace CommOp.Controls
{
    /// <summary>
    /// Edits the items of a send list page: data, wait, link and send-file items. The BaseList it
    /// is given is changed in place, so the caller hands in a copy and keeps it on OK.
    /// </summary>
    public class frmSendDataList : Form
    {
        private BaseList mList;
        private CommOp.Data.Configuration mConfig;
        private DataListView mDataListView;

        private ListView lvData;
        private Button btnAddData;
        private Button btnAddWait;
        private Button btnAddLink;
        private Button btnAddFile;
        private Button btnEdit;
        private Button btnDelete;
        private Button btnUp;
        private Button btnDown;
        private Button btnOK;
        private Button btnCancel;

        public frmSendDataList(BaseList list, CommOp.Data.Configuration config)
        {
            InitializeComponent();
            mList = list;
            mConfig = config;
            mDataListView = new DataListView(list, lvData);
            mDataListView.FillList();
            // RefreshButtons treats -1 from GetSingleSelectedItemIndex as no selection, which
            // disables Edit, Delete and both move buttons.
            RefreshButtons();
        }

        private void AddItem(BaseData data)
        {
            // A new item goes after the selected one, or at the end.
            int index = mDataListView.GetSingleSelectedItemIndex();
            // With 5 items and row 2 selected, the new item goes to index 3; with no selection
            // (-1) it goes to index 5, the end.
            index = index == -1 ? mList.GetItemCount() : index + 1;
            mList.InsertItem(index, data);
            mDataListView.FillList();
            Select(index);
        }

        private void Select(int index)
        {
            // Clearing first keeps at most one row selected; an out-of-range index, such as -1
            // after the last item is deleted, leaves nothing selected.
            lvData.SelectedIndices.Clear();
            if (index >= 0 && index < lvData.Items.Count)
            {
                lvData.Items[index].Selected = true;
                lvData.EnsureVisible(index);
            }
            // Runs even when nothing was selected, so the buttons match the new state.
            RefreshButtons();
        }

        private void RefreshButtons()
        {
            int index = mDataListView.GetSingleSelectedItemIndex();
            btnEdit.Enabled = index != -1;
            btnDelete.Enabled = index != -1;
            // Up needs a row above and Down a row below: row 0 of 3 enables only Down, and row 2
            // of 3 only Up.
            btnUp.Enabled = index > 0;
            btnDown.Enabled = index != -1 && index < lvData.Items.Count - 1;
        }

        private void btnAddData_Click(object sender, EventArgs e)
        {
            CommonData data = new CommonData();
            // The default name counts from the current item count, so with 3 items it is "Data4";
            // duplicate names are not checked.
            data.Name = "Data" + (mList.GetItemCount() + 1);
            if (new frmDataEditor(data, mConfig).ShowDialog() == DialogResult.OK)
                AddItem(data);
        }

        private void btnAddWait_Click(object sender, EventArgs e)
        {
            CommonData data = new CommonData();
            data.Name = "Wait" + (mList.GetItemCount() + 1);
            // Format is preset to WaitPeriod before the editor opens; the item is added only on
            // OK.
            data.Format = emViewFormat.WaitPeriod;
            if (new frmDataEditor(data, mConfig).ShowDialog() == DialogResult.OK)
                AddItem(data);
        }

        private void btnAddLink_Click(object sender, EventArgs e)
        {
            frmLinkSetting form = new frmLinkSetting();
            if (form.ShowDialog() == DialogResult.OK)
                AddItem(form.LinkData);
        }

        private void btnAddFile_Click(object sender, EventArgs e)
        {
            // ChooseFile returns null on cancel, and then nothing is added.
            string filename = ChooseFile("");
            if (filename != null)
                AddItem(new SendFileCmd(filename));
        }

        private static string ChooseFile(string filename)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "All files (*.*)|*.*";
            dialog.FileName = filename;
            return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
        }

        /// <summary>
        /// Also the list view's double-click handler.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            int index = mDataListView.GetSingleSelectedItemIndex();
            if (index == -1)
                return;
            // A CommonData is edited in place, a link is swapped for the object frmLinkSetting
            // returns, and a send-file item gets its new path. Cancel in any branch leaves
            // everything unchanged, and any other BaseData type goes straight to ReplaceItem as it
            // is.
            BaseData data = mList.GetItem(index);
            if (data is CommonData)
            {
                if (new frmDataEditor((CommonData)data, mConfig).ShowDialog() != DialogResult.OK)
                    return;
            }
            else if (data is LinkData)
            {
                frmLinkSetting form = new frmLinkSetting((LinkData)data);
                if (form.ShowDialog() != DialogResult.OK)
                    return;
                data = form.LinkData;
            }
            else if (data is SendFileCmd)
            {
                string filename = ChooseFile(((SendFileCmd)data).Filename);
                if (filename == null)
                    return;
                ((SendFileCmd)data).Filename = filename;
            }
            mDataListView.ReplaceItem(index, data);
            Select(index);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            int index = mDataListView.GetSingleSelectedItemIndex();
            if (index == -1)
                return;
            mList.DeleteItem(index);
            mDataListView.FillList();
            // Keeps the selection at the same position or on the new last item: deleting index 4
            // of 5 selects index 3, and deleting the only item gives -1, so nothing is selected.
            Select(Math.Min(index, mList.GetItemCount() - 1));
        }

        private void MoveItem(int offset)
        {
            int index = mDataListView.GetSingleSelectedItemIndex();
            int target = index + offset;
            // The bounds check means the first item cannot move up and the last cannot move down,
            // even when the buttons' enabled state is bypassed.
            if (index == -1 || target < 0 || target >= mList.GetItemCount())
                return;
            BaseData data = mList.GetItem(index);
            // Removing and then inserting at the target swaps the item with its neighbour: index 2
            // moved down is removed and reinserted at 3.
            mList.DeleteItem(index);
            mList.InsertItem(target, data);
            mDataListView.FillList();
            Select(target);
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            MoveItem(-1);
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            MoveItem(1);
        }

        private void lvData_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshButtons();
        }

        private Button CreateButton(string text, int y, EventHandler click)
        {
            Button button = new Button();
            button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // The buttons form a column at x 512, right of the list, and their top-right anchor
            // keeps them beside the list when the form is resized.
            button.Location = new Point(512, y);
            button.Size = new Size(100, 23);
            button.Text = text;
            // OK and Cancel pass null and close the dialog through their DialogResult.
            if (click != null)
                button.Click += click;
            Controls.Add(button);
            return button;
        }

        /// <summary>
        /// MultiSelect is off, so at most one row can be selected, which matches the single-index
        /// handling throughout.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            lvData = new ListView();
            lvData.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lvData.Columns.Add("Name", 90);
            lvData.Columns.Add("Type", 90);
            lvData.Columns.Add("Content", 190);
            lvData.Columns.Add("Comments", 110);
            lvData.FullRowSelect = true;
            lvData.GridLines = true;
            lvData.HideSelection = false;
            lvData.Location = new Point(12, 12);
            lvData.MultiSelect = false;
            lvData.Size = new Size(490, 320);
            lvData.View = View.Details;
            lvData.SelectedIndexChanged += new EventHandler(lvData_SelectedIndexChanged);
            lvData.DoubleClick += new EventHandler(btnEdit_Click);
            Controls.Add(lvData);
            btnAddData = CreateButton("Add Data...", 12, btnAddData_Click);
            btnAddWait = CreateButton("Add Wait...", 41, btnAddWait_Click);
            btnAddLink = CreateButton("Add Link...", 70, btnAddLink_Click);
            btnAddFile = CreateButton("Add Send File...", 99, btnAddFile_Click);
            btnEdit = CreateButton("Edit...", 138, btnEdit_Click);
            btnDelete = CreateButton("Delete", 167, btnDelete_Click);
            btnUp = CreateButton("Move Up", 206, btnUp_Click);
            btnDown = CreateButton("Move Down", 235, btnDown_Click);
            btnOK = CreateButton("OK", 280, null);
            btnOK.DialogResult = DialogResult.OK;
            btnCancel = CreateButton("Cancel", 309, null);
            btnCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(624, 344);
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Send Data List";
            ResumeLayout(false);
        }
    }
}
