/*
 * Abstract serializable rule. Subclasses supply message matching, the data to send, editing and
 * display text. The static helpers give four grid column headers and their widths, which line up
 * by index.
 */
using System;

namespace CommOp.Data
{
	[Serializable]
	public abstract class BaseRule : BaseData
	{ 
		public string Name
		{
			get { return mName;}
			set { mName = value;}
		}
		protected string mName;

		/// <summary>
		/// Reads and writes the public IsValid field, so the property and the field always hold the
		/// same value, which is false until set.
		/// </summary>
		public bool IsRuleValid
		{
			get { return IsValid;}
			set { IsValid = value;}
		}
		public bool IsValid = false;

		public virtual void Reset() {}

		public abstract BaseRule Edit();
		public abstract bool Match(Data.AutoSendMessage msg);
		public abstract CommOp.DevInterface.ST_SendData[]  GetSendData();
		public abstract string GetShowString();

		public static string[] GetHeaderStrings()
		{
			return new string[]{"Valid", "Name", "Type", "Comment"};
		}

		public static int[] GetDefaultColumnWidths()
		{
			// Widths pair with GetHeaderStrings by position, so Valid gets 70 and Comment gets
			// 400.
			return new int[]{70,100,100,400};
		}

	} //class

} //namespace CommOp.Data
