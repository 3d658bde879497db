using System;
using CommOp.AutoSendPlugin;

namespace CommOp.Data
{
    public enum EnumRuleType { SingleRule, GroupRule, PerlScript, PluginRule, PythonScript, RubyScript, UserExe, Echo }

    /// <summary>
    /// An event the auto send rules are asked about, with the received data for DataReceived.
    /// </summary>
    public class AutoSendMessage
    {
        public EventType Event;
        public byte[] Data;

        public AutoSendMessage(EventType eventType, byte[] data)
        {
            Event = eventType;
            Data = data ?? new byte[0];
        }
    }
}

namespace CommOp.DevInterface
{
    /// <summary>
    /// Data a rule sends, DelayInMilliSeconds after its match.
    /// </summary>
    public struct ST_SendData
    {
        public byte[] Data;
        public int DelayInMilliSeconds;

        public ST_SendData(byte[] data, int delayInMilliSeconds)
        {
            Data = data;
            DelayInMilliSeconds = delayInMilliSeconds;
        }
    }
}

namespace CommOp.AutoSendPlugin
{
    public enum EventType { DataReceived, Start, Pause, Resume, Loop }

    /// <summary>
    /// An auto send plug-in: a .NET DLL with a public class that implements this.
    /// </summary>
    public interface IAutoSendPlugin
    {
        /// <summary>
        /// The bytes to send for the event, or null for none.
        /// </summary>
        byte[] ProcessEvent(EventType eventType, byte[] data);
        bool Setting(System.Windows.Forms.Form parent);
        bool IsSettingAvailable();
    }
}
