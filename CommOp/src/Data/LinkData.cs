/*
 * Abstract serializable link that turns its name, type, status and comment into one four-string
 * display row, with the status and comment text left to subclasses.
 */
using System;
namespace CommOp.Data
{
	[Serializable]
	public abstract class LinkData : CommandData
	{

		public string LinkName;

		public abstract LinkType Type	{	get;	}

		public abstract string GetCommentString();

		public abstract string GetStatusString();

		public override string[] GetItemStrings()
		{
			// Type is read from the subclass and shown through ToString.
			return new string[]{LinkName, Type.ToString(), GetStatusString(), GetCommentString()};
		}

		public static string[] GetHeaderStrings()
		{
			// Four slots are allocated but only three labels are given, so the fourth entry is
			// null.
			return new string[4]{tagLinkName, tagType, tagComments, null};
		}

		protected const string tagLinkName	= "LinkName";
		protected const string tagType		= "Type";
		private const string tagComments	= "Comments";
	} //class
}
