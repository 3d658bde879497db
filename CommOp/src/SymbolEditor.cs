/*
 * Shows one ASCII character's symbol setting as a modal dialog. Load fills the hex-code label, the
 * character label and the symbol text box from AsciiData, then calls RefreshControls to set the
 * check and enabled states. Each click on the check box or a radio button changes one flag in the
 * model and calls RefreshControls again, so the controls always mirror the model. OK copies all
 * three control values back, and the DialogResult set on OK and Cancel closes the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CommOp.Data;

namespace CommOp
{
	/// <summary>
	/// Summary description for EditSymbol.
	/// </summary>
	public class SymbolEditor : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label hexCode;
		private System.Windows.Forms.CheckBox checkBoxUseSym;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton radioBtnShowNothing;
		private System.Windows.Forms.TextBox symStrEditor;
		private System.Windows.Forms.RadioButton radioBtnShowSym;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label labelSym;
        private System.Windows.Forms.HelpProvider helpProviderEditSymbol;

		/// <summary>
		/// The check box and radio buttons write into this object as soon as they change, so the
		/// caller sees those edits even when the dialog is cancelled. Only the symbol text waits
		/// for OK.
		/// </summary>
		public AsciiData AsciiData
		{
			get
			{return mAsciiData;}
			set
			{
				mAsciiData=value;
			}
		}
		AsciiData mAsciiData;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;



	
		public SymbolEditor()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Load reads mAsciiData, so with the parameterless constructor AsciiData must be set
		/// before the form is shown.
		/// </summary>
		public SymbolEditor(AsciiData data)
		{
			InitializeComponent();
			mAsciiData=data;
		}

		private void SymbolEditor_Load(object sender, System.EventArgs e)
		{
            // With the help keyword set in InitializeComponent, F1 on this form opens the
            // EditSymbol topic in the help file at this path.
            helpProviderEditSymbol.HelpNamespace = CommOp.HelpFunction.GetHelpPath();
			// Base-16 conversion gives lowercase digits with no padding, so ToUpper turns id 255
			// from "ff" into "FF".
			string hexText	= Convert.ToString(mAsciiData.id,16).ToUpper();

			// Pads the hex code to two digits. For example, id 10 gives "A" and then "0A", while
			// id 16 gives "10" unchanged.
			hexText		= mAsciiData.id<16?"0"+hexText:hexText;
			hexCode.Text=hexText;
			// The label shows the character itself, drawn inside the framed panel beside the hex
			// code.
			labelSym.Text=Convert.ToChar(mAsciiData.id).ToString();


			// The text is loaded only once here. Typing in the box does not touch the model until
			// OK is clicked.
			symStrEditor.Text= 	mAsciiData.Symbol.Symbol	;

			RefreshControls();
		}

		private void checkBoxUseSym_CheckedChanged(object sender, System.EventArgs e)
		{
			// RefreshControls sets Checked back to the value just stored, so the box does not
			// change again and this handler does not loop.
			mAsciiData.Symbol.UseSymbol=checkBoxUseSym.Checked;
			RefreshControls();
		}
		
		/// <summary>
		/// Copies the model into the controls only. The two radio buttons are always opposite, and
		/// the text box is editable only when symbols are used and "show nothing" is off.
		/// </summary>
		private void RefreshControls()
		{
			checkBoxUseSym.Checked=mAsciiData.Symbol.UseSymbol;

			radioBtnShowNothing.Checked	 =mAsciiData.Symbol.ShowNothing;
			// Both radio buttons sit in groupBox1, so the group already keeps them exclusive.
			// Setting the second one explicitly keeps them consistent.
			radioBtnShowSym.Checked		=!radioBtnShowNothing.Checked ;


			// The chained assignment enables or disables both radio buttons together.
			radioBtnShowNothing.Enabled	= radioBtnShowSym.Enabled	=mAsciiData.Symbol.UseSymbol;
			symStrEditor.Enabled		= mAsciiData.Symbol.UseSymbol && !mAsciiData.Symbol.ShowNothing;

		}

		/// <summary>
		/// Handled on Click rather than CheckedChanged, so setting Checked inside RefreshControls
		/// does not write back into the model.
		/// </summary>
		private void radioBtnShowSym_Click(object sender, System.EventArgs e)
		{
			mAsciiData.Symbol.ShowNothing=false;
			RefreshControls();
		}

		private void radioBtnShowNothing_Click(object sender, System.EventArgs e)
		{
			mAsciiData.Symbol.ShowNothing=true;
			RefreshControls();
		}

		/// <summary>
		/// The button's DialogResult closes the dialog after this runs. The text box value is
		/// stored even when the box is disabled.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Because the controls already mirror the model, these two assignments store the same
			// flags the handlers wrote. Only the symbol text is new.
			mAsciiData.Symbol.UseSymbol	= checkBoxUseSym.Checked;
			mAsciiData.Symbol.ShowNothing   = radioBtnShowNothing.Checked    ;
			mAsciiData.Symbol.Symbol		= symStrEditor.Text;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// When disposing is false, only the base class runs, and components is not touched.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelSym = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.hexCode = new System.Windows.Forms.Label();
            this.checkBoxUseSym = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.symStrEditor = new System.Windows.Forms.TextBox();
            this.radioBtnShowSym = new System.Windows.Forms.RadioButton();
            this.radioBtnShowNothing = new System.Windows.Forms.RadioButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.helpProviderEditSymbol = new System.Windows.Forms.HelpProvider();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(62, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "ASCII Char:";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.labelSym);
            this.panel1.Location = new System.Drawing.Point(83, 9);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(36, 33);
            this.panel1.TabIndex = 1;
            // 
            // labelSym
            // 
            this.labelSym.AutoSize = true;
            this.labelSym.Location = new System.Drawing.Point(9, 10);
            this.labelSym.Name = "labelSym";
            this.labelSym.Size = new System.Drawing.Size(0, 13);
            this.labelSym.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(175, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(90, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "ASCII Code(Hex):";
            // 
            // hexCode
            // 
            this.hexCode.AutoSize = true;
            this.hexCode.Location = new System.Drawing.Point(282, 21);
            this.hexCode.Name = "hexCode";
            this.hexCode.Size = new System.Drawing.Size(19, 13);
            this.hexCode.TabIndex = 3;
            this.hexCode.Text = "00";
            // 
            // checkBoxUseSym
            // 
            this.checkBoxUseSym.AutoSize = true;
            this.checkBoxUseSym.Location = new System.Drawing.Point(14, 60);
            this.checkBoxUseSym.Name = "checkBoxUseSym";
            this.checkBoxUseSym.Size = new System.Drawing.Size(82, 17);
            this.checkBoxUseSym.TabIndex = 4;
            this.checkBoxUseSym.Text = "Use Symbol";
            this.checkBoxUseSym.UseVisualStyleBackColor = true;
            this.checkBoxUseSym.CheckedChanged += new System.EventHandler(this.checkBoxUseSym_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.symStrEditor);
            this.groupBox1.Controls.Add(this.radioBtnShowSym);
            this.groupBox1.Controls.Add(this.radioBtnShowNothing);
            this.groupBox1.Location = new System.Drawing.Point(14, 83);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(328, 91);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Symbol";
            // 
            // symStrEditor
            // 
            this.symStrEditor.Location = new System.Drawing.Point(174, 59);
            this.symStrEditor.Name = "symStrEditor";
            this.symStrEditor.Size = new System.Drawing.Size(128, 20);
            this.symStrEditor.TabIndex = 1;
            // 
            // radioBtnShowSym
            // 
            this.radioBtnShowSym.AutoSize = true;
            this.radioBtnShowSym.Location = new System.Drawing.Point(19, 60);
            this.radioBtnShowSym.Name = "radioBtnShowSym";
            this.radioBtnShowSym.Size = new System.Drawing.Size(134, 17);
            this.radioBtnShowSym.TabIndex = 0;
            this.radioBtnShowSym.TabStop = true;
            this.radioBtnShowSym.Text = "Show As Symbol String";
            this.radioBtnShowSym.UseVisualStyleBackColor = true;
            this.radioBtnShowSym.Click += new System.EventHandler(this.radioBtnShowSym_Click);
            // 
            // radioBtnShowNothing
            // 
            this.radioBtnShowNothing.AutoSize = true;
            this.radioBtnShowNothing.Location = new System.Drawing.Point(19, 22);
            this.radioBtnShowNothing.Name = "radioBtnShowNothing";
            this.radioBtnShowNothing.Size = new System.Drawing.Size(92, 17);
            this.radioBtnShowNothing.TabIndex = 0;
            this.radioBtnShowNothing.TabStop = true;
            this.radioBtnShowNothing.Text = "Show Nothing";
            this.radioBtnShowNothing.UseVisualStyleBackColor = true;
            this.radioBtnShowNothing.Click += new System.EventHandler(this.radioBtnShowNothing_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(67, 181);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(207, 181);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // SymbolEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(354, 218);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.checkBoxUseSym);
            this.Controls.Add(this.hexCode);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label1);
            this.helpProviderEditSymbol.SetHelpKeyword(this, "Reference\\EditSymbol.htm");
            this.helpProviderEditSymbol.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SymbolEditor";
            this.helpProviderEditSymbol.SetShowHelp(this, true);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Edit Symbol";
            this.Load += new System.EventHandler(this.SymbolEditor_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
