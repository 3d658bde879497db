/*
 * Tests each quick-send panel type alone, without a link. Each panel gets Init(null) and sending
 * enabled, and the data of every SendClicked event is collected in a list to check the bytes and
 * format produced. Private controls are reached by reflection, and CloseModal answers the dialogs
 * that some actions open so a test does not block on them. The list tests add panels through
 * ctlQuickSendList's AddPanel, save and load them through QuickSendListControlData, and compare
 * the panel types, tab names and field values that come back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CommOp.Controls;
using CommOp.Data;
using CommOp.Parser;
using Xunit;

namespace CommOp.Tests
{
    public class QuickSendTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Walks up the base types with DeclaredOnly, because GetField on a derived type does not
        /// return private fields declared in a base class. It throws MissingFieldException with the
        /// name if no type in the chain declares the field.
        /// </summary>
        static T F<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (f != null)
                    return (T)f.GetValue(o);
            }
            throw new MissingFieldException(name);
        }

        /// <summary>
        /// The method is looked up on the runtime type, and the args are passed as given, so they
        /// must match the handler's parameters.
        /// </summary>
        static void Call(object o, string name, params object[] args)
        {
            o.GetType().GetMethod(name, Any).Invoke(o, args);
        }

        static void Click(object o, string handler)
        {
            Call(o, handler, o, EventArgs.Empty);
        }

        /// <summary>
        /// Subscribes before any send; the list fills in the order the panel raises SendClicked.
        /// </summary>
        static List<CommonData> Sent(ctlBase panel)
        {
            List<CommonData> sent = new List<CommonData>();
            panel.SendClicked += (s, e) => sent.Add(e.Data);
            return sent;
        }

        /// <summary>
        /// With Init(null) and sending enabled, the send buttons act with no link or configuration.
        /// </summary>
        static T Panel<T>() where T : ctlQuickSend, new()
        {
            T panel = new T();
            panel.Init(null);
            panel.IsSendEnable = true;
            return panel;
        }

        /// <summary>
        /// Runs the action, closing the first modal form it opens (or handing it to answer); gives
        /// that form's type name.
        /// </summary>
        internal static string CloseModal(Action action, Action<Form> answer = null)
        {
            string shown = null;
            // A Windows Forms timer ticks on the UI thread even while the action blocks inside a
            // modal dialog's message loop, so a tick can find the modal form among
            // Application.OpenForms. The timer is stopped before answering so one form is not
            // handled twice. Without an answer the form is just closed, and if no modal form
            // opens, shown stays null.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                    if (f.Modal)
                    {
                        shown = f.GetType().Name;
                        timer.Stop();
                        (answer ?? (m => m.Close()))(f);
                        return;
                    }
            };
            timer.Start();
            action();
            timer.Dispose();
            return shown;
        }

        [Fact]
        public void StandardSendsTextWithCrAndHexWithCheckSum()
        {
            ctlStandardQuickSend panel = Panel<ctlStandardQuickSend>();
            List<CommonData> sent = Sent(panel);
            F<CheckBox>(panel, "chkAddReturn").Checked = true;
            F<RichTextBox>(panel, "txtQuickSend").Text = "AT";
            Click(panel, "btnSend_Click");
            F<ComboBox>(panel, "cmbShowFormat").SelectedIndex = 1;
            F<CheckBox>(panel, "chkCheckSum").Checked = true;
            F<RichTextBox>(panel, "txtQuickSend").Text = "01 02 03";
            Click(panel, "btnSend_Click");
            // "AT" with the return option gives 41 54 and then 0D 0A. Hex 01 02 03 with the
            // checksum box checked gets 06 appended, the byte sum 1+2+3.
            Assert.Equal(new byte[] { 0x41, 0x54, 0x0D, 0x0A }, sent[0].Content);
            Assert.Equal(new byte[] { 1, 2, 3, 6 }, sent[1].Content);
            Assert.Equal(emViewFormat.Hex, sent[1].Format);
        }

        [Fact]
        public void StandardRefusesBadHexToken()
        {
            ctlStandardQuickSend panel = Panel<ctlStandardQuickSend>();
            List<CommonData> sent = Sent(panel);
            RichTextBox txt = F<RichTextBox>(panel, "txtQuickSend");
            F<ComboBox>(panel, "cmbShowFormat").SelectedIndex = 1;
            txt.Text = "01 ZZ 03";
            string shown = CloseModal(() => Click(panel, "btnSend_Click"));
            Assert.NotNull(shown);
            Assert.Empty(sent);
            // The bad token "ZZ" starts at index 3 and is 2 characters long, and the panel selects
            // it for the user.
            Assert.Equal(3, txt.SelectionStart);
            Assert.Equal(2, txt.SelectionLength);
            // Picking FILE with text that does not parse is refused as for TEXT: HEX is kept.
            ComboBox format = F<ComboBox>(panel, "cmbShowFormat");
            // Switching to FILE shows a message and puts the combo and the panel's data format
            // back to HEX.
            Assert.NotNull(CloseModal(() => format.SelectedIndex = (int)emViewFormat.File));
            Assert.Equal((int)emViewFormat.Hex, format.SelectedIndex);
            Assert.Equal(emViewFormat.Hex, F<CommonData>(panel, "mData").Format);
        }

        [Fact]
        public void StandardEditToDecShowsAndSendsTheEditedData()
        {
            ctlStandardQuickSend panel = Panel<ctlStandardQuickSend>();
            List<CommonData> sent = Sent(panel);
            F<ComboBox>(panel, "cmbShowFormat").SelectedIndex = 1;
            F<RichTextBox>(panel, "txtQuickSend").Text = "AA BB CC";
            CloseModal(() => F<Button>(panel, "btnEdit").PerformClick(), form =>
            {
                F<ComboBox>(form, "cmbFormat").SelectedIndex = (int)emViewFormat.Dec;
                F<Button>(form, "btnOK").PerformClick();
            });
            // AA BB CC in decimal is 170 187 204; sending the edited text still gives the same
            // bytes.
            Assert.Equal("170 187 204", F<RichTextBox>(panel, "txtQuickSend").Text);
            F<Button>(panel, "btnSend").PerformClick();
            Assert.Equal(new byte[] { 0xAA, 0xBB, 0xCC }, sent[0].Content);
        }

        [Fact]
        public void StandardHistoryGoesBackAfterTenSends()
        {
            ctlStandardQuickSend panel = Panel<ctlStandardQuickSend>();
            // After ten sends, Prev steps back through the history to the send before the last,
            // "a8".
            for (int i = 0; i < 10; i++)
            {
                F<RichTextBox>(panel, "txtQuickSend").Text = "a" + i;
                F<Button>(panel, "btnSend").PerformClick();
            }
            Button prev = F<Button>(panel, "btnPrev");
            Assert.True(prev.Enabled);
            prev.PerformClick();
            Assert.Equal("a8", F<RichTextBox>(panel, "txtQuickSend").Text);
        }

        [Fact]
        public void BinaryCountersStepBetweenSends()
        {
            ctlBinaryQuickSend panel = Panel<ctlBinaryQuickSend>();
            List<CommonData> sent = Sent(panel);
            F<RichTextBox>(panel, "txtQuickSend").Text = "AA ++ --";
            Click(panel, "btnReset_Click");
            Click(panel, "btnSend_Click");
            Click(panel, "btnSend_Click");
            // After reset, "++" starts at 00 and "--" at FF; each send then moves them one step,
            // to 01 and FE on the second send, while AA stays fixed.
            Assert.Equal(new byte[] { 0xAA, 0x00, 0xFF }, sent[0].Content);
            Assert.Equal(new byte[] { 0xAA, 0x01, 0xFE }, sent[1].Content);
        }

        [Fact]
        public void BinaryShowsDecDataAsDec()
        {
            ctlBinaryQuickSend panel = Panel<ctlBinaryQuickSend>();
            List<CommonData> sent = Sent(panel);
            panel.Data = new CommonData { Format = emViewFormat.Dec, Content = new byte[] { 10, 20 } };
            // Setting decimal data selects combo index 1, and sending it gives back the same
            // bytes.
            Assert.Equal(1, F<ComboBox>(panel, "cmbShowFormat").SelectedIndex);
            Click(panel, "btnSend_Click");
            Assert.Equal(new byte[] { 10, 20 }, sent[0].Content);
        }

        [Fact]
        public void NcdApiModeFramesPayload()
        {
            ctlNcdQuickSend panel = Panel<ctlNcdQuickSend>();
            List<CommonData> sent = Sent(panel);
            F<CheckBox>(panel, "chkAPI").Checked = true;
            F<RichTextBox>(panel, "txtQuickSend").Text = "254 1";
            Click(panel, "btnSend_Click");
            // The API frame is 0xAA, the length 2, the payload 254 1, and then 0xAB. 0xAB is the
            // low byte of 170+2+254+1 = 427.
            Assert.Equal(new byte[] { 0xAA, 2, 254, 1, 0xAB }, sent[0].Content);
            // Calc opens the calculator also on text that is no list of decimal bytes.
            F<RichTextBox>(panel, "txtQuickSend").Text = "abc";
            Assert.Equal("frmCalculator", CloseModal(() => F<Button>(panel, "btnCalc").PerformClick()));
        }

        [Fact]
        public void TerminalSendsEachKey()
        {
            ctlTermianlQuickSend panel = Panel<ctlTermianlQuickSend>();
            List<CommonData> sent = Sent(panel);
            // Each key press is sent at once, and '\r' goes out as 0D 0A; once sending is
            // disabled, 'x' is not sent.
            foreach (char c in "h\r")
                Call(panel, "txtTerminal_KeyPress", panel, new KeyPressEventArgs(c));
            panel.IsSendEnable = false;
            Call(panel, "txtTerminal_KeyPress", panel, new KeyPressEventArgs('x'));
            Assert.Equal(2, sent.Count);
            Assert.Equal(new byte[] { 0x68 }, sent[0].Content);
            Assert.Equal(new byte[] { 0x0D, 0x0A }, sent[1].Content);
        }

        [Fact]
        public void I2CSendsI2CData()
        {
            ctlI2CQuickSend panel = Panel<ctlI2CQuickSend>();
            List<CommonData> sent = Sent(panel);
            F<NumericUpDown>(panel, "numAddress").Value = 0x50;
            F<TextBox>(panel, "txtWrite").Text = "00 1f";
            F<NumericUpDown>(panel, "numReadLength").Value = 4;
            Click(panel, "btnSend_Click");
            // Address 0x50, the write text "00 1f" parsed as hex, and a read length of 4 must all
            // reach the I2CData, which is marked as a read.
            I2CData data = Assert.IsType<I2CData>(sent[0]);
            Assert.Equal(0x50, data.Address);
            Assert.Equal(new byte[] { 0x00, 0x1F }, data.Content);
            Assert.Equal(4, data.ReadDataLength);
            Assert.True(data.IsRead);
        }

        [Fact]
        public void StructurePacksFieldsInOrder()
        {
            ctlStructureDataQuickSend panel = Panel<ctlStructureDataQuickSend>();
            List<CommonData> sent = Sent(panel);
            ComboBox type = F<ComboBox>(panel, "cmbType");
            TextBox value = F<TextBox>(panel, "txtValue");
            type.Text = "Int16";
            value.Text = "258";
            Click(panel, "btnAdd_Click");
            type.Text = "Float";
            value.Text = "1.5";
            Click(panel, "btnAdd_Click");
            Click(panel, "btnSend_Click");
            // Int16 258 is 0x0102, stored little-endian as 02 01; float 1.5 is 0x3FC00000 in IEEE
            // 754, stored as 00 00 C0 3F.
            Assert.Equal(new byte[] { 0x02, 0x01, 0x00, 0x00, 0xC0, 0x3F }, sent[0].Content);
        }

        [Fact]
        public void HttpBuildsGetRequest()
        {
            ctlHttpQuickSend panel = Panel<ctlHttpQuickSend>();
            List<CommonData> sent = Sent(panel);
            F<TextBox>(panel, "txtPath").Text = "/index.html";
            F<TextBox>(panel, "txtHost").Text = "127.0.0.1";
            F<TextBox>(panel, "txtHeaders").Text = "Accept: */*";
            Click(panel, "btnSend_Click");
            // Expected request: the request line, the Host header and the extra headers, each
            // ending in CRLF, then an empty line.
            Assert.Equal("GET /index.html HTTP/1.1\r\nHost: 127.0.0.1\r\nAccept: */*\r\n\r\n", sent[0].GetViewString());
        }

        [Fact]
        public void ListSavesAndLoadsPanels()
        {
            ctlQuickSendList list = new ctlQuickSendList();
            var types = new[] { frmSelectQuickSend.SelectQuickSendType.Standard, frmSelectQuickSend.SelectQuickSendType.I2C,
                frmSelectQuickSend.SelectQuickSendType.Http, frmSelectQuickSend.SelectQuickSendType.Customized,
                frmSelectQuickSend.SelectQuickSendType.Terminal, frmSelectQuickSend.SelectQuickSendType.Binary,
                frmSelectQuickSend.SelectQuickSendType.NCD };
            foreach (var t in types)
                Call(list, "AddPanel", t, "P" + t);
            System.Collections.ArrayList panels = F<System.Collections.ArrayList>(list, "mPanels");
            // The second panel (I2C) and the third (HTTP) are edited, to check that field values
            // survive the round trip.
            F<NumericUpDown>(panels[1], "numAddress").Value = 0x21;
            F<TextBox>(panels[2], "txtPath").Text = "/a";
            string path = Path.Combine(Path.GetTempPath(), "qs" + Guid.NewGuid().ToString("N") + ".qsp");
            Assert.True(((QuickSendListControlData)list.ControlData).Save(path));

            ctlQuickSendList loaded = new ctlQuickSendList();
            QuickSendListControlData data = new QuickSendListControlData();
            Assert.True(data.Load(path));
            File.Delete(path);
            loaded.ControlData = data;
            loaded.IsSendEnable = true;
            List<CommonData> sent = Sent(loaded);
            System.Collections.ArrayList again = F<System.Collections.ArrayList>(loaded, "mPanels");
            TabControl tabs = F<TabControl>(loaded, "tabCtrlPage");
            Assert.Equal(types.Length, again.Count);
            for (int i = 0; i < types.Length; i++)
            {
                // Panel types and tab names must come back in the same order.
                Assert.Equal(panels[i].GetType(), again[i].GetType());
                Assert.Equal("P" + types[i], tabs.TabPages[i].Text);
            }
            Assert.Equal("/a", F<TextBox>(again[2], "txtPath").Text);
            Click(again[1], "btnSend_Click");
            // The reloaded I2C panel must send with the saved address.
            Assert.Equal(0x21, ((I2CData)sent[0]).Address);
        }

        [Fact]
        public void ListDeleteKeepsLastTabAndCopyCurrentNeedsOne()
        {
            ctlQuickSendList list = new ctlQuickSendList();
            Call(list, "AddPanel", frmSelectQuickSend.SelectQuickSendType.Standard, "only");
            // Deleting the only tab is refused, so one tab page remains.
            Click(list, "btnDelete_Click");
            Assert.Single(F<TabControl>(list, "tabCtrlPage").TabPages);
            // A loaded list with no panels has nothing to copy.
            list.ControlData = new QuickSendListControlData();
            Call(list, "AddPanel", frmSelectQuickSend.SelectQuickSendType.CopyCurrent, "copy");
            Assert.Empty(F<TabControl>(list, "tabCtrlPage").TabPages);
        }
    }
}
