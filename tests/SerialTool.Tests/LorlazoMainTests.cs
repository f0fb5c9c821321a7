/*
 * Drives LorlazoMain through its private controls and handlers, found by reflection, on one
 * dedicated UI thread. Each test instance gets a fresh temporary current directory, so files such
 * as CustomList.xml start absent. It also gets a TestPlatform as the API URL and a VirtualPort as
 * the serial port. Tests take the platform's recorded requests and read the grid's rows, pumping
 * window messages while they wait. Dispose stops the form, frees every window created and restores
 * the directory.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using MIMETIA.SerialTool.Models;
using Xunit;

namespace MIMETIA.SerialTool.Tests
{
    /// <summary>
    /// Drives the window as a user would, under Xvfb, against a local platform and a virtual
    /// serial port. Hidden tabs are reached through their handlers.
    /// </summary>
    public class LorlazoMainTests : IDisposable
    {
        /// <summary>
        /// Static is included so the form's static _serialPort field can be read with the same
        /// flags.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        private readonly TestPlatform platform = new TestPlatform();

        private readonly VirtualPort device = new VirtualPort();

        private readonly string directory = Environment.CurrentDirectory;

        /// <summary>
        /// Holds every window a test creates, including extra ones made by NewForm, so that Dispose
        /// can free them all.
        /// </summary>
        private readonly List<LorlazoMain> forms = new List<LorlazoMain>();

        private LorlazoMain form;

        /// <summary>
        /// The windows live on one thread of their own, so that no xunit thread takes their
        /// synchronization context and waits on a message loop that nobody pumps.
        /// </summary>
        private static readonly BlockingCollection<Action> UiQueue = StartUiThread();

        /// <summary>
        /// The single background thread runs queued actions one at a time in order, for all tests.
        /// Being a background thread, it doesn't keep the process alive.
        /// </summary>
        private static BlockingCollection<Action> StartUiThread()
        {
            var queue = new BlockingCollection<Action>();
            new Thread(() => { foreach (var action in queue.GetConsumingEnumerable()) action(); }) { IsBackground = true }.Start();
            return queue;
        }

        /// <summary>
        /// Blocks the caller until the action has run on the UI thread. A TargetInvocationException
        /// from a reflected handler is unwrapped and its inner exception rethrown here, so a
        /// failing assertion keeps its own message and stack.
        /// </summary>
        private static void OnUi(Action action)
        {
            ExceptionDispatchInfo error = null;
            var done = new ManualResetEvent(false);
            UiQueue.Add(() =>
            {
                try { action(); }
                catch (Exception ex) { error = ExceptionDispatchInfo.Capture(ex is TargetInvocationException ? ex.InnerException : ex); }
                done.Set();
            });
            done.WaitOne();
            if (error != null)
                error.Throw();
        }

        public LorlazoMainTests()
        {
            // A new GUID-named folder under the temp path becomes the current directory, keeping
            // file state apart between tests.
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            OnUi(() => form = NewForm());
        }

        /// <summary>
        /// Shows a window and fills in the settings every test relies on. The platform URL ends in
        /// the updatesensors path, the gateway is "05", the auto id is "A" and the list interval is
        /// "0".
        /// </summary>
        private LorlazoMain NewForm()
        {
            var newForm = new LorlazoMain();
            forms.Add(newForm);
            newForm.Show();
            Set(newForm, "mAPIUrlTextBox", platform.Url + "/api/V1/gateway/Updatesensors/");
            Set(newForm, "mPortComboBox", device.Path);
            Set(newForm, "mUserKeyTextBox", "key");
            Set(newForm, "mGatewayNoTextBox", "05");
            Set(newForm, "mAutoIdTextBox", "A");
            Set(newForm, "mModbusListInterval2TextBox", "0");
            return newForm;
        }

        private static T Get<T>(object owner, string name)
        {
            // Finds a field by name among private instance and static fields. A wrong name gives a
            // NullReferenceException.
            return (T)owner.GetType().GetField(name, Private).GetValue(owner);
        }

        private static void Set(LorlazoMain owner, string control, string text)
        {
            Get<Control>(owner, control).Text = text;
        }

        private static void Call(LorlazoMain owner, string handler, object sender = null, EventArgs e = null)
        {
            // The sender defaults to null and e to EventArgs.Empty, matching a plain handler
            // signature.
            typeof(LorlazoMain).GetMethod(handler, Private).Invoke(owner, new[] { sender, e ?? EventArgs.Empty });
        }

        private static void WaitFor(Func<bool> condition)
        {
            // Polls every 10 ms for up to 10 seconds. Application.DoEvents pumps this thread's
            // messages meanwhile, because the UI thread itself is the one waiting and posted work
            // such as grid updates could not run otherwise.
            for (var deadline = DateTime.Now.AddSeconds(10); !condition(); Thread.Sleep(10))
            {
                Assert.True(DateTime.Now < deadline, "timed out");
                Application.DoEvents();
            }
        }

        /// <summary>The next request to the platform, pumping the window's messages meanwhile.</summary>
        private TestPlatform.Request NextRequest()
        {
            TestPlatform.Request request = null;
            // TryTake with no timeout returns at once, so WaitFor does the waiting.
            WaitFor(() => platform.Requests.TryTake(out request));
            return request;
        }

        private List<SendEntity> Rows()
        {
            // Each row's bound item is cast to SendEntity, so this fails if the grid is bound to
            // anything else.
            return Get<DataGridView>(form, "dataGridView1").Rows.Cast<DataGridViewRow>().Select(row => (SendEntity)row.DataBoundItem).ToList();
        }

        private string Status
        {
            // Reads the text of the status strip's first item.
            get { return Get<StatusStrip>(form, "statusStrip1").Items[0].Text; }
        }

        /// <summary>
        /// The stop handler runs before the windows are disposed so the serial port is closed. The
        /// directory is restored before the device and platform go away.
        /// </summary>
        public void Dispose()
        {
            OnUi(() =>
            {
                Call(form, "mStopButton_Click");
                forms.ForEach(f => f.Dispose());
            });
            Environment.CurrentDirectory = directory;
            device.Dispose();
            platform.Dispose();
        }

        [Fact]
        public void RadiationCountIsUploadedListedAndStopClosesThePort()
        {
            OnUi(() =>
            {
                Get<Button>(form, "mStartButton").PerformClick();
                Assert.Equal("数据读取并上传中....", Status);
                // _serialPort is static, so GetValue takes null as its target.
                var port = (SerialPort)typeof(LorlazoMain).GetField("_serialPort", Private).GetValue(null);
                device.Write("35");
                // Waits until both written bytes are buffered, so the raised event finds them.
                WaitFor(() => port.BytesToRead == 2);
                // Mono never raises DataReceived: raise it the way Windows' serial event thread does.
                var args = typeof(SerialDataReceivedEventArgs).GetConstructors(Private)[0].Invoke(new object[] { SerialData.Chars });
                typeof(SerialPort).GetMethod("OnDataReceived", Private, null, new[] { typeof(SerialDataReceivedEventArgs) }, null).Invoke(port, new[] { args });
                // The timer tick is what sends the buffered reading to the platform.
                Call(form, "lorlazoTimer_Tick");

                var request = NextRequest();
                // The request path is the API URL's path with gateway number "05" appended.
                Assert.Equal("/api/V1/gateway/Updatesensors/05", request.Target);
                Assert.Contains("\"data\":\"8\"", request.Body);
                // A row appears only after the upload completes and the list-changed event updates
                // the grid.
                WaitFor(() => Rows().Count == 1);
                Assert.Equal("Successful", Rows()[0].UploadStatus);

                Get<Button>(form, "mStopButton").PerformClick();
                Assert.False(port.IsOpen);
                Assert.Equal("准备就绪", Status);
            });
        }

        [Fact]
        public void TypedMessageIsUploadedAndTheListFiltersErrorsAndClears()
        {
            OnUi(() =>
            {
                // Any body containing "bad" now gets successful false, so the second message ends
                // up Failed.
                platform.Answer = body => body.Contains("bad") ? "{\"successful\":false,\"message\":\"refused\"}" : "{\"successful\":true,\"message\":\"ok\"}";
                // Non-ASCII text checks that the body is sent as UTF-8.
                Set(form, "mMessageTextBox", "hello 世界");
                Call(form, "button2_Click");
                Assert.Contains("\"data\":\"hello 世界\"", NextRequest().Body);
                WaitFor(() => Rows().Count == 1);
                Set(form, "mMessageTextBox", "bad");
                Call(form, "button2_Click");
                WaitFor(() => Rows().Count == 2);

                var errorsOnly = Get<CheckBox>(form, "mErrorCheckBox");
                // Setting Checked doesn't raise Click, so each toggle is followed by a direct call
                // to the handler.
                errorsOnly.Checked = true;
                Call(form, "mErrorCheckBox_Click");
                Assert.Equal(new[] { "bad" }, Rows().Select(row => row.ReceiveData));
                Assert.Equal("Failed", Rows()[0].UploadStatus);
                errorsOnly.Checked = false;
                Call(form, "mErrorCheckBox_Click");
                Assert.Equal(2, Rows().Count);

                errorsOnly.Checked = true;
                Call(form, "mErrorCheckBox_Click");
                // Clearing while only errors are shown must empty the grid. Showing all rows and
                // then only errors again must still show nothing.
                Get<Button>(form, "button1").PerformClick();
                Assert.Empty(Rows());
                errorsOnly.Checked = false;
                Call(form, "mErrorCheckBox_Click");
                errorsOnly.Checked = true;
                Call(form, "mErrorCheckBox_Click");
                Assert.Empty(Rows());
            });
        }

        [Fact]
        public void RandomRangesGiveAValueInsideEachRange()
        {
            OnUi(() =>
            {
                Set(form, "mAutoDataTextBox", "10-20,100-150");
                Call(form, "button3_Click");
                // Stopping right after starting still leaves at least one request, and its first
                // body is checked.
                Call(form, "mAutoStopButton_Click");
                string data = Newtonsoft.Json.Linq.JObject.Parse(NextRequest().Body)["data"].ToString();
                double[] values = data.Split(',').Select(double.Parse).ToArray();
                Assert.Equal(2, values.Length);
                Assert.InRange(values[0], 10, 20);
                Assert.InRange(values[1], 100, 150);
            });
        }

        [Fact]
        public void ModbusTabReadsTheDetectorAndUploadsIt()
        {
            OnUi(() =>
            {
                // Every request gets a good reply with the value "12.5".
                device.Serve(request => CustomBusTests.Reply(request, "12.5"));
                Set(form, "mHostLowTextBox", "1");
                Set(form, "mDetectorLowBox", "0");
                Call(form, "mModebusStartButton_Click");
                // The uploaded data has the form auto id, host low, "-", detector low, ":" and
                // value, which here gives "A1-0:12.5".
                Assert.Contains("\"data\":\"A1-0:12.5\"", NextRequest().Body);
                Call(form, "mModebusStopButton_Click");
                Assert.EndsWith("成功关闭", Status);
            });
        }

        [Fact]
        public void BusControllerListIsKeptInCustomListXmlAndAPassReadsEachEntry()
        {
            OnUi(() =>
            {
                // Host low '1' is answered with 1.5 and any other host with 2.5, so each entry's
                // upload can be told apart.
                device.Serve(request => CustomBusTests.Reply(request, request[2] == '1' ? "1.5" : "2.5"));
                Set(form, "mDetectorLowBox", "0");
                Set(form, "mMLGatewayNoTextBox", "09");
                Set(form, "mMLAutoNoTextBox", "B");
                foreach (var host in new[] { "1", "2" })
                {
                    Set(form, "mHostLowTextBox", host);
                    Call(form, "mAddModbusButton_Click");
                }
                // The list is saved in the current directory, which is the test's temporary
                // folder.
                Assert.Contains("<HostLow>2</HostLow>", File.ReadAllText("CustomList.xml"));

                // A second window loads both entries back from CustomList.xml.
                var second = NewForm();
                Assert.Equal(new[] { 1, 2 }, Get<List<CustomEntity>>(second, "ModbusList").Select(m => m.HostLow));
                Call(second, "mModbusListStartButton_Click");
                // One pass uploads each entry in list order, under that entry's own gateway "09"
                // and auto number "B".
                var bodies = new[] { NextRequest(), NextRequest() };
                Assert.Equal("/api/V1/gateway/Updatesensors/09", bodies[0].Target);
                Assert.Contains("\"data\":\"B1-0:1.5\"", bodies[0].Body);
                Assert.Contains("\"data\":\"B2-0:2.5\"", bodies[1].Body);
                Call(second, "mModbusListStopButton_Click");

                var grid = Get<DataGridView>(second, "mModbusListDataGridView");
                // A click in the delete column on row 0 removes host 1. A third window then reads
                // back only host 2 from the file.
                Call(second, "mModbusListDataGridView_CellContentClick", grid, new DataGridViewCellEventArgs(Get<DataGridViewColumn>(second, "mDeleteColumn").Index, 0));
                Assert.Equal(new[] { 2 }, Get<List<CustomEntity>>(NewForm(), "ModbusList").Select(m => m.HostLow));
            });
        }

        [Fact]
        public void MinimisingHidesToTheTrayAndTheIconRestores()
        {
            OnUi(() =>
            {
                // Bare Xvfb has no window manager to minimise the window and raise Resize: do what
                // MainForm_Resize does on a minimised window. A long status is cut to the icon's 63 characters.
                Get<StatusStrip>(form, "statusStrip1").Items[0].Text = new string('x', 60);
                // NormalToMinimized is called directly rather than through a real minimise.
                typeof(LorlazoMain).GetMethod("NormalToMinimized", Private).Invoke(form, null);
                Assert.False(form.ShowInTaskbar);
                Assert.True(Get<NotifyIcon>(form, "notifyIcon1").Visible);
                // A click on the tray icon must restore the window, put it back in the taskbar and
                // hide the icon.
                Call(form, "notifyIcon1_Click");
                Assert.Equal(FormWindowState.Normal, form.WindowState);
                Assert.True(form.ShowInTaskbar);
                Assert.False(Get<NotifyIcon>(form, "notifyIcon1").Visible);
            });
        }
    }
}
