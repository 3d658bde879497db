using System;
using System.Drawing;
using System.Windows.Forms;
using CommOp.Data;

namespace CommOp
{
	/// <summary>
	/// The small editor every rule's Edit opens: Name, the rule's own fields, Comment, OK and Cancel.
	/// The rule adds its fields before ShowDialog and reads them back after OK.
	/// </summary>
	public class RuleEditor : Form
	{
		private int mTop = 10;
		private TextBox txtName;
		private TextBox txtComment;
		private Button btnOK;
		private Button btnCancel;

		public RuleEditor(string title, BaseRule rule)
		{
			Text = title;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			txtName = AddTextBox("Name", rule.Name, false);
		}

		private Label AddLabel(string text)
		{
			Label label = new Label();
			label.Text = text;
			label.AutoSize = true;
			label.Location = new Point(10, mTop + 3);
			Controls.Add(label);
			return label;
		}

		public TextBox AddTextBox(string label, string text, bool multiline)
		{
			AddLabel(label);
			TextBox box = new TextBox();
			box.Multiline = multiline;
			box.ScrollBars = multiline ? ScrollBars.Vertical : ScrollBars.None;
			box.Location = new Point(110, mTop);
			box.Size = new Size(300, multiline ? 100 : 20);
			box.Text = text ?? "";
			Controls.Add(box);
			mTop += box.Height + 8;
			return box;
		}

		/// <summary>
		/// A Text/Hex/Dec choice.
		/// </summary>
		public ComboBox AddFormatBox(string label, emViewFormat value)
		{
			AddLabel(label);
			ComboBox format = new ComboBox();
			format.DropDownStyle = ComboBoxStyle.DropDownList;
			format.Items.AddRange(new object[] { "Text", "Hex", "Dec" });
			format.Location = new Point(110, mTop);
			format.SelectedIndex = (int)value <= (int)emViewFormat.Dec ? (int)value : 0;
			Controls.Add(format);
			mTop += format.Height + 8;
			return format;
		}

		/// <summary>
		/// A Text/Hex/Dec choice with the data shown in it; changing the format converts the text.
		/// </summary>
		public TextBox AddDataBox(string label, CommonData data, out ComboBox format)
		{
			format = AddFormatBox(label + " format", data.Format);
			TextBox box = AddTextBox(label, data.GetViewString(), false);
			ComboBox combo = format;
			int last = combo.SelectedIndex;
			combo.SelectedIndexChanged += delegate
			{
				try
				{
					byte[] bytes = CommonData.GetBytes(box.Text, (emViewFormat)last, "");
					box.Text = CommonData.GetViewString(bytes, (emViewFormat)combo.SelectedIndex);
				}
				catch (Exception) { }
				last = combo.SelectedIndex;
			};
			return box;
		}

		/// <summary>
		/// A path box with a Browse button.
		/// </summary>
		public TextBox AddFileBox(string label, string path, string filter)
		{
			TextBox box = AddTextBox(label, path, false);
			box.Width = 220;
			Button browse = new Button();
			browse.Text = "Browse...";
			browse.Location = new Point(335, box.Top - 1);
			browse.Size = new Size(75, 23);
			browse.Click += delegate
			{
				using (OpenFileDialog dlg = new OpenFileDialog())
				{
					dlg.Filter = filter;
					dlg.FileName = box.Text;
					if (dlg.ShowDialog(this) == DialogResult.OK)
						box.Text = dlg.FileName;
				}
			};
			Controls.Add(browse);
			return box;
		}

		public Button AddButton(string text, EventHandler click)
		{
			Button button = new Button();
			button.Text = text;
			button.Location = new Point(110, mTop);
			button.Size = new Size(75, 23);
			button.Click += click;
			Controls.Add(button);
			mTop += button.Height + 8;
			return button;
		}

		/// <summary>
		/// Adds Comment, OK and Cancel, then shows the editor; on OK the rule takes the name and
		/// comment, and true comes back.
		/// </summary>
		public bool Run(BaseRule rule)
		{
			txtComment = AddTextBox("Comment", rule.Comments, false);
			btnOK = new Button();
			btnOK.Text = "&OK";
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(250, mTop);
			btnCancel = new Button();
			btnCancel.Text = "&Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(335, mTop);
			Controls.Add(btnOK);
			Controls.Add(btnCancel);
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new Size(420, mTop + 35);
			if (ShowDialog() != DialogResult.OK)
				return false;
			rule.Name = txtName.Text;
			rule.Comments = txtComment.Text;
			return true;
		}

		public static byte[] ReadData(TextBox box, ComboBox format)
		{
			return CommonData.GetBytes(box.Text, (emViewFormat)format.SelectedIndex, "\r\n");
		}
	}
}
