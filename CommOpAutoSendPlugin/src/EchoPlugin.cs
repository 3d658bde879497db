/*
 * Echoes data back: a DataReceived event with a non-empty payload returns a new copy of the
 * received bytes to send, and every other call returns null. Both settings methods report that
 * there is no settings window.
 */
using System;
using System.Windows.Forms;
using CommOp.AutoSendPlugin;

namespace CommOp.AutoSendPlugin
{
    /// <summary>
    /// 回显插件：无论收到什么数据，立即将其原样发送回对端
    /// </summary>
    public class EchoPlugin : IAutoSendPlugin
    {
        /// <summary>
        /// 处理收到的数据事件，将收到的数据原样返回
        /// </summary>
        /// <param name="eventType">事件类型，仅处理DataReceived事件</param>
        /// <param name="data">收到的原始数据</param>
        /// <returns>需要发送的数据（收到的原始数据），如果非接收事件或无数据则返回null</returns>
        public byte[] ProcessEvent(EventType eventType, byte[] data)
        {
            // Stays null for other event types or for null or empty data, so the plugin returns
            // nothing to send.
            byte[] sendData = null;

            // 只处理数据接收事件，且数据不为空
            if (eventType == EventType.DataReceived && data != null && data.Length > 0)
            {
                // 创建收到数据的副本
                sendData = new byte[data.Length];
                // A separate array, so later changes to the caller's buffer do not alter the
                // returned bytes.
                Array.Copy(data, sendData, data.Length);
            }

            return sendData;
        }

        /// <summary>
        /// 打开插件设置窗口（该插件无设置界面）
        /// </summary>
        /// <param name="parent">父窗口</param>
        /// <returns>始终返回false</returns>
        public bool Setting(Form parent)
        {
            // The parent form is not used and nothing is shown.
            return false; // 无设置界面
        }

        /// <summary>
        /// 检查插件是否有设置界面（该插件无设置界面）
        /// </summary>
        /// <returns>始终返回false</returns>
        public bool IsSettingAvailable()
        {
            return false; // 无设置界面
        }
    }
}
