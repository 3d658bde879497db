/*
 * A modal dialog lets the user pick one of eight rule kinds from radio buttons in one group box.
 * On OK, the checked button is mapped to an EnumRuleType value and kept in a static field, which
 * RuleType reads back. Load points the help provider at the help file and checks Single Data
 * before the user chooses.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CommOp.Data;
namespace CommOp
{
	public class RuleTypeSelect : Form
	{
		#region Windows Form Designer generated code
		/// <summary>
		/// 設計工具支援所需的變數
		/// </summary>
		private IContainer components = null;
		/// <summary>
		/// All eight radio buttons have this box as their parent, so checking one unchecks the rest
		/// and at most one is checked at a time.
		/// </summary>
		private GroupBox group;
		private RadioButton radioBtnGroup;
		private RadioButton radioBtnSingle;
		private Button btnOK;
		private Button btnCancel;
		private HelpProvider helpProviderSelectRuleType;
		private RadioButton radioBtnPlugin;
		private RadioButton radioBtnPerlScript;
		private RadioButton radioBtnRuby;
		private RadioButton radioBtnPython;
		private RadioButton radioBtnExe;
		private RadioButton radioBtnEcho;
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// 設計工具支援所需的方法 - 請勿使用程式碼編輯器修改這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{
			group = new System.Windows.Forms.GroupBox();
			radioBtnRuby = new System.Windows.Forms.RadioButton();
			radioBtnPython = new System.Windows.Forms.RadioButton();
			radioBtnPerlScript = new System.Windows.Forms.RadioButton();
			radioBtnEcho = new System.Windows.Forms.RadioButton();
			radioBtnExe = new System.Windows.Forms.RadioButton();
			radioBtnPlugin = new System.Windows.Forms.RadioButton();
			radioBtnGroup = new System.Windows.Forms.RadioButton();
			radioBtnSingle = new System.Windows.Forms.RadioButton();
			btnOK = new System.Windows.Forms.Button();
			btnCancel = new System.Windows.Forms.Button();
			helpProviderSelectRuleType = new System.Windows.Forms.HelpProvider();
			group.SuspendLayout();
			this.SuspendLayout();
			group.Controls.Add(radioBtnRuby);
			group.Controls.Add(radioBtnPython);
			group.Controls.Add(radioBtnPerlScript);
			group.Controls.Add(radioBtnEcho);
			group.Controls.Add(radioBtnExe);
			group.Controls.Add(radioBtnPlugin);
			group.Controls.Add(radioBtnGroup);
			group.Controls.Add(radioBtnSingle);
			group.Location = new System.Drawing.Point(9, 13);
			group.Name = "group";
			group.Size = new System.Drawing.Size(212, 274);
			group.TabIndex = 0;
			group.TabStop = false;
			group.Text = "Rule Type";
			radioBtnRuby.AutoSize = true;
			radioBtnRuby.Location = new System.Drawing.Point(30, 145);
			radioBtnRuby.Name = "radioBtnRuby";
			radioBtnRuby.Size = new System.Drawing.Size(80, 17);
			radioBtnRuby.TabIndex = 0;
			radioBtnRuby.TabStop = true;
			radioBtnRuby.Text = "Ruby Script";
			radioBtnRuby.UseVisualStyleBackColor = true;
			radioBtnPython.AutoSize = true;
			radioBtnPython.Location = new System.Drawing.Point(30, 115);
			radioBtnPython.Name = "radioBtnPython";
			radioBtnPython.Size = new System.Drawing.Size(88, 17);
			radioBtnPython.TabIndex = 0;
			radioBtnPython.TabStop = true;
			radioBtnPython.Text = "Python Script";
			radioBtnPython.UseVisualStyleBackColor = true;
			radioBtnPerlScript.AutoSize = true;
			radioBtnPerlScript.Location = new System.Drawing.Point(30, 85);
			radioBtnPerlScript.Name = "radioBtnPerlScript";
			radioBtnPerlScript.Size = new System.Drawing.Size(73, 17);
			radioBtnPerlScript.TabIndex = 0;
			radioBtnPerlScript.TabStop = true;
			radioBtnPerlScript.Text = "Perl Script";
			radioBtnPerlScript.UseVisualStyleBackColor = true;
			radioBtnEcho.AutoSize = true;
			radioBtnEcho.Location = new System.Drawing.Point(30, 237);
			radioBtnEcho.Name = "radioBtnEcho";
			radioBtnEcho.Size = new System.Drawing.Size(50, 17);
			radioBtnEcho.TabIndex = 0;
			radioBtnEcho.TabStop = true;
			radioBtnEcho.Text = "Echo";
			radioBtnEcho.UseVisualStyleBackColor = true;
			radioBtnExe.AutoSize = true;
			radioBtnExe.Location = new System.Drawing.Point(30, 205);
			radioBtnExe.Name = "radioBtnExe";
			radioBtnExe.Size = new System.Drawing.Size(93, 17);
			radioBtnExe.TabIndex = 0;
			radioBtnExe.TabStop = true;
			radioBtnExe.Text = "EXE (Console)";
			radioBtnExe.UseVisualStyleBackColor = true;
			radioBtnPlugin.AutoSize = true;
			radioBtnPlugin.Location = new System.Drawing.Point(30, 175);
			radioBtnPlugin.Name = "radioBtnPlugin";
			radioBtnPlugin.Size = new System.Drawing.Size(99, 17);
			radioBtnPlugin.TabIndex = 0;
			radioBtnPlugin.TabStop = true;
			radioBtnPlugin.Text = "Plug-in (.net Dll)";
			radioBtnPlugin.UseVisualStyleBackColor = true;
			radioBtnGroup.AutoSize = true;
			radioBtnGroup.Location = new System.Drawing.Point(30, 55);
			radioBtnGroup.Name = "radioBtnGroup";
			radioBtnGroup.Size = new System.Drawing.Size(80, 17);
			radioBtnGroup.TabIndex = 0;
			radioBtnGroup.TabStop = true;
			radioBtnGroup.Text = "Group Data";
			radioBtnGroup.UseVisualStyleBackColor = true;
			radioBtnSingle.AutoSize = true;
			radioBtnSingle.Location = new System.Drawing.Point(30, 25);
			radioBtnSingle.Name = "radioBtnSingle";
			radioBtnSingle.Size = new System.Drawing.Size(80, 17);
			radioBtnSingle.TabIndex = 0;
			radioBtnSingle.TabStop = true;
			radioBtnSingle.Text = "Single Data";
			radioBtnSingle.UseVisualStyleBackColor = true;
			btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			btnOK.Location = new System.Drawing.Point(22, 293);
			btnOK.Name = "btnOK";
			btnOK.Size = new System.Drawing.Size(75, 25);
			btnOK.TabIndex = 1;
			btnOK.Text = "&OK";
			btnOK.UseVisualStyleBackColor = true;
			btnOK.Click += new System.EventHandler(btnOK_Click);
			btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btnCancel.Location = new System.Drawing.Point(134, 293);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new System.Drawing.Size(75, 25);
			btnCancel.TabIndex = 2;
			btnCancel.Text = "&Cancel";
			btnCancel.UseVisualStyleBackColor = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			CancelButton = btnCancel;
			ClientSize = new System.Drawing.Size(230, 327);
			this.Controls.Add(btnCancel);
			this.Controls.Add(btnOK);
			this.Controls.Add(group);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			helpProviderSelectRuleType.SetHelpKeyword(this, "Reference\\RuleTypeSelect.htm");
			helpProviderSelectRuleType.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			MaximizeBox = false;
			MinimizeBox = false;
			this.Name = "RuleTypeSelect";
			helpProviderSelectRuleType.SetShowHelp(this, true);
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Rule Type";
			Load += new System.EventHandler(RuleTypeSelect_Load);
			group.ResumeLayout(false);
			group.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
		#region My Code
		/// <summary>
		/// Static, so the last confirmed choice is shared by all instances and outlives the dialog;
		/// setting RuleType on one instance changes it for every one.
		/// </summary>
		private static EnumRuleType mRuleType = EnumRuleType.SingleRule;
		public EnumRuleType RuleType
		{
			get
			{
				return mRuleType;
			}
			set
			{
				mRuleType = value;
			}
		}
		public RuleTypeSelect()
		{
			InitializeComponent();
		}
		private void RuleTypeSelect_Load(object sender, System.EventArgs e)
		{
			// The help file path is set here at Load; InitializeComponent only sets the topic
			// keyword and navigator used for F1.
			helpProviderSelectRuleType.HelpNamespace = HelpFunction.GetHelpPath();
			// Every opening resets to Single Data, so the stored choice is never shown
			// preselected.
			radioBtnSingle.Checked = true;
		}
		/// <summary>
		/// Cancel never reaches here, so cancelling keeps the previous rule type.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// At most one button is checked, so the order of tests does not change the result; if
			// none is checked, mRuleType keeps its earlier value.
			if (radioBtnSingle.Checked)
			{
				mRuleType = EnumRuleType.SingleRule;
			}
			else if (radioBtnGroup.Checked)
			{
				mRuleType = EnumRuleType.GroupRule;
			}
			else if (radioBtnPerlScript.Checked)
			{
				mRuleType = EnumRuleType.PerlScript;
			}
			else if (radioBtnPlugin.Checked)
			{
				mRuleType = EnumRuleType.PluginRule;
			}
			else if (radioBtnPython.Checked)
			{
				mRuleType = EnumRuleType.PythonScript;
			}
			else if (radioBtnRuby.Checked)
			{
				mRuleType = EnumRuleType.RubyScript;
			}
			else if (radioBtnExe.Checked)
			{
				mRuleType = EnumRuleType.UserExe;
			}
			else if (radioBtnEcho.Checked)
			{
				mRuleType = EnumRuleType.Echo;
			}
			// btnOK carries DialogResult.OK, so the caller still gets OK.
			Close();
		}
		#endregion
	}
}
