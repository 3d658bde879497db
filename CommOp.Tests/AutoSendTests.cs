/*
 * Tests the auto-send engine end to end. Each rule test builds a Loopback, which opens a TCP
 * server layer and a TCP client layer on one free loopback port. The Loopback feeds the server's
 * received data into the engine and records every chunk the client gets back, with the time it
 * arrived. Tests start the engine, send trigger text from the client and poll until the recorded
 * text matches, so a failure shows after the WaitFor timeout with the engine's messages attached.
 * The last two tests drive the rule type dialog and the rule list form directly, and check that
 * rules made there land in, and serialize with, a Configuration.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using CommOp.Data;
using Xunit;

namespace CommOp.Tests
{
    public class AutoSendTests
    {
        /// <summary>
        /// The engine on a TCP server layer, fed by its DataReceived as MainForm feeds it; a TCP
        /// client is the peer that sends triggers and records what comes back.
        /// </summary>
        class Loopback : IDisposable
        {
            /// <summary>
            /// Holds the rule list the engine is built from; a test may still change its options
            /// after construction, as the Python test does.
            /// </summary>
            public readonly Configuration Config = new Configuration();
            public readonly AutoSendEngine Engine;
            /// <summary>
            /// Filled from the engine's Message event, which can fire off the test thread, so each
            /// add takes a lock on the list; Expect prints it when a wait fails.
            /// </summary>
            public readonly List<string> Messages = new List<string>();
            readonly CommOp.Communicate.CommLayer_TCPServer mServer = new CommOp.Communicate.CommLayer_TCPServer();
            readonly CommOp.Communicate.CommLayer_TCPClient mClient = new CommOp.Communicate.CommLayer_TCPClient();
            /// <summary>
            /// Each entry pairs the stopwatch reading at arrival with a copy of the bytes, so the
            /// group test can measure delays from the keys.
            /// </summary>
            readonly List<KeyValuePair<long, byte[]>> mChunks = new List<KeyValuePair<long, byte[]>>();
            /// <summary>
            /// Started with the Loopback; Send returns readings of the same watch, so a chunk key
            /// minus a send time gives milliseconds since that send.
            /// </summary>
            readonly Stopwatch mWatch = Stopwatch.StartNew();

            public Loopback(params BaseRule[] rules)
            {
                // Rules go into Config before the engine is constructed from it.
                foreach (BaseRule rule in rules)
                    Config.AutoSendRules.AppendItem(rule);
                // The server listens first so the client's connect has a listener; the Assert
                // fails the test unless both sides report connected within WaitFor's limit.
                int port = LinkTests.FreePort();
                mServer.OpenWithPara(new TcpServerData { Port = port });
                mClient.OpenWithPara(new TcpClientData { Ip = "127.0.0.1", Port = port });
                Assert.True(LinkTests.WaitFor(() => mClient.IsConnected && mServer.IsConnected));
                // Replies go out through the server layer, so they reach the client and land in
                // mChunks.
                Engine = new AutoSendEngine(Config, mServer);
                Engine.Message += (s, e) => { lock (Messages) Messages.Add(e.Message); };
                // Hands each chunk the server receives to the engine, the way the main form does;
                // as the echo test shows, nothing is answered before Engine.Start.
                mServer.DataReceived += (s, e) => Engine.OnDataReceived(e.Data);
                // Clone keeps the stored bytes apart from the array the event carries.
                mClient.DataReceived += (s, e) => { lock (mChunks) mChunks.Add(new KeyValuePair<long, byte[]>(mWatch.ElapsedMilliseconds, (byte[])e.Data.Clone())); };
            }

            public long Send(string text)
            {
                // Text goes through Bytes; the returned time is read right after the write, as the
                // reference point for reply delays.
                mClient.Write(new CommonData { Content = Bytes(text) });
                return mWatch.ElapsedMilliseconds;
            }

            /// <summary>
            /// Returns a copy made under the lock, so callers can enumerate it while more data
            /// arrives.
            /// </summary>
            public List<KeyValuePair<long, byte[]>> Chunks { get { lock (mChunks) return mChunks.ToList(); } }

            /// <summary>
            /// Joins every chunk's text in arrival order, so a reply split over several reads still
            /// compares as one string.
            /// </summary>
            public string Received { get { return string.Concat(Chunks.Select(c => CommonData.GetViewString(c.Value, emViewFormat.Text))); } }

            public void Clear() { lock (mChunks) mChunks.Clear(); }

            /// <summary>
            /// Polls Received for an exact match for up to WaitFor's default five seconds; extra
            /// bytes fail as surely as missing ones, and the failure shows the text and engine
            /// messages.
            /// </summary>
            public void Expect(string text)
            {
                Assert.True(LinkTests.WaitFor(() => Received == text), "received \"" + Received + "\", messages: " + string.Join("; ", Messages));
            }

            public void Dispose()
            {
                // Stops the engine first, while the server layer it writes through is still open.
                Engine.Stop();
                mClient.Close();
                mServer.Close();
            }
        }

        /// <summary>
        /// Converts test text to bytes with "\r" as the line-end setting.
        /// </summary>
        static byte[] Bytes(string text)
        {
            return CommonData.GetBytesFromTextString(text, "\r");
        }

        /// <summary>
        /// Turns a rule on and hands the same object back, so a rule can be built and enabled
        /// inside one expression.
        /// </summary>
        static T On<T>(T rule) where T : BaseRule
        {
            rule.IsRuleValid = true;
            return rule;
        }

        /// <summary>
        /// An enabled rule that answers the trigger bytes with the reply bytes.
        /// </summary>
        static SingleRule Single(string trigger, string reply)
        {
            return On(new SingleRule { Trigger = new CommonData { Content = Bytes(trigger) }, Reply = new CommonData { Content = Bytes(reply) } });
        }

        /// <summary>
        /// Sample programs are looked up in the folder of the test assembly, so they must sit
        /// beside it.
        /// </summary>
        static string Sample(string file)
        {
            return Path.Combine(Path.GetDirectoryName(typeof(AutoSendTests).Assembly.Location), file);
        }

        [Fact]
        public void SingleRuleAnswersItsTriggerOnlyAndARuleTurnedOffDoesNothing()
        {
            // Built through Single and then turned off, so only IsRuleValid keeps it from
            // answering.
            SingleRule off = Single("zz", "NO");
            off.IsRuleValid = false;
            using (Loopback link = new Loopback(Single("AB", "OK"), off))
            {
                link.Engine.Start();
                // The trigger sits inside other bytes: "xxABy" still brings the "AB" reply, so
                // matching is not on the whole chunk.
                link.Send("xxABy");
                link.Expect("OK");
                // Neither the disabled rule's trigger nor a bare "A", half a trigger, may bring a
                // reply.
                link.Send("zz");
                link.Send("A");
                // A fixed wait rather than polling, because the check is that nothing more
                // arrives.
                Thread.Sleep(300);
                Assert.Equal("OK", link.Received);
            }
        }

        [Fact]
        public void GroupRuleRepliesComeInOrderAfterTheirDelays()
        {
            // One trigger with three replies at 0, 200 and 400 ms; the assertions expect them as
            // three separate chunks in that order.
            GroupRule rule = On(new GroupRule { Trigger = new CommonData { Content = Bytes("go") } });
            foreach (var reply in new[] { Tuple.Create("1", 0), Tuple.Create("2", 200), Tuple.Create("3", 400) })
                rule.Replies.Add(new RuleReply { Data = new CommonData { Content = Bytes(reply.Item1) }, DelayInMilliSeconds = reply.Item2 });
            using (Loopback link = new Loopback(rule))
            {
                link.Engine.Start();
                long sent = link.Send("go");
                link.Expect("123");
                var chunks = link.Chunks;
                Assert.Equal(3, chunks.Count);
                // Allows 10 ms of timer slack: the second reply must come at least 190 ms after
                // the send and the third at least 390 ms; the offsets are printed on failure.
                Assert.True(chunks[1].Key - sent >= 190 && chunks[2].Key - sent >= 390, string.Join(",", chunks.Select(c => c.Key - sent)));
            }
        }

        [Fact]
        public void EchoRuleReturnsTheReceivedBytes()
        {
            using (Loopback link = new Loopback(On(new EchoRule())))
            {
                // Sent before Start; since Expect below needs exactly "hello", an echo of this
                // text would fail the test.
                link.Send("before start");
                Thread.Sleep(200);
                link.Engine.Start();
                link.Send("hello");
                link.Expect("hello");
            }
        }

        [Fact]
        public void PluginRuleWithEchoPluginEchoes()
        {
            // The plugin rule loads its DLL from DllPath; the sample plugin beside the tests
            // returns the data it is given.
            using (Loopback link = new Loopback(On(new PluginRule { DllPath = Sample("CommOpAutoSendPlugin.dll") })))
            {
                link.Engine.Start();
                link.Send("plug");
                link.Expect("plug");
            }
        }

        [Fact]
        public void UserExeRuleAnswersStartAndEchoesData()
        {
            using (Loopback link = new Loopback(On(new UserExeRule { Path = Sample("UserExeSample.exe") })))
            {
                link.Engine.Start();
                // The sample program's "Start" arrives after Engine.Start with nothing sent yet.
                link.Expect("Start");
                // Drops the start text so the next Expect compares only the echo.
                link.Clear();
                // The CR is part of the payload and must come back unchanged.
                link.Send("exe\r");
                link.Expect("exe\r");
            }
        }

        [Fact]
        public void PythonScriptRuleRunsOnDataAndLoopAndPauseStopsIt()
        {
            // A unique temp name keeps runs apart; the finally block deletes the file.
            string script = Path.Combine(Path.GetTempPath(), "autosend_test_" + Guid.NewGuid().ToString("N") + ".py");
            // The script reads one stdin line of the form "event,data" with data in hex; on
            // DataReceived it prints each byte plus one in hex, and on Loop it prints a fixed hex
            // byte, which reaches the client as the text the test waits for.
            File.WriteAllText(script, string.Join("\n",
                "import sys",
                "event, _, data = sys.stdin.readline().strip().partition(',')",
                "if event == 'DataReceived': print(' '.join('%02X' % (b + 1) for b in bytes.fromhex(data)))",
                "if event == 'Loop': print('4C')", ""));
            try
            {
                using (Loopback link = new Loopback(On(new PythonScriptRule { Path = script })))
                {
                    // Set on the engine's Config before Start; the wait below relies on Loop
                    // events coming with no data sent.
                    link.Config.Options.AutoSendInterval = 100;
                    link.Engine.Start();
                    // Loop output alone shows the script runs without any trigger, since nothing
                    // has been sent yet.
                    Assert.True(LinkTests.WaitFor(() => link.Received.StartsWith("L")), string.Join("; ", link.Messages));
                    // While paused, neither the data sent now nor further Loop events may bring
                    // output.
                    link.Engine.Pause();
                    link.Send("ab");
                    Thread.Sleep(300);
                    // Clearing after the first sleep discards output already on its way when Pause
                    // was called; only what arrives during the second sleep counts.
                    link.Clear();
                    Thread.Sleep(300);
                    Assert.Equal("", link.Received);
                    link.Engine.Resume();
                    link.Send("ab");
                    // Each byte plus one turns "ab" into "bc"; Contains rather than equality,
                    // because Loop output arrives too.
                    Assert.True(LinkTests.WaitFor(() => link.Received.Contains("bc")), link.Received);
                }
            }
            finally
            {
                File.Delete(script);
            }
        }

        [Fact]
        public void RuleTypeSelectChoiceCreatesThatRuleAndRulesSaveWithTheConfiguration()
        {
            // Maps each radio button's control name to the rule type that choice must produce;
            // each of the eight is tried once.
            var choices = new Dictionary<string, Type>
            {
                { "radioBtnSingle", typeof(SingleRule) }, { "radioBtnGroup", typeof(GroupRule) },
                { "radioBtnPerlScript", typeof(PerlScriptRule) }, { "radioBtnPlugin", typeof(PluginRule) },
                { "radioBtnPython", typeof(PythonScriptRule) }, { "radioBtnRuby", typeof(RubyScriptRule) },
                { "radioBtnExe", typeof(UserExeRule) }, { "radioBtnEcho", typeof(EchoRule) },
            };
            Configuration config = new Configuration();
            foreach (var choice in choices)
            {
                using (RuleTypeSelect select = new RuleTypeSelect())
                {
                    // The form is shown so its controls exist and a click runs its handler; Find
                    // with true also searches nested containers.
                    select.Show();
                    ((RadioButton)select.Controls.Find(choice.Key, true)[0]).Checked = true;
                    ((Button)select.Controls.Find("btnOK", true)[0]).PerformClick();
                    // The dialog only reports the chosen type; RuleFactory.Create builds the rule
                    // from it.
                    BaseRule rule = RuleFactory.Create(select.RuleType);
                    Assert.IsType(choice.Value, rule);
                    config.AutoSendRules.AppendItem(rule);
                }
            }
            // Serializing a list that holds every rule type fails if any rule cannot be
            // serialized; reading it back must give all eight.
            MemoryStream stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, config.AutoSendRules);
            stream.Position = 0;
            Assert.Equal(choices.Count, ((BaseList)new BinaryFormatter().Deserialize(stream)).GetItemCount());
        }

        [Fact]
        public void AutoSendScreenListsTogglesAndDeletesRules()
        {
            Configuration config = new Configuration();
            // Single enables its rule, while the echo rule is left off, so the checkboxes must
            // show true then false.
            config.AutoSendRules.AppendItem(Single("a", "b"));
            config.AutoSendRules.AppendItem(new EchoRule { Name = "echo" });
            using (frmAutoSend form = new frmAutoSend(config))
            {
                form.Show();
                ListView list = (ListView)form.Controls.Find("listRules", true)[0];
                // Column headers must match BaseRule.GetHeaderStrings in order.
                Assert.Equal(BaseRule.GetHeaderStrings(), list.Columns.Cast<ColumnHeader>().Select(c => c.Text));
                Assert.Equal(new[] { true, false }, list.Items.Cast<ListViewItem>().Select(i => i.Checked));
                // Checking a row writes straight through to the rule object held in the
                // configuration.
                list.Items[1].Checked = true;
                Assert.True(((BaseRule)config.AutoSendRules.GetItem(1)).IsRuleValid);
                // Deleting the selected first row removes it from the configuration and from the
                // list view.
                list.Items[0].Selected = true;
                ((Button)form.Controls.Find("btnDelete", true)[0]).PerformClick();
                Assert.Equal("echo", ((BaseRule)config.AutoSendRules.GetItem(0)).Name);
                Assert.Single(list.Items.Cast<ListViewItem>());
            }
        }
    }
}
