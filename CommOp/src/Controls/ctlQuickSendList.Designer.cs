namespace CommOp.Controls
{
    partial class ctlQuickSendList
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.tabCtrlPage = new System.Windows.Forms.TabControl();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnLoad = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.panelQuickSend = new System.Windows.Forms.Panel();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tabCtrlPage);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(782, 30);
            this.panel1.TabIndex = 0;
            // 
            // tabCtrlPage
            // 
            this.tabCtrlPage.AllowDrop = true;
            this.tabCtrlPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabCtrlPage.Location = new System.Drawing.Point(0, 0);
            this.tabCtrlPage.Name = "tabCtrlPage";
            this.tabCtrlPage.SelectedIndex = 0;
            this.tabCtrlPage.Size = new System.Drawing.Size(549, 30);
            this.tabCtrlPage.TabIndex = 1;
            this.tabCtrlPage.DoubleClick += new System.EventHandler(this.tabCtrlPage_DoubleClick);
            this.tabCtrlPage.DragOver += new System.Windows.Forms.DragEventHandler(this.tabCtrlPage_DragOver);
            this.tabCtrlPage.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tabCtrlPage_MouseMove);
            this.tabCtrlPage.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.tabCtrlPage_MouseDoubleClick);
            this.tabCtrlPage.DragDrop += new System.Windows.Forms.DragEventHandler(this.tabCtrlPage_DragDrop);
            this.tabCtrlPage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tabCtrlPage_MouseDown);
            this.tabCtrlPage.SelectedIndexChanged += new System.EventHandler(this.tabCtrlPage_SelectedIndexChanged);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btnSave);
            this.panel3.Controls.Add(this.btnLoad);
            this.panel3.Controls.Add(this.btnDelete);
            this.panel3.Controls.Add(this.btnAdd);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel3.Location = new System.Drawing.Point(549, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(233, 30);
            this.panel3.TabIndex = 0;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(170, 5);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(50, 23);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnLoad
            // 
            this.btnLoad.Location = new System.Drawing.Point(114, 5);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(50, 23);
            this.btnLoad.TabIndex = 2;
            this.btnLoad.Text = "Load";
            this.btnLoad.UseVisualStyleBackColor = true;
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(58, 5);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(50, 23);
            this.btnDelete.TabIndex = 1;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(4, 5);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(50, 23);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // panelQuickSend
            // 
            this.panelQuickSend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelQuickSend.Location = new System.Drawing.Point(3, 33);
            this.panelQuickSend.Name = "panelQuickSend";
            this.panelQuickSend.Size = new System.Drawing.Size(782, 131);
            this.panelQuickSend.TabIndex = 1;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // ctlQuickSendList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.panelQuickSend);
            this.Controls.Add(this.panel1);
            this.Name = "ctlQuickSendList";
            this.Size = new System.Drawing.Size(788, 167);
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panelQuickSend;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.TabControl tabCtrlPage;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnLoad;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
    }
}
