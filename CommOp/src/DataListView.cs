/*
 * A BaseList and an optional ListView that are changed together, with the list always changed
 * first and the view only when one is attached. Row indices and list indices must stay equal, so
 * items should be added, replaced and cleared only through this class. FillList rebuilds every row
 * from the list, while AppendItem, ReplaceItem and DeleteAllItems keep the two in step one change
 * at a time. Copy and GetSingleSelectedItemIndex rely on that equality to go from selected rows
 * back to data items.
 */
using System;
using System.Text;
using System.Windows.Forms;
using CommOp.Data;

namespace CommOp
{
    /// <summary>
    /// Keeps a ListView in step with a BaseList: row i shows item i's GetItemStrings.
    /// </summary>
    public class DataListView
    {
        /// <summary>
        /// Starts as an empty list, so an instance made with the parameterless constructor can take
        /// appends before DataList is set.
        /// </summary>
        private BaseList mDataList = new BaseList();
        private ListView mListView;

        public DataListView()
        {
        }

        public DataListView(BaseList dataList, ListView listView)
        {
            // The caller's list object is kept by reference, so changes made here are seen by
            // anyone else who holds that list.
            mDataList = dataList;
            mListView = listView;
        }

        public ListView ListView
        {
            get { return mListView; }
            set { mListView = value; }
        }

        public BaseList DataList
        {
            get { return mDataList; }
            set { mDataList = value; }
        }

        public void FillList()
        {
            if (mListView == null)
                return;
            // BeginUpdate and EndUpdate stop the view from repainting while every row is removed
            // and rebuilt.
            mListView.BeginUpdate();
            mListView.Items.Clear();
            for (int i = 0; i < mDataList.GetItemCount(); i++)
                mListView.Items.Add(CreateRow(mDataList.GetItem(i)));
            mListView.EndUpdate();
        }

        /// <summary>
        /// The last column takes the width the others leave.
        /// </summary>
        public void UpdateColumnWidth()
        {
            if (mListView == null || mListView.Columns.Count == 0)
                return;
            int width = 0;
            // Adds up every column except the last one.
            for (int i = 0; i < mListView.Columns.Count - 1; i++)
                width += mListView.Columns[i].Width;
            int rest = mListView.ClientSize.Width - width;
            // Example: a client width of 600 with columns of 150 and 200 leaves 250 for the last
            // column; if only 40 were left, the last column would keep its current width.
            if (rest > 50)
                mListView.Columns[mListView.Columns.Count - 1].Width = rest;
        }

        public void AppendItem(BaseData data)
        {
            mDataList.AppendItem(data);
            if (mListView != null)
                mListView.Items.Add(CreateRow(data));
        }

        public void ReplaceItem(int index, BaseData data)
        {
            // index must be valid in both the list and the view, because mListView.Items[index]
            // throws when it is out of range.
            mDataList.ReplaceItem(index, data);
            if (mListView != null)
                RefreshItem(mListView.Items[index], data);
        }

        public void RefreshItem(ListViewItem item, BaseData data)
        {
            // Existing subitems get new text and missing ones are appended; subitems past the end
            // of the new strings keep their old text.
            string[] strings = data.GetItemStrings();
            for (int i = 0; i < strings.Length; i++)
            {
                if (i < item.SubItems.Count)
                    item.SubItems[i].Text = strings[i];
                else
                    item.SubItems.Add(strings[i]);
            }
        }

        public void DeleteAllItems()
        {
            mDataList.Clear();
            if (mListView != null)
                mListView.Items.Clear();
        }

        /// <summary>
        /// -1 unless exactly one row is selected.
        /// </summary>
        public int GetSingleSelectedItemIndex()
        {
            // Delegates to HelpFunction.GetSingleSelectId, so none selected and several selected
            // both give -1.
            return mListView == null ? -1 : HelpFunction.GetSingleSelectId(mListView);
        }

        public bool SaveToFile(string path)
        {
            try
            {
                // Any exception from BaseList.SaveToFile is shown to the user in a message box and
                // reported as false.
                mDataList.SaveToFile(path);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Save File Failed.\n" + ex.Message, "Comm Operator", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
        }

        /// <summary>
        /// Puts the selected items of the given type on the clipboard, one line each with its row
        /// strings split by tabs.
        /// </summary>
        public void Copy(Type type)
        {
            StringBuilder sb = new StringBuilder();
            // A ListView must be attached here, because unlike the other methods this one does not
            // check mListView for null.
            foreach (int index in mListView.SelectedIndices)
            {
                BaseData data = mDataList.GetItem(index);
                // IsInstanceOfType also matches subclasses of type, and items of any other type
                // are skipped.
                if (type.IsInstanceOfType(data))
                    sb.AppendLine(string.Join("\t", data.GetItemStrings()));
            }
            // When nothing matches, the clipboard keeps whatever it held before.
            if (sb.Length > 0)
                Clipboard.SetText(sb.ToString());
        }

        private ListViewItem CreateRow(BaseData data)
        {
            // The first string becomes the row text and the remaining strings become its subitems.
            return new ListViewItem(data.GetItemStrings());
        }
    }
}
