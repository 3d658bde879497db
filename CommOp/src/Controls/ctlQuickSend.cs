using System;
using CommOp.Data;

namespace CommOp.Controls
{
    /// <summary>
    /// The base of the quick send panels. A panel with repeated sending overrides Start/Stop and
    /// wires its button to btnSendRepeatly_Click; ControlData is what a saved panel list keeps.
    /// </summary>
    public class ctlQuickSend : ctlBase
    {
        protected bool mIsSending = false;

        public virtual BaseData ControlData
        {
            get { return null; }
            set { }
        }

        public virtual bool AddToSendDataList
        {
            get { return false; }
            set { }
        }

        protected virtual void StartSendingRepeatedly()
        {
        }

        public virtual void StopSendingRepeatedly()
        {
            mIsSending = false;
        }

        protected void btnSendRepeatly_Click(object sender, EventArgs e)
        {
            if (mIsSending)
                StopSendingRepeatedly();
            else
                StartSendingRepeatedly();
        }

        /// <summary>
        /// A new, empty panel of the same type.
        /// </summary>
        public virtual ctlQuickSend Clone()
        {
            return (ctlQuickSend)Activator.CreateInstance(GetType());
        }
    }
}
