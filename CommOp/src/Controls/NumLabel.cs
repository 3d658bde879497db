using System;
using System.Windows.Forms;

namespace CommOp.Controls
{
    /// <summary>
    /// Shows Prefix and the values in hex, as "Length: 0x1A [Hex]", unless IsShowText is set; then
    /// it shows Text as given.
    /// </summary>
    public class NumLabel : Label
    {
        private string mPrefix = "";
        private int[] mValue = new int[] { 0 };
        private bool mIsShowText = false;

        public bool IsShowText
        {
            get { return mIsShowText; }
            set { mIsShowText = value; UpdateText(); }
        }

        public string Prefix
        {
            get { return mPrefix; }
            set { mPrefix = value ?? ""; UpdateText(); }
        }

        public int[] Value
        {
            get { return mValue; }
            set { mValue = value ?? new int[0]; UpdateText(); }
        }

        private void UpdateText()
        {
            if (!mIsShowText)
                Text = string.Format("{0} 0x{1} [Hex]", mPrefix, string.Join(" 0x", Array.ConvertAll(mValue, v => v.ToString("X"))));
        }
    }
}
