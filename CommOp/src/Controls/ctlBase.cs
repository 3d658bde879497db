/*
 * A user control base whose virtual members do nothing or return null or false until a derived
 * control overrides them. Send and HandleFileDropped pass their arguments on to the SendClicked
 * and FileDropped events, and do nothing when no handler is attached.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CommOp;
using CommOp.Data;

namespace CommOp.Controls
{
    public class ctlBase : UserControl
    {
        /// <summary>
        /// Starts as a new instance, so Config is non-null unless a caller assigns null.
        /// </summary>
        protected CommOp.Data.Configuration mConfig = new CommOp.Data.Configuration();
        private IContainer components = null;

        public ctlBase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns null and discards assigned values unless overridden.
        /// </summary>
        public virtual CommonData Data
        {
            get { return null; }
            set { }
        }

        public virtual bool IsSendEnable
        {
            get { return false; }
            set { }
        }

        public CommOp.Data.Configuration Config
        {
            get { return mConfig; }
            set { mConfig = value; }
        }

        public virtual void Init(BaseData data)
        {
        }

        public event SendClickHandler SendClicked;
        public virtual void Send(object sender, SendDataEventArgs e)
        {
            // With no subscribers the event is null, so this check keeps Send from throwing.
            if (SendClicked != null)
                SendClicked(sender, e);
        }

        public event FileDropHandler FileDropped;
        public virtual void HandleFileDropped(object sender, string[] e)
        {
            if (FileDropped != null)
                FileDropped(sender, e);
        }

        public virtual void OnDataReceived(DataReceivedEventArgs e)
        {
        }

        public virtual void OnDataSent(byte[] data)
        {
        }

        public virtual void OnLinkStatusChanged(object sender, LinkStatusChangeEventArgs e)
        {
        }

        public virtual void OnLineStatusChanged(object sender, LineStatusChangeEventArgs e)
        {
        }

        public virtual void OnMessage(object sender, MessageArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never creates components, so it stays null here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // ctlBase
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Name = "ctlBase";
            Size = new System.Drawing.Size(372, 115);
            ResumeLayout(false);
        }
    }
}
