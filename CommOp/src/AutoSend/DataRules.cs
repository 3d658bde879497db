/*
 * Builds auto-send rules and implements the data-driven ones: Match inspects an AutoSendMessage
 * and, when it returns true, GetSendData gives the bytes to send, each with its delay. Single and
 * Group rules match received data that contain their trigger bytes; Echo matches any non-empty
 * received chunk and replays it, so its Match must run before its GetSendData. Edit works on a
 * Copy and returns null on cancel or bad input, leaving the rule it was called on unchanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CommOp.AutoSendPlugin;
using CommOp.Data;
using CommOp.DevInterface;

namespace CommOp
{
	/// <summary>
	/// Builds the rule of a RuleTypeSelect choice, and gives the rows of the rule list.
	/// </summary>
	public static class RuleFactory
	{
		/// <summary>
		/// Any type not listed here yields an EchoRule.
		/// </summary>
		public static BaseRule Create(EnumRuleType type)
		{
			switch (type)
			{
				case EnumRuleType.SingleRule: return new SingleRule();
				case EnumRuleType.GroupRule: return new GroupRule();
				case EnumRuleType.PerlScript: return new PerlScriptRule();
				case EnumRuleType.PluginRule: return new PluginRule();
				case EnumRuleType.PythonScript: return new PythonScriptRule();
				case EnumRuleType.RubyScript: return new RubyScriptRule();
				case EnumRuleType.UserExe: return new UserExeRule();
				default: return new EchoRule();
			}
		}

		/// <summary>
		/// Columns in order: valid flag, name, type label, comments.
		/// </summary>
		public static string[] GetItemStrings(BaseRule rule, string typeName)
		{
			return new string[] { rule.IsRuleValid ? "Yes" : "No", rule.Name, typeName, rule.Comments };
		}

		/// <summary>
		/// True when pattern (not empty) occurs in data.
		/// </summary>
		public static bool Contains(byte[] data, byte[] pattern)
		{
			// An empty or null trigger never matches, so such a rule never fires.
			if (pattern == null || pattern.Length == 0)
				return false;
			// Tries every start where the pattern still fits; for data 01 02 03 and pattern 02 03,
			// i = 0 fails at j = 0 and i = 1 reaches j = 2, giving true. A pattern longer than the
			// data gives false without any comparison.
			for (int i = 0; i + pattern.Length <= data.Length; i++)
			{
				int j = 0;
				while (j < pattern.Length && data[i + j] == pattern[j])
					j++;
				if (j == pattern.Length)
					return true;
			}
			return false;
		}
	}

	/// <summary>
	/// A reply of a Group rule, sent DelayInMilliSeconds after the match.
	/// </summary>
	[Serializable]
	public class RuleReply
	{
		public CommonData Data = new CommonData();
		public int DelayInMilliSeconds;
	}

	/// <summary>
	/// Single data: one reply when received data contain the trigger.
	/// </summary>
	[Serializable]
	public class SingleRule : BaseRule
	{
		public CommonData Trigger = new CommonData();
		public CommonData Reply = new CommonData();

		public override BaseData Copy()
		{
			// MemberwiseClone shares the CommonData objects, so both are replaced with copies;
			// otherwise editing the copy would change the original.
			SingleRule rule = (SingleRule)MemberwiseClone();
			rule.Trigger = (CommonData)Trigger.Copy();
			rule.Reply = (CommonData)Reply.Copy();
			return rule;
		}

		public override BaseRule Edit()
		{
			SingleRule rule = (SingleRule)Copy();
			using (RuleEditor editor = new RuleEditor("Single Data Rule", rule))
			{
				ComboBox triggerFormat, replyFormat;
				TextBox trigger = editor.AddDataBox("Trigger", rule.Trigger, out triggerFormat);
				TextBox reply = editor.AddDataBox("Reply", rule.Reply, out replyFormat);
				if (!editor.Run(rule))
					return null;
				// A parse error shows a message and returns null, discarding the edited copy.
				try
				{
					rule.Trigger.Content = RuleEditor.ReadData(trigger, triggerFormat);
					// The format is taken from the combo box index, so its items must be in
					// emViewFormat order.
					rule.Trigger.Format = (emViewFormat)triggerFormat.SelectedIndex;
					rule.Reply.Content = RuleEditor.ReadData(reply, replyFormat);
					rule.Reply.Format = (emViewFormat)replyFormat.SelectedIndex;
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, "Single Data Rule");
					return null;
				}
			}
			return rule;
		}

		public override bool Match(AutoSendMessage msg)
		{
			return msg.Event == EventType.DataReceived && RuleFactory.Contains(msg.Data, Trigger.Content);
		}

		public override ST_SendData[] GetSendData()
		{
			// Delay 0: sent right after the match.
			return new ST_SendData[] { new ST_SendData(Reply.Content, 0) };
		}

		public override string GetShowString()
		{
			return "On " + Trigger.GetViewString() + " send " + Reply.GetViewString();
		}

		public override string[] GetItemStrings()
		{
			return RuleFactory.GetItemStrings(this, "Single Data");
		}
	}

	/// <summary>
	/// Group data: on the trigger, a list of replies, each after its delay.
	/// </summary>
	[Serializable]
	public class GroupRule : BaseRule
	{
		public CommonData Trigger = new CommonData();
		public List<RuleReply> Replies = new List<RuleReply>();

		public override BaseData Copy()
		{
			GroupRule rule = (GroupRule)MemberwiseClone();
			rule.Trigger = (CommonData)Trigger.Copy();
			// Each reply is rebuilt with copied data, so the copy shares no RuleReply with the
			// original.
			rule.Replies = Replies.ConvertAll(r => new RuleReply { Data = (CommonData)r.Data.Copy(), DelayInMilliSeconds = r.DelayInMilliSeconds });
			return rule;
		}

		/// <summary>
		/// The replies are edited as lines "delay-in-ms data", the data in the reply format.
		/// </summary>
		public override BaseRule Edit()
		{
			GroupRule rule = (GroupRule)Copy();
			using (RuleEditor editor = new RuleEditor("Group Data Rule", rule))
			{
				ComboBox triggerFormat;
				TextBox trigger = editor.AddDataBox("Trigger", rule.Trigger, out triggerFormat);
				// All replies are shown and parsed back in one format, the first reply's, or a new
				// CommonData's format when there are none.
				CommonData first = rule.Replies.Count > 0 ? rule.Replies[0].Data : new CommonData();
				ComboBox replyFormat = editor.AddFormatBox("Reply format", first.Format);
				// A reply with delay 100 and bytes shown as "41 42" becomes the line "100 41 42".
				List<string> lines = rule.Replies.ConvertAll(r => r.DelayInMilliSeconds + " " + CommonData.GetViewString(r.Data.Content, first.Format));
				TextBox replies = editor.AddTextBox("Delay(ms) Reply", string.Join("\r\n", lines.ToArray()), true);
				if (!editor.Run(rule))
					return null;
				try
				{
					rule.Trigger.Content = RuleEditor.ReadData(trigger, triggerFormat);
					rule.Trigger.Format = (emViewFormat)triggerFormat.SelectedIndex;
					rule.Replies.Clear();
					foreach (string line in replies.Lines)
					{
						// Leading spaces are trimmed and blank lines skipped; the first space
						// splits the delay from the data, so "250" alone gives delay 250 with
						// empty data. A bad number makes int.Parse throw, which the catch turns
						// into null.
						string text = line.TrimStart();
						if (text.Length == 0)
							continue;
						int space = text.IndexOf(' ');
						RuleReply reply = new RuleReply();
						reply.DelayInMilliSeconds = int.Parse(space < 0 ? text : text.Substring(0, space));
						reply.Data.Format = (emViewFormat)replyFormat.SelectedIndex;
						reply.Data.Content = CommonData.GetBytes(space < 0 ? "" : text.Substring(space + 1), reply.Data.Format, "\r\n");
						rule.Replies.Add(reply);
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, "Group Data Rule");
					return null;
				}
			}
			return rule;
		}

		public override bool Match(AutoSendMessage msg)
		{
			return msg.Event == EventType.DataReceived && RuleFactory.Contains(msg.Data, Trigger.Content);
		}

		public override ST_SendData[] GetSendData()
		{
			// One entry per reply, in list order, each with its own delay.
			return Replies.ConvertAll(r => new ST_SendData(r.Data.Content, r.DelayInMilliSeconds)).ToArray();
		}

		public override string GetShowString()
		{
			return "On " + Trigger.GetViewString() + " send " + Replies.Count + " replies";
		}

		public override string[] GetItemStrings()
		{
			return RuleFactory.GetItemStrings(this, "Group Data");
		}
	}

	/// <summary>
	/// Echo: sends back what was received.
	/// </summary>
	[Serializable]
	public class EchoRule : BaseRule
	{
		/// <summary>
		/// Carries the received data from Match to GetSendData and is not serialized.
		/// </summary>
		[NonSerialized]
		private byte[] mData;

		public override BaseRule Edit()
		{
			EchoRule rule = (EchoRule)Copy();
			using (RuleEditor editor = new RuleEditor("Echo Rule", rule))
			{
				if (!editor.Run(rule))
					return null;
			}
			return rule;
		}

		public override bool Match(AutoSendMessage msg)
		{
			// Copied so that later changes to the received buffer cannot change what is echoed.
			mData = (byte[])msg.Data.Clone();
			return msg.Event == EventType.DataReceived && mData.Length > 0;
		}

		public override ST_SendData[] GetSendData()
		{
			return new ST_SendData[] { new ST_SendData(mData, 0) };
		}

		public override string GetShowString()
		{
			return "Send back what was received";
		}

		public override string[] GetItemStrings()
		{
			return RuleFactory.GetItemStrings(this, "Echo");
		}
	}
}
