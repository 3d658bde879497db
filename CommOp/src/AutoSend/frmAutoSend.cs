/*
 * Shows the configured auto-send rules in a checked ListView and lets the user add, edit, delete
 * and switch them on or off. Row indexes equal positions in mConfig.AutoSendRules, because
 * RefreshList rebuilds every row from that list, in order, after each change; the handlers look
 * rules up by row index. Add and Edit go through the rule's Edit, which returns an edited copy or
 * null on cancel, and only a non-null result is stored.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CommOp.Data;

namespace CommOp
{
	/// <summary>
	/// The Auto Send screen: the rules of Configuration.AutoSendRules, each row's check turning
	/// the rule on or off.
	/// </summary>
	public class frmAutoSend : Form
	{
		private readonly Configuration mConfig;
		private ListView listRules;
		private Label lblShow;
		private Button btnAdd;
		private Button btnEdit;
		private Button btnDelete;
		private Button btnClose;
		/// <summary>
		/// Set while RefreshList adds rows, because setting Checked on a new row raises
		/// ItemChecked; the guard keeps that from writing back into the rules.
		/// </summary>
		private bool mRefreshing;

		public frmAutoSend(Configuration config)
		{
			mConfig = config;
			Text = "Auto Send Rules";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(770, 330);

			listRules = new ListView();
			listRules.Name = "listRules";
			listRules.View = View.Details;
			listRules.CheckBoxes = true;
			listRules.FullRowSelect = true;
			listRules.HideSelection = false;
			listRules.MultiSelect = false;
			listRules.Location = new Point(10, 10);
			listRules.Size = new Size(670, 280);
			listRules.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			// Headers and widths are used as parallel arrays, so widths needs at least as many
			// entries as headers.
			string[] headers = BaseRule.GetHeaderStrings();
			int[] widths = BaseRule.GetDefaultColumnWidths();
			for (int i = 0; i < headers.Length; i++)
				listRules.Columns.Add(headers[i], widths[i]);
			listRules.ItemChecked += listRules_ItemChecked;
			listRules.SelectedIndexChanged += delegate { ShowSelected(); };
			// Double-click reuses the Edit handler, which acts on the single selected row.
			listRules.DoubleClick += btnEdit_Click;
			Controls.Add(listRules);

			lblShow = new Label();
			lblShow.AutoSize = false;
			lblShow.Location = new Point(10, 300);
			lblShow.Size = new Size(670, 20);
			lblShow.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			Controls.Add(lblShow);

			btnAdd = AddButton("btnAdd", "&Add...", 10, btnAdd_Click);
			btnEdit = AddButton("btnEdit", "&Edit...", 45, btnEdit_Click);
			btnDelete = AddButton("btnDelete", "&Delete", 80, btnDelete_Click);
			// Close is also the CancelButton, so Escape closes the form.
			btnClose = AddButton("btnClose", "Close", 265, delegate { Close(); });
			btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			CancelButton = btnClose;
			RefreshList();
		}

		private Button AddButton(string name, string text, int top, EventHandler click)
		{
			Button button = new Button();
			button.Name = name;
			button.Text = text;
			button.Location = new Point(690, top);
			button.Size = new Size(70, 25);
			button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			button.Click += click;
			Controls.Add(button);
			return button;
		}

		private void RefreshList()
		{
			mRefreshing = true;
			listRules.Items.Clear();
			// Every row is rebuilt, which clears the selection; callers reselect the row they want
			// afterwards.
			for (int i = 0; i < mConfig.AutoSendRules.GetItemCount(); i++)
			{
				BaseRule rule = (BaseRule)mConfig.AutoSendRules.GetItem(i);
				ListViewItem item = new ListViewItem(rule.GetItemStrings());
				item.Checked = rule.IsRuleValid;
				listRules.Items.Add(item);
			}
			mRefreshing = false;
			ShowSelected();
		}

		private void ShowSelected()
		{
			// A negative id means no single row is selected; then the label is cleared and Edit
			// and Delete are disabled.
			int id = HelpFunction.GetSingleSelectId(listRules);
			lblShow.Text = id < 0 ? "" : ((BaseRule)mConfig.AutoSendRules.GetItem(id)).GetShowString();
			btnEdit.Enabled = btnDelete.Enabled = id >= 0;
		}

		private void listRules_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
			if (mRefreshing)
				return;
			// Changes the rule in place rather than a copy, so no RefreshList is needed; only the
			// first cell is updated from the rule's new strings.
			BaseRule rule = (BaseRule)mConfig.AutoSendRules.GetItem(e.Item.Index);
			rule.IsRuleValid = e.Item.Checked;
			e.Item.SubItems[0].Text = rule.GetItemStrings()[0];
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			using (RuleTypeSelect select = new RuleTypeSelect())
			{
				if (select.ShowDialog(this) != DialogResult.OK)
					return;
				// The factory creates a blank rule of the chosen type, and Edit returns the edited
				// copy or null; nothing is added on cancel.
				BaseRule rule = RuleFactory.Create(select.RuleType).Edit();
				if (rule == null)
					return;
				mConfig.AutoSendRules.AppendItem(rule);
			}
			RefreshList();
			// The new rule was appended, so after the refresh it is the last row.
			listRules.Items[listRules.Items.Count - 1].Selected = true;
		}

		private void btnEdit_Click(object sender, EventArgs e)
		{
			int id = HelpFunction.GetSingleSelectId(listRules);
			if (id < 0)
				return;
			BaseRule rule = ((BaseRule)mConfig.AutoSendRules.GetItem(id)).Edit();
			if (rule == null)
				return;
			// Edit returned a copy, so the list entry is replaced rather than changed. The row
			// index is unchanged, so the same row is reselected.
			mConfig.AutoSendRules.ReplaceItem(id, rule);
			RefreshList();
			listRules.Items[id].Selected = true;
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			int id = HelpFunction.GetSingleSelectId(listRules);
			if (id < 0)
				return;
			// No row is reselected after the refresh, so Edit and Delete stay disabled until the
			// user picks a row.
			mConfig.AutoSendRules.DeleteItem(id);
			RefreshList();
		}
	}
}
