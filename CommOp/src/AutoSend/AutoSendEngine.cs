using System;
using System.Threading;
using CommOp.AutoSendPlugin;
using CommOp.Data;
using CommOp.DevInterface;

namespace CommOp
{
	/// <summary>
	/// Runs Configuration.AutoSendRules: Start, Pause and Resume raise their events, each received
	/// chunk raises DataReceived and every Options.AutoSendInterval ms Loop while running. Every
	/// valid rule that matches has its ST_SendData sent in order, each its delay after the match.
	/// </summary>
	public class AutoSendEngine
	{
		private readonly Configuration mConfig;
		private readonly Action<byte[]> mSend;
		private readonly object mLock = new object();
		private Timer mTimer;
		private bool mRunning;
		private bool mPaused;
		private int mLoopBusy;

		/// <summary>
		/// A rule that failed (a missing program, a bad DLL, output that is no hex) tells here.
		/// </summary>
		public event MessageHandler Message;

		public AutoSendEngine(Configuration config, Action<byte[]> send)
		{
			mConfig = config;
			mSend = send;
		}

		public AutoSendEngine(Configuration config, CommLayerBase link)
			: this(config, data => link.Write(data, 0, data.Length))
		{
		}

		public bool IsRunning { get { return mRunning; } }
		public bool IsPaused { get { return mPaused; } }

		public void Start()
		{
			Stop();
			for (int i = 0; i < mConfig.AutoSendRules.GetItemCount(); i++)
				((BaseRule)mConfig.AutoSendRules.GetItem(i)).Reset();
			mRunning = true;
			mPaused = false;
			Raise(EventType.Start, null);
			int interval = Math.Max(1, mConfig.Options.AutoSendInterval);
			mTimer = new Timer(delegate { OnLoop(); }, null, interval, interval);
		}

		public void Pause()
		{
			if (!mRunning || mPaused)
				return;
			mPaused = true;
			Raise(EventType.Pause, null);
		}

		public void Resume()
		{
			if (!mRunning || !mPaused)
				return;
			mPaused = false;
			Raise(EventType.Resume, null);
		}

		public void Stop()
		{
			if (mTimer != null)
				mTimer.Dispose();
			mTimer = null;
			// Waits for an event being handled, so no rule runs once Stop returns.
			lock (mLock)
				mRunning = false;
		}

		public void OnDataReceived(byte[] data)
		{
			if (mRunning && !mPaused)
				Raise(EventType.DataReceived, data);
		}

		/// <summary>
		/// A tick that comes while the last Loop still runs is skipped, so slow rules do not pile
		/// up Loop events.
		/// </summary>
		private void OnLoop()
		{
			if (Interlocked.CompareExchange(ref mLoopBusy, 1, 0) != 0)
				return;
			try
			{
				Raise(EventType.Loop, null);
			}
			finally
			{
				mLoopBusy = 0;
			}
		}

		private void Raise(EventType eventType, byte[] data)
		{
			lock (mLock)
			{
				// Checked again here: an event that waited for the lock may come after Pause or Stop.
				bool paused = mPaused && (eventType == EventType.Loop || eventType == EventType.DataReceived);
				if (!mRunning || paused)
					return;
				AutoSendMessage msg = new AutoSendMessage(eventType, data);
				for (int i = 0; i < mConfig.AutoSendRules.GetItemCount(); i++)
				{
					BaseRule rule = (BaseRule)mConfig.AutoSendRules.GetItem(i);
					if (!rule.IsRuleValid)
						continue;
					ScriptRule script = rule as ScriptRule;
					if (script != null)
						script.Options = mConfig.Options;
					try
					{
						if (rule.Match(msg))
							Send(rule.GetSendData());
					}
					catch (Exception ex)
					{
						OnMessage(rule.Name + ": " + ex.Message);
					}
				}
			}
		}

		/// <summary>
		/// Sends the data in order on a worker thread, each DelayInMilliSeconds after now.
		/// </summary>
		private void Send(ST_SendData[] sendData)
		{
			DateTime matched = DateTime.Now;
			ThreadPool.QueueUserWorkItem(delegate
			{
				foreach (ST_SendData item in sendData)
				{
					TimeSpan wait = matched.AddMilliseconds(item.DelayInMilliSeconds) - DateTime.Now;
					if (wait > TimeSpan.Zero)
						Thread.Sleep(wait);
					if (!mRunning || item.Data == null || item.Data.Length == 0)
						continue;
					try
					{
						mSend(item.Data);
					}
					catch (Exception ex)
					{
						OnMessage(ex.Message);
					}
				}
			});
		}

		private void OnMessage(string text)
		{
			MessageHandler handler = Message;
			if (handler != null)
				handler(this, new MessageArgs(text));
		}
	}
}
