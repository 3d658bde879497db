/*
 * Checks the data model without any link. The tests cover byte conversions between hex, decimal
 * and text under the CR setting, the positions input validation reports, the checksum methods, the
 * parser's counter operators, list files in several formats, and saving and loading the
 * configuration. Each test builds its own objects; the counter test changes static counter
 * settings and puts the defaults back at its end.
 */
using System;
using System.IO;
using System.Text;
using CommOp.Data;
using CommOp.Parser;
using Xunit;

// The forms tests share the display and the parser's static counters: run one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CommOp.Tests
{
    public class DataTests
    {
        [Fact]
        public void ConversionsFollowTheFormatAndTheCRSetting()
        {
            // Spaces around and between tokens are ignored, and a single digit such as "d" is one
            // byte, 0x0D.
            Assert.Equal(new byte[] { 0x41, 0x0D, 0x0A }, CommonData.GetBytesFromHexString(" 41 d  0A "));
            Assert.Equal(new byte[] { 65, 13, 255 }, CommonData.GetBytesFromDecString("65 13 255"));
            // Decimal tokens above 255 overflow rather than wrap; a non-hex digit is a format
            // error.
            Assert.Throws<OverflowException>(() => CommonData.GetBytesFromDecString("256"));
            Assert.Throws<FormatException>(() => CommonData.GetBytesFromHexString("4G"));

            // CRstring is itself written in hex; GetCRString turns "0D 0A" into the characters CR
            // LF.
            Options options = new Options { CRstring = "0D 0A" };
            Assert.Equal("\r\n", options.GetCRString());
            // In text input both "\n" and "\r" become the CR string: "A\nB\r" gives A, 0D 0A, B,
            // 0D 0A.
            Assert.Equal(new byte[] { 0x41, 0x0D, 0x0A, 0x42, 0x0D, 0x0A }, CommonData.GetBytes("A\nB\r", emViewFormat.Text, options.GetCRString()));

            // Format decides how GetViewString shows the bytes, while GetHexString gives hex
            // whatever the format.
            CommonData data = new CommonData { Format = emViewFormat.Dec, Content = new byte[] { 0x41, 0xFF } };
            Assert.Equal("65 255", data.GetViewString());
            Assert.Equal("41 FF", data.GetHexString());
            // The text view maps 0xFF to the single character U+00FF, one character per byte.
            Assert.Equal("A\u00FF", CommonData.GetViewString(data.Content, emViewFormat.Text));
            // Two hex strings joined by a space parse back to the bytes of both copies.
            Assert.Equal(new byte[] { 0x41, 0xFF, 0x41, 0xFF }, CommonData.GetBytesFromHexString(data.GetHexString() + " " + data.GetHexString()));
        }

        [Fact]
        public void CheckInputPointsAtTheFirstBadToken()
        {
            // The tokens are "0A", "1" and "XYZ"; "XYZ" starts at index 5, after "0A 1 ", and is 3
            // long, so the result points at it.
            HelpFunction.ValidateResult result = HelpFunction.CheckInput("0A 1 XYZ 33", emViewFormat.Hex);
            Assert.False(result.IsValid);
            Assert.Equal(5, result.StartPosition);
            Assert.Equal(3, result.Length);
            // 300 does not fit in a byte, so the decimal check fails; this text input passes as it
            // is.
            Assert.False(HelpFunction.CheckInput("12 300", emViewFormat.Dec).IsValid);
            Assert.True(HelpFunction.CheckInput("anything goes", emViewFormat.Text).IsValid);
        }

        [Fact]
        public void EachChecksumMethodGivesItsKnownValue()
        {
            // The digits 1 to 9 are the customary CRC check input.
            byte[] check = Encoding.ASCII.GetBytes("123456789");
            // The sum 0x01 + 0x02 + 0xFF = 0x102 keeps its low byte, 0x02; FF minus that is 0xFD,
            // and 0x100 minus it is 0xFE.
            byte[] small = { 0x01, 0x02, 0xFF };
            Assert.Equal(new byte[] { 0x02 }, ByteLib.CheckSum(small, ByteLib.emCheckSumMethod.Sum));
            Assert.Equal(new byte[] { 0xFD }, ByteLib.CheckSum(small, ByteLib.emCheckSumMethod.FFMinusSum));
            Assert.Equal(new byte[] { 0xFE }, ByteLib.CheckSum(small, ByteLib.emCheckSumMethod.HundredMinusSum));
            Assert.Equal(new byte[] { 0xC8, 0xF0 }, ByteLib.CheckSum(Encoding.ASCII.GetBytes("abcde"), ByteLib.emCheckSumMethod.Fletcher));
            // XOR: 0x01 ^ 0x02 = 0x03, then 0x03 ^ 0xFF = 0xFC.
            Assert.Equal(new byte[] { 0xFC }, ByteLib.CheckSum(small, ByteLib.emCheckSumMethod.Xor));
            // The two CRC-16 variants give different byte pairs for the same nine digits.
            Assert.Equal(new byte[] { 0xBB, 0x3D }, ByteLib.CheckSum(check, ByteLib.emCheckSumMethod.Crc16Standard));
            Assert.Equal(new byte[] { 0x29, 0xB1 }, ByteLib.CheckSum(check, ByteLib.emCheckSumMethod.Crc16CCITT));
            // OR of 0x01, 0x02 and 0xFF is 0xFF.
            Assert.Equal(new byte[] { 0xFF }, ByteLib.CheckSum(small, ByteLib.emCheckSumMethod.FFOr));
            // A is the running sum 1, 3, then 0x102 kept to 0x02; B adds each running A: 1 + 3 + 2
            // = 6.
            Assert.Equal(new byte[] { 0x02, 0x06 }, ByteLib.CheckSum_A_B(small));
        }

        [Fact]
        public void CountersStepWrapAndReset()
        {
            // The ++ and -- operators count with static From, To and Step shared by every Element,
            // so the test sets them first and Reset restarts the counters at From.
            Element element = new Element();
            IncreaseOperator.From = 1; IncreaseOperator.To = 5; IncreaseOperator.Step = 2;
            DecreaseOperator.From = 9; DecreaseOperator.To = 7; DecreaseOperator.Step = 1;
            element.Reset();
            // 0A is a fixed byte, ++ starts at 1 and -- starts at 9.
            element.Parse("0A ++ --", true);
            Assert.Equal(new byte[] { 0x0A, 1, 9 }, element.GetAllData());
            // Each Update steps both counters: ++ goes 1, 3, 5, then wraps to 1 past To; -- goes
            // 9, 8, 7, then wraps to 9.
            element.Update();
            Assert.Equal(new byte[] { 0x0A, 3, 8 }, element.GetAllData());
            element.Update();
            element.Update();
            Assert.Equal(new byte[] { 0x0A, 1, 9 }, element.GetAllData());
            // After one more step, Reset brings both counters back to their From values.
            element.Update();
            element.Reset();
            Assert.Equal(new byte[] { 0x0A, 1, 9 }, element.GetAllData());
            // Converting between hex and decimal leaves the operator tokens as they are.
            Assert.Equal("10 ++ 255", Element.GetDecString("0A ++ FF"));
            Assert.Equal("0A -- FF", Element.GetHexString("10 -- 255"));
            // A lone "+" is neither an operator nor a number.
            Assert.Throws<FormatException>(() => element.Parse("0A +", true));
            // Restores the ranges 0 to 255 up and 255 to 0 down, so later tests see standard
            // counters.
            IncreaseOperator.From = 0; IncreaseOperator.To = 255; IncreaseOperator.Step = 1;
            DecreaseOperator.From = 255; DecreaseOperator.To = 0; DecreaseOperator.Step = 1;
            element.Reset();
        }

        [Fact]
        public void ListsSaveAndLoadBack()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            // One list with each kind the test stores: text, hex, a wait period, a TCP client link
            // and a file-send command.
            BaseList list = new BaseList();
            list.AppendItem(new CommonData { Name = "t", Content = new byte[] { 0x41 } });
            list.AppendItem(new CommonData { Name = "h", Format = emViewFormat.Hex, Content = new byte[] { 1, 2 } });
            list.AppendItem(new CommonData { Format = emViewFormat.WaitPeriod, WaitInfo = new WaitInfo { WaitPeriodInMilliSeconds = 250 } });
            list.AppendItem(new TcpClientData { Ip = "127.0.0.1", Port = 4000 });
            list.AppendItem(new SendFileCmd("/tmp/a.bin"));
            string sds = Path.Combine(dir, "page.sds");
            // .sds is the list's own saved form; LoadFromFile returns true on success.
            list.SaveToFile(sds);
            BaseList loaded = new BaseList();
            Assert.True(loaded.LoadFromFile(sds));
            Assert.Equal(5, loaded.GetItemCount());
            Assert.Equal(new byte[] { 1, 2 }, ((CommonData)loaded.GetItem(1)).Content);
            Assert.Equal(250, ((CommonData)loaded.GetItem(2)).WaitInfo.WaitPeriodInMilliSeconds);
            Assert.Equal(4000, ((TcpClientData)loaded.GetItem(3)).Port);
            Assert.Equal("/tmp/a.bin", ((SendFileCmd)loaded.GetItem(4)).Filename);

            // Plain files load one item per line; the empty line in l.txt is dropped, so "world"
            // is item 1 of 2.
            File.WriteAllLines(Path.Combine(dir, "l.txt"), new[] { "hello", "", "world" });
            File.WriteAllLines(Path.Combine(dir, "l.hex"), new[] { "01 02", "FF" });
            File.WriteAllLines(Path.Combine(dir, "l.dec"), new[] { "1 2 255" });
            // Loading into the same list replaces its items, as the count dropping from 5 to 2
            // shows.
            Assert.True(loaded.LoadFromFile(Path.Combine(dir, "l.txt")));
            Assert.Equal(2, loaded.GetItemCount());
            Assert.Equal("world", ((CommonData)loaded.GetItem(1)).GetViewString());
            Assert.True(loaded.LoadFromFile(Path.Combine(dir, "l.hex")));
            Assert.Equal(new byte[] { 0xFF }, ((CommonData)loaded.GetItem(1)).Content);
            // The extension picks the format: the .dec file gives Dec items.
            Assert.True(loaded.LoadFromFile(Path.Combine(dir, "l.dec")));
            Assert.Equal(emViewFormat.Dec, ((CommonData)loaded.GetItem(0)).Format);
            Assert.Equal(new byte[] { 1, 2, 255 }, ((CommonData)loaded.GetItem(0)).Content);
            // Content that is not a saved list makes LoadFromFile return false rather than throw.
            File.WriteAllText(Path.Combine(dir, "bad.sds"), "not a list");
            Assert.False(loaded.LoadFromFile(Path.Combine(dir, "bad.sds")));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ConfigurationSurvivesSaveAndLoad()
        {
            // One change in each section: options, log colours, tab pages, file tags, the quick
            // link object and an ASCII symbol flag.
            string path = Path.GetTempFileName();
            Configuration config = new Configuration();
            config.Options.CRstring = "0D";
            config.LogWindowOptions.ColorForRecText = System.Drawing.Color.Red;
            config.TabDataList.Add(new BaseList());
            config.FileTagList.Add("Page1.sds");
            config.QuickLink = new UdpData { OutPort = 5000 };
            config.AsciiSymbols[7].Symbol.UseSymbol = true;
            config.Save(path);
            // Every changed value must come back, the quick link through its own type.
            Configuration loaded = Configuration.Load(path);
            Assert.Equal("0D", loaded.Options.CRstring);
            Assert.Equal(System.Drawing.Color.Red, loaded.LogWindowOptions.ColorForRecText);
            Assert.Equal("Page1.sds", loaded.FileTagList[0]);
            Assert.Equal(5000, ((UdpData)loaded.QuickLink).OutPort);
            Assert.True(loaded.AsciiSymbols[7].Symbol.UseSymbol);
            // Unreadable content makes Load return a default configuration, whose CR string is "0D
            // 0A", instead of throwing.
            File.WriteAllText(path, "garbage");
            Assert.Equal("0D 0A", Configuration.Load(path).Options.CRstring);
            File.Delete(path);
        }
    }
}
