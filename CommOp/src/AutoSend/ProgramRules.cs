/*
 * Rules that hand each auto-send event to outside code and send back the bytes it returns. The
 * outside code is either a loaded .NET plug-in or a process started for each event, which is a
 * console program or a script run by a Perl, Python or Ruby interpreter. Each rule's Match runs
 * that code and keeps the reply in a non-serialized field; GetSendData wraps that kept reply, so
 * Match must run before GetSendData on the same rule object. Edit works on a Copy shown in a
 * RuleEditor and returns null on cancel, leaving the original rule as it was. The process rules
 * differ only in Title, FileFilter and the start info they build.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CommOp.AutoSendPlugin;
using CommOp.Data;
using CommOp.DevInterface;

namespace CommOp
{
	/// <summary>
	/// Plug-in: a .NET DLL with a public class implementing IAutoSendPlugin gets every event and
	/// sends what it returns.
	/// </summary>
	[Serializable]
	public class PluginRule : BaseRule
	{
		/// <summary>
		/// Serialized path of the DLL; the loaded instance is not serialized, so after
		/// deserialization it is null and GetPlugin loads it again from this path.
		/// </summary>
		public string DllPath = "";
		[NonSerialized]
		private CommOp.AutoSendPlugin.IAutoSendPlugin mPlugin;
		[NonSerialized]
		private byte[] mData;

		/// <summary>
		/// The plug-in of the DLL, loaded on first use; throws when the DLL has none.
		/// </summary>
		public CommOp.AutoSendPlugin.IAutoSendPlugin GetPlugin()
		{
			// Lazy load: the first call loads the assembly and later calls reuse the instance, so
			// plug-in state lives as long as this rule object. If LoadPlugin throws, mPlugin stays
			// null and the next call tries again.
			if (mPlugin == null)
				mPlugin = LoadPlugin(DllPath);
			return mPlugin;
		}

		public static CommOp.AutoSendPlugin.IAutoSendPlugin LoadPlugin(string path)
		{
			// Takes the first public, non-abstract type assignable to the interface, in the order
			// GetExportedTypes returns them; Activator.CreateInstance needs a public parameterless
			// constructor and throws without one.
			foreach (Type type in Assembly.LoadFrom(path).GetExportedTypes())
			{
				if (!type.IsAbstract && typeof(CommOp.AutoSendPlugin.IAutoSendPlugin).IsAssignableFrom(type))
					return (CommOp.AutoSendPlugin.IAutoSendPlugin)Activator.CreateInstance(type);
			}
			throw new InvalidOperationException(path + " has no class that implements IAutoSendPlugin.");
		}

		public override BaseRule Edit()
		{
			PluginRule rule = (PluginRule)Copy();
			using (RuleEditor editor = new RuleEditor("Plug-in Rule", rule))
			{
				TextBox path = editor.AddFileBox("Plug-in DLL", rule.DllPath, "Plug-in (*.dll)|*.dll|All files (*.*)|*.*");
				editor.AddButton("Settings...", delegate
				{
					try
					{
						// The path box may have changed before OK is pressed, so the plug-in is
						// loaded from the typed path first. DllPath is set only after that load
						// succeeds, so a bad path leaves the copy on its old plug-in and the
						// message box shows why.
						if (path.Text != rule.DllPath)
						{
							rule.mPlugin = LoadPlugin(path.Text);
							rule.DllPath = path.Text;
						}
						if (rule.GetPlugin().IsSettingAvailable())
							rule.GetPlugin().Setting(editor);
						else
							MessageBox.Show(editor, "This plug-in has no settings.", "Plug-in Rule");
					}
					catch (Exception ex)
					{
						MessageBox.Show(editor, ex.Message, "Plug-in Rule");
					}
				});
				if (!editor.Run(rule))
					return null;
				// If Settings already loaded the typed path, DllPath already equals it and the
				// configured instance is kept. Only a path changed after that drops the instance,
				// so that GetPlugin reloads from the new DLL.
				if (path.Text != rule.DllPath)
					rule.mPlugin = null;
				rule.DllPath = path.Text;
			}
			return rule;
		}

		public override bool Match(AutoSendMessage msg)
		{
			// The plug-in's reply is kept for GetSendData; a null or empty reply means no match,
			// so nothing is sent.
			mData = GetPlugin().ProcessEvent(msg.Event, msg.Data);
			return mData != null && mData.Length > 0;
		}

		public override ST_SendData[] GetSendData()
		{
			return new ST_SendData[] { new ST_SendData(mData, 0) };
		}

		public override string GetShowString()
		{
			return "Plug-in " + DllPath;
		}

		public override string[] GetItemStrings()
		{
			return RuleFactory.GetItemStrings(this, "Plug-in (.net Dll)");
		}
	}

	/// <summary>
	/// A rule run by a program in UserExeSample's line protocol: one process per event, which gets
	/// the line "Event[,hex pairs of the received data]" on stdin and prints the hex pairs to send.
	/// </summary>
	[Serializable]
	public abstract class ProcessRule : BaseRule
	{
		/// <summary>
		/// Path of the program or script; the folder holding it becomes the working directory of
		/// each run.
		/// </summary>
		public string Path = "";
		[NonSerialized]
		private byte[] mData;

		protected abstract string Title { get; }
		protected abstract string FileFilter { get; }
		protected abstract ProcessStartInfo GetStartInfo();

		public override BaseRule Edit()
		{
			ProcessRule rule = (ProcessRule)Copy();
			using (RuleEditor editor = new RuleEditor(Title + " Rule", rule))
			{
				TextBox path = editor.AddFileBox(Title, rule.Path, FileFilter);
				if (!editor.Run(rule))
					return null;
				rule.Path = path.Text;
			}
			return rule;
		}

		public override bool Match(AutoSendMessage msg)
		{
			// A DataReceived event sends the event name, a comma and CommonData's hex view of the
			// received bytes; every other event sends only its name.
			string line = msg.Event.ToString();
			if (msg.Event == EventType.DataReceived)
				line += "," + CommonData.GetViewString(msg.Data, emViewFormat.Hex);
			ProcessStartInfo info = GetStartInfo();
			// UseShellExecute must be false for stdin and stdout to be redirected; derived classes
			// supply only the file name and arguments.
			info.UseShellExecute = false;
			info.CreateNoWindow = true;
			info.RedirectStandardInput = true;
			info.RedirectStandardOutput = true;
			// GetFullPath first resolves a relative Path against the current directory, so the
			// child always starts in the folder that holds the program or script.
			info.WorkingDirectory = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path));
			using (Process process = Process.Start(info))
			{
				process.StandardInput.WriteLine(line);
				// Closing stdin lets a child that reads to end of input go on. Output is read to
				// the end before WaitForExit, so a full output pipe cannot block the child while
				// this thread waits.
				process.StandardInput.Close();
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				// Whatever the process printed is parsed as hex. All of this runs on the calling
				// thread, so Match blocks until the process exits.
				mData = CommonData.GetBytesFromHexString(output);
			}
			return mData.Length > 0;
		}

		public override ST_SendData[] GetSendData()
		{
			return new ST_SendData[] { new ST_SendData(mData, 0) };
		}

		public override string GetShowString()
		{
			return Title + " " + Path;
		}

		public override string[] GetItemStrings()
		{
			return RuleFactory.GetItemStrings(this, Title);
		}
	}

	[Serializable]
	public class UserExeRule : ProcessRule
	{
		protected override string Title { get { return "EXE (Console)"; } }
		protected override string FileFilter { get { return "Programs (*.exe)|*.exe|All files (*.*)|*.*"; } }

		protected override ProcessStartInfo GetStartInfo()
		{
			return new ProcessStartInfo(Path);
		}
	}

	/// <summary>
	/// A script run by the interpreter whose path Options keeps; the engine hands the Options in.
	/// </summary>
	[Serializable]
	public abstract class ScriptRule : ProcessRule
	{
		/// <summary>
		/// Not serialized, so it is null until the engine sets it; GetStartInfo then falls back to
		/// a new Options.
		/// </summary>
		[NonSerialized]
		public Options Options;

		protected abstract string GetInterpreter(Options options);

		protected override ProcessStartInfo GetStartInfo()
		{
			// The script path is quoted so that a path with spaces reaches the interpreter as a
			// single argument.
			return new ProcessStartInfo(GetInterpreter(Options ?? new Options()), "\"" + Path + "\"");
		}
	}

	[Serializable]
	public class PerlScriptRule : ScriptRule
	{
		protected override string Title { get { return "Perl Script"; } }
		protected override string FileFilter { get { return "Perl scripts (*.pl)|*.pl|All files (*.*)|*.*"; } }
		protected override string GetInterpreter(Options options) { return options.PerlInterperterPath; }
	}

	[Serializable]
	public class PythonScriptRule : ScriptRule
	{
		protected override string Title { get { return "Python Script"; } }
		protected override string FileFilter { get { return "Python scripts (*.py)|*.py|All files (*.*)|*.*"; } }
		protected override string GetInterpreter(Options options) { return options.PythonInterperterPath; }
	}

	[Serializable]
	public class RubyScriptRule : ScriptRule
	{
		protected override string Title { get { return "Ruby Script"; } }
		protected override string FileFilter { get { return "Ruby scripts (*.rb)|*.rb|All files (*.*)|*.*"; } }
		protected override string GetInterpreter(Options options) { return options.RubyInterperterPath; }
	}
}
