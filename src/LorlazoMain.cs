/*
 * The form reads sensor values from a serial port or a CustomBus connection and passes each
 * reading to an Uploader. The Uploader's OnDataListChanged event rebinds the grid of uploaded
 * entries. Readings arrive four ways. Raw serial bytes are summed into CurrentValue, and a 60000
 * ms timer uploads and resets that sum. Timers poll CustomBus for one entry, or a BackgroundWorker
 * walks the saved CustomEntity list. The test tab sends typed or randomly generated values. Each
 * start button calls SaveUserData before reading settings back. The static _serialPort and
 * CurrentValue, guarded by CurrentValueLock, are shared between the serial event thread and the UI
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO.Ports;
using System.Diagnostics;
using System.Drawing;
using MIMETIA.SerialTool.Properties;
using MIMETIA.SerialTool.BL;
using MIMETIA.SerialTool.Models;
using System.IO;
using System.Xml.Serialization;
using System.ComponentModel;

namespace MIMETIA.SerialTool
{
	public class LorlazoMain : Form
	{
		/// <summary>
		/// Does every upload and holds List and ErrorList. The constructor subscribes to its
		/// OnDataListChanged event so the grid rebinds after each change.
		/// </summary>
		private Uploader uploader = new Uploader();

		/// <summary>
		/// In-memory bus entries, loaded from and written back to ModbusListPath. The grid shows a
		/// copied array of this list, not the list itself.
		/// </summary>
		private List<CustomEntity> ModbusList = new List<CustomEntity>();

		/// <summary>
		/// Resolved against the working directory when the form is constructed, so the file's
		/// location depends on where the process was started.
		/// </summary>
		private string ModbusListPath = Path.Combine(Environment.CurrentDirectory, "CustomList.xml");

		/// <summary>
		/// Restored by MinimizedToNormal. Nothing here assigns it after its initial Normal, so
		/// restoring always gives Normal.
		/// </summary>
		private FormWindowState nowState = FormWindowState.Normal;

		/// <summary>
		/// Static, so it is shared by every instance of the form. It is null while no port is open:
		/// mStartButton_Click sets it, and mStopButton_Click and FormClosing close it and set it
		/// back to null.
		/// </summary>
		static SerialPort _serialPort = null;

		/// <summary>
		/// Running sum of received serial bytes since the last upload. Null means nothing has
		/// arrived, and lorlazoTimer_Tick then skips the upload.
		/// </summary>
		private int? CurrentValue = null;

		private readonly object CurrentValueLock = new object();

		private readonly Random random = new Random();

		private Label label1;

		private ComboBox mPortComboBox;

		private Label label2;

		private ComboBox mRateComboBox;

		private Label label4;

		private TextBox mUserKeyTextBox;

		private TabControl mMainTabControl;

		private TabPage tabPage1;

		private TextBox textBox3;

		private LinkLabel linkLabel1;

		private LinkLabel linkLabel2;

		private BindingSource sendEntityBindingSource;

		private DataGridView dataGridView1;

		private DataGridViewTextBoxColumn receiveDataDataGridViewTextBoxColumn;

		private DataGridViewTextBoxColumn receiveTimeDataGridViewTextBoxColumn;

		private DataGridViewTextBoxColumn uploadStatusDataGridViewTextBoxColumn;

		private DataGridViewTextBoxColumn uploadMessageDataGridViewTextBoxColumn;

		private StatusStrip statusStrip1;

		private ToolStripStatusLabel toolStripStatusLabel1;

		private NotifyIcon notifyIcon1;

		private Button button1;

		private Button button2;

		private Label label3;

		private TextBox mGatewayNoTextBox;

		private TextBox mAutoIdTextBox;

		private Label label5;

		private TabPage tabPage3;

		private TextBox mMessageTextBox;

		private Label label6;

		private Button mAutoStartButton;

		private TextBox mAutoDataTextBox;

		private Label label7;

		private Timer mAutoTimer;

		private GroupBox groupBox1;

		private Label label9;

		private TextBox mAutoIntervalTextBox;

		private Label label8;

		private Label label10;

		private Button mAutoStopButton;

		private TabPage tabPage4;

		private GroupBox groupBox3;

		private Label label16;

		private Label label15;

		private TextBox mModbusIntervalTextBox;

		private GroupBox groupBox2;

		private Label label11;

		private ComboBox mFunctionComboBox;

		private TextBox mSlaveIdTextBox;

		private Label label14;

		private Label label12;

		private TextBox mQuantityTextBox;

		private TextBox mAddressTextBox;

		private Label label13;

		private Button mModebusStopButton;

		private Button mModebusStartButton;

		private GroupBox groupBox4;

		private GroupBox groupBox5;

		private Button mStartButton;

		private Button mStopButton;

		private GroupBox groupBox6;

		private TextBox textBox6;

		private Timer mModbusTimer;

		private GroupBox groupBox7;

		private DataGridViewTextBoxColumn gatewayNoDataGridViewTextBoxColumn;

		private CheckBox mErrorCheckBox;

		private Label label17;

		private TextBox mAPIUrlTextBox;

		private TabPage tabPage2;

		private DataGridView mModbusListDataGridView;

		private DataGridViewTextBoxColumn AutoNo;

		private DataGridViewTextBoxColumn HostLow;

		private DataGridViewTextBoxColumn DetectorLow;

		private DataGridViewLinkColumn mDeleteColumn;

		private DataGridViewLinkColumn Column1;

		private BindingSource modebusEntityBindingSource;

		private BindingSource customEntityBindingSource;

		private GroupBox groupBox8;

		private TextBox mMLGatewayNoTextBox;

		private Label label22;

		private Label label18;

		private TextBox mHostLowTextBox;

		private Label label20;

		private TextBox mDetectorLowBox;

		private Button mAddModbusButton;

		private Button mModbusListStopButton;

		private Button mModbusListStartButton;

		private Button mTestModbusButton;

		private TextBox mMLAutoNoTextBox;

		private Label label23;

		private Label label25;

		private Label label24;

		private TextBox mModbusListIntervalTextBox;

		private Timer mModbusListTimer;

		private Button button3;

		private BackgroundWorker mModbusListBackgroundWorker;

		private Label label26;

		private Label label27;

		private TextBox mModbusListInterval2TextBox;

		private Label label28;

		private TextBox mSPReadTimeOutTextBox;

		private Label label29;

		private Timer lorlazoTimer;
		/// <summary>
		/// One CustomBus shared by the single-entry poll, the list poll and the test sends. MBStart
		/// opens it when first needed.
		/// </summary>
		private CustomBus MB = new CustomBus();
		private IContainer components = null;

		public LorlazoMain()
		{
			// Must run first, because the Load handler and the uploader callback both touch
			// controls it creates.
			this.InitializeComponent();
			base.Load += new EventHandler(this.MainForm_Load);
			this.uploader.OnDataListChanged += new Uploader.DataListChange(this.uploader_OnDataListChanged);
		}

		private void MainForm_Load(object sender, EventArgs e)
		{
			// Mono raises Load again when minimising recreates the handle (ShowInTaskbar): load once.
			base.Load -= new EventHandler(this.MainForm_Load);
			this.LoadUserData();
		}

		/// <summary>
		/// For the port, a saved name wins even if that port is not present now. Otherwise the
		/// first detected port is used, and with no ports the box stays empty. The remaining fields
		/// copy settings straight into the controls.
		/// </summary>
		private void LoadUserData()
		{
			string[] portNames = SerialPort.GetPortNames();
			this.mPortComboBox.Items.AddRange(portNames);
			if (!string.IsNullOrEmpty(Settings.Default.Port))
			{
				this.mPortComboBox.Text = Settings.Default.Port;
			}
			else if (portNames.Length > 0)
			{
				this.mPortComboBox.Text = portNames[0];
			}
			this.mRateComboBox.Text = Settings.Default.Rate;
			this.mUserKeyTextBox.Text = Settings.Default.UserKey;
			this.mGatewayNoTextBox.Text = Settings.Default.GatewayNo;
			this.mAutoIdTextBox.Text = Settings.Default.AutoId;
			this.mAutoDataTextBox.Text = Settings.Default.AutoData;
			this.mAutoIntervalTextBox.Text = Settings.Default.AutoInterval.ToString();
			this.mSlaveIdTextBox.Text = Settings.Default.MBSlaveId;
			this.mAddressTextBox.Text = Settings.Default.MBAddress;
			this.mQuantityTextBox.Text = Settings.Default.MBQuantity;
			this.mFunctionComboBox.Text = Settings.Default.MBFunction;
			this.mModbusIntervalTextBox.Text = Settings.Default.MBInterval;
			this.mAPIUrlTextBox.Text = Settings.Default.APIUrl;
			this.mMainTabControl.SelectedIndex = 0;
			// Tabs are added in the order tabPage1, tabPage4, tabPage2, tabPage3. Each removal at
			// index 1 shifts the next page into that slot, so three removals leave only tabPage1
			// visible.
			this.mMainTabControl.TabPages.RemoveAt(1);
			this.mMainTabControl.TabPages.RemoveAt(1);
			this.mMainTabControl.TabPages.RemoveAt(1);
			this.mModbusListIntervalTextBox.Text = Settings.Default.ModbusListInterval;
			this.mModbusListInterval2TextBox.Text = Settings.Default.ModbusListInterval2;
			this.mSPReadTimeOutTextBox.Text = Settings.Default.SPReadTimeOut.ToString();
			this.LoadModbusList();
		}

		private void mMainTabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Saved on every change, though LoadUserData always selects index 0 and never reads
			// this setting.
			Settings.Default.LastSelectPageIndex = this.mMainTabControl.SelectedIndex.ToString();
			Settings.Default.Save();
		}

		/// <summary>
		/// The interval and timeout fields go through int.Parse, so non-numeric text throws
		/// FormatException before Save runs. The other fields are stored as unchecked strings.
		/// </summary>
		private void SaveUserData()
		{
			Settings.Default.Port = this.mPortComboBox.Text;
			Settings.Default.UserKey = this.mUserKeyTextBox.Text;
			Settings.Default.GatewayNo = this.mGatewayNoTextBox.Text;
			Settings.Default.Rate = this.mRateComboBox.Text;
			Settings.Default.AutoId = this.mAutoIdTextBox.Text;
			Settings.Default.AutoData = this.mAutoDataTextBox.Text;
			Settings.Default.AutoInterval = int.Parse(this.mAutoIntervalTextBox.Text);
			Settings.Default.MBSlaveId = this.mSlaveIdTextBox.Text;
			Settings.Default.MBAddress = this.mAddressTextBox.Text;
			Settings.Default.MBQuantity = this.mQuantityTextBox.Text;
			Settings.Default.MBFunction = this.mFunctionComboBox.Text;
			Settings.Default.MBInterval = this.mModbusIntervalTextBox.Text;
			Settings.Default.APIUrl = this.mAPIUrlTextBox.Text;
			Settings.Default.ModbusListInterval = this.mModbusListIntervalTextBox.Text;
			Settings.Default.ModbusListInterval2 = this.mModbusListInterval2TextBox.Text;
			Settings.Default.SPReadTimeOut = int.Parse(this.mSPReadTimeOutTextBox.Text);
			Settings.Default.Save();
		}

		/// <summary>
		/// Any failure, such as no file on the first run or malformed XML, is caught and leaves the
		/// fresh empty list, so the grid simply shows no entries.
		/// </summary>
		private void LoadModbusList()
		{
			this.ModbusList = new List<CustomEntity>();
			try
			{
				XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<CustomEntity>));
				using (Stream stream = File.OpenRead(this.ModbusListPath))
				{
					this.ModbusList = (xmlSerializer.Deserialize(stream) as List<CustomEntity>);
				}
			}
			catch (Exception ex)
			{
				Exception ex2 = ex;
			}
			this.BindModbusList();
		}

		private void BindModbusList()
		{
			// Binds a snapshot array, so the grid only shows later list changes after another
			// call. Add and delete both call this.
			this.customEntityBindingSource.DataSource = this.ModbusList.ToArray();
		}

		/// <summary>
		/// int.Parse throws on non-numeric host or detector text before anything is added.
		/// Duplicate entries are accepted. Each add rewrites the whole file.
		/// </summary>
		private void AddModbusToList()
		{
			CustomEntity item = new CustomEntity
			{
				HostLow = int.Parse(this.mHostLowTextBox.Text),
				DetectorLow = int.Parse(this.mDetectorLowBox.Text),
				GatewayNo = this.mMLGatewayNoTextBox.Text,
				AutoNo = this.mMLAutoNoTextBox.Text
			};
			this.ModbusList.Add(item);
			this.BindModbusList();
			this.SaveModebusListToXML();
		}

		private void DeleteModbusFromList(CustomEntity modbus)
		{
			// Removes the item bound to the clicked row, then rebinds and rewrites the file.
			this.ModbusList.Remove(modbus);
			this.BindModbusList();
			this.SaveModebusListToXML();
		}

		/// <summary>
		/// File.Create truncates any existing file before writing. Errors are shown in a message
		/// box and return false; the callers here ignore the result.
		/// </summary>
		private bool SaveModebusListToXML()
		{
			try
			{
				if (this.ModbusList == null || this.ModbusList.Count < 0)
				{
					return false;
				}
				XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<CustomEntity>));
				using (Stream stream = File.Create(this.ModbusListPath))
				{
					xmlSerializer.Serialize(stream, this.ModbusList);
				}
				return true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				bool result = false;
				return result;
			}
		}

		private void mAddModbusButton_Click(object sender, EventArgs e)
		{
			this.AddModbusToList();
		}

		/// <summary>
		/// Sends one reading for the values in the edit fields without adding them to the list.
		/// </summary>
		private void mTestModbusButton_Click(object sender, EventArgs e)
		{
			this.SaveUserData();
			CustomEntity mod = new CustomEntity
			{
				HostLow = int.Parse(this.mHostLowTextBox.Text),
				DetectorLow = int.Parse(this.mDetectorLowBox.Text),
				GatewayNo = this.mMLGatewayNoTextBox.Text,
				AutoNo = this.mMLAutoNoTextBox.Text
			};
			this.SendMessage(mod);
		}

		private void mModbusListDataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			// Header clicks have RowIndex -1 and are ignored. The column index tells the delete
			// link from the send-once link.
			if (e.RowIndex > -1 && e.ColumnIndex == this.mDeleteColumn.Index)
			{
				CustomEntity modbus = this.mModbusListDataGridView.Rows[e.RowIndex].DataBoundItem as CustomEntity;
				this.DeleteModbusFromList(modbus);
			}
			if (e.RowIndex > -1 && e.ColumnIndex == this.Column1.Index)
			{
				this.SaveUserData();
				CustomEntity mod = this.mModbusListDataGridView.Rows[e.RowIndex].DataBoundItem as CustomEntity;
				this.SendMessage(mod);
			}
		}

		/// <summary>
		/// Opens the bus if needed and reads with GetData(HostLow, DetectorLow, 0). On success it
		/// uploads AutoNo, HostLow, "-", DetectorLow, ":" and the data; for example A, 1, 0 and
		/// "12.5" give "A1-0:12.5". The upload goes with the entry's gateway, and an empty auto id
		/// falls back to the header box. On success the status is empty, which clears the label.
		/// </summary>
		private void SendMessage(CustomEntity mod)
		{
			string status = string.Empty;
			if (this.MBStart())
			{
				try
				{
					Result<string> data = this.MB.GetData(mod.HostLow, mod.DetectorLow, 0);
					if (!data.Successful)
					{
						status = data.Message;
					}
					else
					{
						string message = string.Format("{0}{1}-{2}:{3}", 
							mod.AutoNo, 
							mod.HostLow, 
							mod.DetectorLow, 
							data.Data);
						this.Upload(message, mod.GatewayNo, "");
					}
				}
				catch (Exception ex)
				{
					status = "Error in modbus read: " + ex.Message;
				}
			}
			else
			{
				status = this.MB.modbusStatus;
			}
			// Invoke marshals the label update onto the UI thread, because this method also runs
			// on the BackgroundWorker's thread.
			base.Invoke(new EventHandler(delegate(object p1, EventArgs p2) { this.toolStripStatusLabel1.Text = status; }));
		}

		private void mModbusListStartButton_Click(object sender, EventArgs e)
		{
			this.SaveUserData();
			if (this.MBStart())
			{
				this.mModbusListStartButton.Enabled = false;
				this.mModbusListStopButton.Enabled = true;
				// Whole seconds only, so "10" becomes 10000 ms. The direct call below runs the
				// first pass at once instead of after one interval.
				this.mModbusListTimer.Interval = int.Parse(this.mModbusListIntervalTextBox.Text) * 1000;
				this.mModbusListTimer.Start();
				this.mModbusListTimer_Tick(this.mModbusTimer, null);
			}
			this.toolStripStatusLabel1.Text = this.MB.modbusStatus;
		}

		private void mModbusListTimer_Tick(object sender, EventArgs e)
		{
			// A pass still running causes this tick to be skipped, so passes never overlap. A pass
			// longer than the interval waits for a later tick.
			if (!this.mModbusListBackgroundWorker.IsBusy)
			{
				this.mModbusListBackgroundWorker.RunWorkerAsync();
			}
		}

		private void mModbusListStopButton_Click(object sender, EventArgs e)
		{
			// Re-enabling the start button also stops a running DoWork pass from sending further
			// entries, because DoWork checks that button before each one.
			this.mModbusListStartButton.Enabled = true;
			this.mModbusListStopButton.Enabled = false;
			this.mModbusListTimer.Stop();
			this.MB.Close();
			this.toolStripStatusLabel1.Text = this.MB.modbusStatus;
		}

		private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Process.Start("http://campus.iot-platform.example");
		}

		private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Process.Start("http://www.iot-platform.example/home/apitest");
		}

		private void notifyIcon1_Click(object sender, EventArgs e)
		{
			this.MinimizedToNormal();
		}

		private void MinimizedToNormal()
		{
			base.WindowState = this.nowState;
			// Setting TopMost true and then false brings the restored window to the front without
			// leaving it always on top.
			base.TopMost = true;
			base.ShowInTaskbar = true;
			this.notifyIcon1.Visible = false;
			base.TopMost = false;
		}

		private void MainForm_Resize(object sender, EventArgs e)
		{
			// Minimizing hides the form from the taskbar and shows the tray icon instead.
			if (base.WindowState == FormWindowState.Minimized)
			{
				this.NormalToMinimized();
			}
		}

		private void NormalToMinimized()
		{
			base.WindowState = FormWindowState.Minimized;
			base.ShowInTaskbar = false;
			this.notifyIcon1.Visible = true;
			// NotifyIcon.Text throws ArgumentException above 63 characters, so a long status text
			// is cut to fit.
			string text = this.toolStripStatusLabel1.Text + " - 云端平台串口工具";
			this.notifyIcon1.Text = text.Length > 63 ? text.Substring(0, 63) : text;
		}

		private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Confirmation is asked only while the serial port is open; otherwise the form closes
			// without a prompt. Answering No cancels the close.
			if (LorlazoMain._serialPort != null && LorlazoMain._serialPort.IsOpen)
			{
				if (MessageBox.Show("确定要关闭工具吗？", "确认提示", MessageBoxButtons.YesNo) == DialogResult.No)
				{
					e.Cancel = true;
				}
				else
				{
					LorlazoMain._serialPort.Close();
					LorlazoMain._serialPort = null;
				}
			}
		}

		private void mStartButton_Click(object sender, EventArgs e)
		{
			this.SaveUserData();
			if (LorlazoMain._serialPort == null || !LorlazoMain._serialPort.IsOpen)
			{
				try
				{
					// Opens with 8 data bits, no parity and one stop bit. ReadTimeout is the saved
					// setting in seconds times 1000, and SaveUserData has just stored the box's
					// value. A bad port name, non-numeric rate text or an Open failure is shown in
					// a message box.
					LorlazoMain._serialPort = new SerialPort(this.mPortComboBox.Text, int.Parse(this.mRateComboBox.Text), Parity.None, 8, StopBits.One);
					LorlazoMain._serialPort.ReadTimeout = Settings.Default.SPReadTimeOut * 1000;
					LorlazoMain._serialPort.Handshake = Handshake.RequestToSendXOnXOff;
					LorlazoMain._serialPort.DataReceived += new SerialDataReceivedEventHandler(this._serialPort_DataReceived);
					LorlazoMain._serialPort.Open();
					// The timer runs every 60000 ms, and the direct tick uploads any count already
					// held at once.
					this.lorlazoTimer.Start();
					this.lorlazoTimer_Tick(lorlazoTimer, null);
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
			}
			// Sets the buttons from the port's actual state, so a failed open leaves Start
			// enabled.
			this.SetStartButton();
		}

		private void mStopButton_Click(object sender, EventArgs e)
		{
			// Does nothing unless the port is open. CurrentValue is kept, so the immediate tick at
			// the next start uploads it.
			if (LorlazoMain._serialPort != null && LorlazoMain._serialPort.IsOpen)
			{
				LorlazoMain._serialPort.Close();
				LorlazoMain._serialPort = null;
				this.SetStartButton();
				this.lorlazoTimer.Stop();
			}
		}

		private void SetStartButton()
		{
			if (LorlazoMain._serialPort == null || !LorlazoMain._serialPort.IsOpen)
			{
				this.mStopButton.Enabled = false;
				this.mStartButton.Enabled = true;
				this.toolStripStatusLabel1.Text = "准备就绪";
				this.toolStripStatusLabel1.ForeColor = System.Drawing.Color.Black;
			}
			else
			{
				this.mStopButton.Enabled = true;
				this.mStartButton.Enabled = false;
				this.toolStripStatusLabel1.Text = "数据读取并上传中....";
				this.toolStripStatusLabel1.ForeColor = System.Drawing.Color.Blue;
			}
		}

		/// <summary>
		/// Runs on the serial port's event thread. Each byte adds its value minus 48, which for
		/// ASCII digits is the digit itself. For example, bytes 49 and 50 starting from null give 1
		/// and then 3. Any exception while reading is swallowed.
		/// </summary>
		private void _serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
		{
			string result = "";
			try
			{
				// Bytes that arrive together raise one event, so every byte buffered is read.
				lock (this.CurrentValueLock)
				{
					while (LorlazoMain._serialPort.BytesToRead > 0)
					{
						int i = LorlazoMain._serialPort.ReadByte();
						result = i.ToString();
						this.CurrentValue = (this.CurrentValue ?? 0) + i - 48;
					}
				}
			}
			catch { }
		}

		private void DoUpdate(object s, EventArgs e)
		{
			// ReadLine blocks until a newline arrives or ReadTimeout passes, and throws
			// TimeoutException on timeout. Both CR and LF are stripped from the text.
			string text = LorlazoMain._serialPort.ReadLine().Replace("\r", "").Replace("\n", "");
			this.Upload(text, "", "");
		}

		/// <summary>
		/// An empty gateway or auto id falls back to the header text boxes. The user key always
		/// comes from its box.
		/// </summary>
		private void Upload(string str, string gatewayNo = "", string autoNo = "")
		{
			SendEntity entity = new SendEntity
			{
				ReceiveData = str,
				ReceiveTime = DateTime.Now
			};
			if (string.IsNullOrEmpty(autoNo))
			{
				autoNo = this.mAutoIdTextBox.Text;
			}
			if (string.IsNullOrEmpty(gatewayNo))
			{
				gatewayNo = this.mGatewayNoTextBox.Text;
			}
			this.uploader.Upload(entity, this.mUserKeyTextBox.Text, gatewayNo, autoNo, 0);
		}

		private void uploader_OnDataListChanged(object sender, EventArgs e)
		{
			// BindDataList marshals onto the UI thread, so this handler works whichever thread
			// raises the event.
			this.BindDataList();
		}

		private void button1_Click(object sender, EventArgs e)
		{
			// Only List is replaced. ErrorList is untouched, so the errors-only view still shows
			// earlier failures.
			this.uploader.List = new List<SendEntity>();
			this.BindDataList();
		}

		private void BindDataList()
		{
			// The checkbox picks the source: either the whole List, or only ErrorList entries
			// whose UploadStatus is "Failed". Both are bound as snapshot arrays.
			base.Invoke(new EventHandler(delegate(object sender, EventArgs e)
			{
				if(!mErrorCheckBox.Checked)
				{
					this.sendEntityBindingSource.DataSource = this.uploader.List.ToArray();
				}
				else
				{
					this.sendEntityBindingSource.DataSource = this.uploader.ErrorList.FindAll(o => o.UploadStatus == "Failed").ToArray();
				}
			}));
		}

		private void button2_Click(object sender, EventArgs e)
		{
			this.SaveUserData();
			SendEntity entity = new SendEntity
			{
				ReceiveData = this.mMessageTextBox.Text,
				ReceiveTime = DateTime.Now
			};
			// Calls the Uploader directly with the header gateway and auto id, without going
			// through Upload's fallbacks.
			this.uploader.Upload(entity, this.mUserKeyTextBox.Text, this.mGatewayNoTextBox.Text, this.mAutoIdTextBox.Text, 0);
		}

		private void mAutoTimer_Tick(object sender, EventArgs e)
		{
			try
			{
				// Expects items like "a-b" separated by commas. An item with no dash or with
				// non-numeric text throws, which reaches the catch below, shows the error and
				// stops automatic sending.
				string[] array = this.mAutoDataTextBox.Text.Split(new char[]
				{
					','
				});
				string text = "";
				string[] array2 = array;
				for (int i = 0; i < array2.Length; i++)
				{
					string text2 = array2[i];
					string[] array3 = text2.Split(new char[]
					{
						'-'
					});
					double num = double.Parse(array3[0]);
					double num2 = double.Parse(array3[1]);
					// Picks a uniform value between the two bounds. Example: 10-20 with NextDouble
					// 0.37 gives 13.7. One Random serves the form, so each item takes its own
					// fraction.
					double num3 = num + (num2 - num) * this.random.NextDouble();
					// The "0.##" format keeps at most two decimals. Reversed bounds still give a
					// value between them: 20-10 with 0.37 gives 20 + (10 - 20) × 0.37 = 16.3.
					text = text + string.Format("{0:0.##},", num3);
				}
				text = text.TrimEnd(new char[]
				{
					','
				});
				this.Upload(text, "", "");
			}
			catch (Exception ee)
			{
				MessageBox.Show(ee.Message);
				this.mAutoStopButton_Click(this.mAutoStopButton, null);
			}
		}

		private void button3_Click(object sender, EventArgs e)
		{
			this.SaveUserData();
			// The interval is in whole seconds. The direct tick sends once immediately, passing
			// null for sender and event args.
			this.mAutoTimer.Interval = int.Parse(this.mAutoIntervalTextBox.Text) * 1000;
			this.mAutoTimer.Start();
			this.mAutoStartButton.Enabled = false;
			this.mAutoStopButton.Enabled = true;
			this.mAutoTimer_Tick(null, null);
		}

		private void mAutoStopButton_Click(object sender, EventArgs e)
		{
			this.mAutoTimer.Stop();
			this.mAutoStartButton.Enabled = true;
			this.mAutoStopButton.Enabled = false;
		}

		private bool MBStart()
		{
			// Reuses an open bus. Otherwise it opens with the saved Port and Rate settings, which
			// callers refresh through SaveUserData first, using 8N1 framing. Convert.ToInt32
			// throws on non-numeric rate text.
			return this.MB.Running || this.MB.Open(Settings.Default.Port, Convert.ToInt32(Settings.Default.Rate), 8, Parity.None, StopBits.One);
		}

		private void mModebusStartButton_Click(object sender, EventArgs e)
		{
			this.SaveUserData();
			if(this.MBStart())
			{
				this.mModebusStartButton.Enabled = false;
				this.mModebusStopButton.Enabled = true;
				// The decimal parse allows fractions: "0.5" gives 500 ms. The cast drops any
				// fractional milliseconds.
				this.mModbusTimer.Interval = (int)(decimal.Parse(this.mModbusIntervalTextBox.Text) * 1000m);
				this.mModbusTimer.Start();
				this.mModbusTimer_Tick(this.mModbusTimer, null);
			}
			this.toolStripStatusLabel1.Text = this.MB.modbusStatus;
		}

		private void mModebusStopButton_Click(object sender, EventArgs e)
		{
			this.mModebusStartButton.Enabled = true;
			this.mModebusStopButton.Enabled = false;
			this.mModbusTimer.Stop();
			this.MB.Close();
			this.toolStripStatusLabel1.Text = this.MB.modbusStatus;
		}

		private void mModbusTimer_Tick(object sender, EventArgs e)
		{
			// Host and detector come from the list tab's edit fields, but the gateway and auto id
			// come from the header boxes.
			CustomEntity mod = new CustomEntity
			{
				HostLow = int.Parse(this.mHostLowTextBox.Text),
				DetectorLow = int.Parse(this.mDetectorLowBox.Text),
				GatewayNo = this.mGatewayNoTextBox.Text,
				AutoNo = this.mAutoIdTextBox.Text
			};
			this.SendMessage(mod);
		}

		private void mErrorCheckBox_Click(object sender, EventArgs e)
		{
			this.BindDataList();
		}

		private void button3_Click_1(object sender, EventArgs e)
		{
			// Passes a fixed 19-byte frame and its length to ValidateMessage and shows the
			// returned value. The button that raises this is hidden.
			CustomBus mb = new CustomBus();
			MessageBox.Show(mb.ValidateMessage(new byte[]
			{
				7,
				48,
				49,
				82,
				51,
				48,
				48,
				48,
				32,
				48,
				48,
				48,
				46,
				48,
				48,
				48,
				62,
				59,
				8
			}, 19).ToString());
		}

		/// <summary>
		/// Runs on the worker thread. The start button is checked before each entry, so Stop takes
		/// effect between entries. After each send the worker sleeps for Interval2 seconds; three
		/// entries with "1" add about 3 s of sleep per pass.
		/// </summary>
		private void mModbusListBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			// A copy, so an entry added or deleted during the pass doesn't end it.
			foreach (CustomEntity mod in this.ModbusList.ToArray())
			{
				if (!this.mModbusListStartButton.Enabled)
				{
					this.SendMessage(mod);
					System.Threading.Thread.Sleep(int.Parse(this.mModbusListInterval2TextBox.Text) * 1000);
				}
			}
		}

		private void lorlazoTimer_Tick(object sender, EventArgs e)
		{
			// The upload runs while the lock is held, so the serial handler waits until Upload
			// returns before it adds more bytes.
			lock (this.CurrentValueLock)
			{
				if (this.CurrentValue != null)
				{
					// Copy and reset the counter before uploading so that bytes arriving during the
					// upload count toward the next minute. The serial handler writes this field from
					// another thread under the same lock.
					string text = this.CurrentValue.ToString();
					this.CurrentValue = null;
					this.Upload(text, this.mGatewayNoTextBox.Text, this.mAutoIdTextBox.Text);
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Disposes the components container, which holds the timers, binding sources and tray
			// icon constructed with it.
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds every control, sets designer defaults and wires the event handlers. The order
		/// tabs are added in fixes the indexes LoadUserData removes. The start handlers overwrite
		/// the default timer intervals, except lorlazoTimer, which stays at 60000 ms.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(LorlazoMain));
			this.label1 = new Label();
			this.mPortComboBox = new ComboBox();
			this.label2 = new Label();
			this.mRateComboBox = new ComboBox();
			this.label4 = new Label();
			this.mUserKeyTextBox = new TextBox();
			this.mMainTabControl = new TabControl();
			this.tabPage1 = new TabPage();
			this.mStopButton = new Button();
			this.groupBox5 = new GroupBox();
			this.textBox3 = new TextBox();
			this.mStartButton = new Button();
			this.tabPage4 = new TabPage();
			this.groupBox6 = new GroupBox();
			this.textBox6 = new TextBox();
			this.mModebusStopButton = new Button();
			this.mModebusStartButton = new Button();
			this.groupBox3 = new GroupBox();
			this.label16 = new Label();
			this.label15 = new Label();
			this.mModbusIntervalTextBox = new TextBox();
			this.groupBox2 = new GroupBox();
			this.label11 = new Label();
			this.mFunctionComboBox = new ComboBox();
			this.mSlaveIdTextBox = new TextBox();
			this.label14 = new Label();
			this.label12 = new Label();
			this.mQuantityTextBox = new TextBox();
			this.mAddressTextBox = new TextBox();
			this.label13 = new Label();
			this.tabPage2 = new TabPage();
			this.label26 = new Label();
			this.label27 = new Label();
			this.mModbusListInterval2TextBox = new TextBox();
			this.label25 = new Label();
			this.label24 = new Label();
			this.mModbusListIntervalTextBox = new TextBox();
			this.mModbusListStopButton = new Button();
			this.mModbusListStartButton = new Button();
			this.groupBox8 = new GroupBox();
			this.mMLAutoNoTextBox = new TextBox();
			this.label23 = new Label();
			this.mTestModbusButton = new Button();
			this.mAddModbusButton = new Button();
			this.mMLGatewayNoTextBox = new TextBox();
			this.label22 = new Label();
			this.label18 = new Label();
			this.mHostLowTextBox = new TextBox();
			this.label20 = new Label();
			this.mDetectorLowBox = new TextBox();
			this.mModbusListDataGridView = new DataGridView();
			this.AutoNo = new DataGridViewTextBoxColumn();
			this.HostLow = new DataGridViewTextBoxColumn();
			this.DetectorLow = new DataGridViewTextBoxColumn();
			this.mDeleteColumn = new DataGridViewLinkColumn();
			this.Column1 = new DataGridViewLinkColumn();
			this.customEntityBindingSource = new BindingSource(this.components);
			this.tabPage3 = new TabPage();
			this.groupBox7 = new GroupBox();
			this.label6 = new Label();
			this.button2 = new Button();
			this.mMessageTextBox = new TextBox();
			this.groupBox1 = new GroupBox();
			this.mAutoStopButton = new Button();
			this.label10 = new Label();
			this.label9 = new Label();
			this.mAutoIntervalTextBox = new TextBox();
			this.label8 = new Label();
			this.label7 = new Label();
			this.mAutoStartButton = new Button();
			this.mAutoDataTextBox = new TextBox();
			this.linkLabel2 = new LinkLabel();
			this.linkLabel1 = new LinkLabel();
			this.button1 = new Button();
			this.dataGridView1 = new DataGridView();
			this.receiveDataDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
			this.receiveTimeDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
			this.uploadStatusDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
			this.uploadMessageDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
			this.sendEntityBindingSource = new BindingSource(this.components);
			this.statusStrip1 = new StatusStrip();
			this.toolStripStatusLabel1 = new ToolStripStatusLabel();
			this.notifyIcon1 = new NotifyIcon(this.components);
			this.label3 = new Label();
			this.mGatewayNoTextBox = new TextBox();
			this.mAutoIdTextBox = new TextBox();
			this.label5 = new Label();
			this.mAutoTimer = new Timer(this.components);
			this.groupBox4 = new GroupBox();
			this.button3 = new Button();
			this.mErrorCheckBox = new CheckBox();
			this.mModbusTimer = new Timer(this.components);
			this.label17 = new Label();
			this.mAPIUrlTextBox = new TextBox();
			this.mModbusListTimer = new Timer(this.components);
			this.mModbusListBackgroundWorker = new BackgroundWorker();
			this.label28 = new Label();
			this.mSPReadTimeOutTextBox = new TextBox();
			this.label29 = new Label();
			this.lorlazoTimer = new Timer(this.components);
			this.modebusEntityBindingSource = new BindingSource(this.components);
			this.mMainTabControl.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.tabPage4.SuspendLayout();
			this.groupBox6.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.groupBox8.SuspendLayout();
			((ISupportInitialize)this.mModbusListDataGridView).BeginInit();
			((ISupportInitialize)this.customEntityBindingSource).BeginInit();
			this.tabPage3.SuspendLayout();
			this.groupBox7.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((ISupportInitialize)this.dataGridView1).BeginInit();
			((ISupportInitialize)this.sendEntityBindingSource).BeginInit();
			this.statusStrip1.SuspendLayout();
			this.groupBox4.SuspendLayout();
			((ISupportInitialize)this.modebusEntityBindingSource).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point(18, 46);
			this.label1.Name = "label1";
			this.label1.Size = new Size(47, 12);
			this.label1.TabIndex = 1;
			this.label1.Text = "串口号:";
			// 
			// mPortComboBox
			// 
			this.mPortComboBox.FormattingEnabled = true;
			this.mPortComboBox.Location = new Point(71, 43);
			this.mPortComboBox.Name = "mPortComboBox";
			this.mPortComboBox.Size = new Size(68, 20);
			this.mPortComboBox.TabIndex = 2;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new Point(145, 47);
			this.label2.Name = "label2";
			this.label2.Size = new Size(47, 12);
			this.label2.TabIndex = 1;
			this.label2.Text = "波特率:";
			// 
			// mRateComboBox
			// 
			this.mRateComboBox.FormattingEnabled = true;
			this.mRateComboBox.Items.AddRange(new object[]
			{
				"110",
				"300",
				"600",
				"1200",
				"2400",
				"4800",
				"9600",
				"14400",
				"19200",
				"38400",
				"56000",
				"57600",
				"115200"
			});
			this.mRateComboBox.Location = new Point(198, 43);
			this.mRateComboBox.Name = "mRateComboBox";
			this.mRateComboBox.Size = new Size(62, 20);
			this.mRateComboBox.TabIndex = 2;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new Point(266, 47);
			this.label4.Name = "label4";
			this.label4.Size = new Size(53, 12);
			this.label4.TabIndex = 5;
			this.label4.Text = "UserKey:";
			// 
			// mUserKeyTextBox
			// 
			this.mUserKeyTextBox.Location = new Point(325, 44);
			this.mUserKeyTextBox.Name = "mUserKeyTextBox";
			this.mUserKeyTextBox.Size = new Size(229, 21);
			this.mUserKeyTextBox.TabIndex = 4;
			// 
			// mMainTabControl
			// 
			this.mMainTabControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.mMainTabControl.Controls.Add(this.tabPage1);
			this.mMainTabControl.Controls.Add(this.tabPage4);
			this.mMainTabControl.Controls.Add(this.tabPage2);
			this.mMainTabControl.Controls.Add(this.tabPage3);
			this.mMainTabControl.Location = new Point(4, 71);
			this.mMainTabControl.Name = "mMainTabControl";
			this.mMainTabControl.SelectedIndex = 0;
			this.mMainTabControl.Size = new Size(801, 268);
			this.mMainTabControl.TabIndex = 7;
			this.mMainTabControl.SelectedIndexChanged += new EventHandler(this.mMainTabControl_SelectedIndexChanged);
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.mStopButton);
			this.tabPage1.Controls.Add(this.groupBox5);
			this.tabPage1.Controls.Add(this.mStartButton);
			this.tabPage1.Location = new Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new Padding(3);
			this.tabPage1.Size = new Size(793, 242);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "核辐射数据读取";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// mStopButton
			// 
			this.mStopButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.mStopButton.Enabled = false;
			this.mStopButton.Location = new Point(413, 207);
			this.mStopButton.Name = "mStopButton";
			this.mStopButton.Size = new Size(92, 23);
			this.mStopButton.TabIndex = 9;
			this.mStopButton.Text = "停止上传";
			this.mStopButton.UseVisualStyleBackColor = true;
			this.mStopButton.Click += new EventHandler(this.mStopButton_Click);
			// 
			// groupBox5
			// 
			this.groupBox5.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.groupBox5.Controls.Add(this.textBox3);
			this.groupBox5.Location = new Point(6, 6);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new Size(783, 195);
			this.groupBox5.TabIndex = 8;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "使用说明";
			// 
			// textBox3
			// 
			this.textBox3.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.textBox3.Font = new Font("SimSun", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			this.textBox3.Location = new Point(7, 20);
			this.textBox3.Multiline = true;
			this.textBox3.Name = "textBox3";
			this.textBox3.ReadOnly = true;
			this.textBox3.Size = new Size(770, 169);
			this.textBox3.TabIndex = 0;
			this.textBox3.Text = "点击开始上传之后每分钟会自动计算核辐射值并上传到服务器\r\n";
			// 
			// mStartButton
			// 
			this.mStartButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.mStartButton.Location = new Point(277, 207);
			this.mStartButton.Name = "mStartButton";
			this.mStartButton.Size = new Size(92, 23);
			this.mStartButton.TabIndex = 7;
			this.mStartButton.Text = "开始上传";
			this.mStartButton.UseVisualStyleBackColor = true;
			this.mStartButton.Click += new EventHandler(this.mStartButton_Click);
			// 
			// tabPage4
			// 
			this.tabPage4.Controls.Add(this.groupBox6);
			this.tabPage4.Controls.Add(this.mModebusStopButton);
			this.tabPage4.Controls.Add(this.mModebusStartButton);
			this.tabPage4.Controls.Add(this.groupBox3);
			this.tabPage4.Controls.Add(this.groupBox2);
			this.tabPage4.Location = new Point(4, 22);
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.Padding = new Padding(3);
			this.tabPage4.Size = new Size(793, 242);
			this.tabPage4.TabIndex = 3;
			this.tabPage4.Text = "Modbus数据";
			this.tabPage4.UseVisualStyleBackColor = true;
			// 
			// groupBox6
			// 
			this.groupBox6.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.groupBox6.Controls.Add(this.textBox6);
			this.groupBox6.Location = new Point(462, 16);
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new Size(325, 182);
			this.groupBox6.TabIndex = 12;
			this.groupBox6.TabStop = false;
			this.groupBox6.Text = "使用说明";
			// 
			// textBox6
			// 
			this.textBox6.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.textBox6.Font = new Font("SimSun", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			this.textBox6.Location = new Point(7, 20);
			this.textBox6.Multiline = true;
			this.textBox6.Name = "textBox6";
			this.textBox6.ReadOnly = true;
			this.textBox6.Size = new Size(312, 156);
			this.textBox6.TabIndex = 0;
			this.textBox6.Text = "待续";
			// 
			// mModebusStopButton
			// 
			this.mModebusStopButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.mModebusStopButton.Enabled = false;
			this.mModebusStopButton.Location = new Point(450, 204);
			this.mModebusStopButton.Name = "mModebusStopButton";
			this.mModebusStopButton.Size = new Size(75, 23);
			this.mModebusStopButton.TabIndex = 11;
			this.mModebusStopButton.Text = "停止上传";
			this.mModebusStopButton.UseVisualStyleBackColor = true;
			this.mModebusStopButton.Click += new EventHandler(this.mModebusStopButton_Click);
			// 
			// mModebusStartButton
			// 
			this.mModebusStartButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.mModebusStartButton.Location = new Point(317, 204);
			this.mModebusStartButton.Name = "mModebusStartButton";
			this.mModebusStartButton.Size = new Size(75, 23);
			this.mModebusStartButton.TabIndex = 10;
			this.mModebusStartButton.Text = "开始上传";
			this.mModebusStartButton.UseVisualStyleBackColor = true;
			this.mModebusStartButton.Click += new EventHandler(this.mModebusStartButton_Click);
			// 
			// groupBox3
			// 
			this.groupBox3.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			this.groupBox3.Controls.Add(this.label16);
			this.groupBox3.Controls.Add(this.label15);
			this.groupBox3.Controls.Add(this.mModbusIntervalTextBox);
			this.groupBox3.Location = new Point(243, 17);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new Size(213, 181);
			this.groupBox3.TabIndex = 9;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "定时设置";
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Location = new Point(147, 34);
			this.label16.Name = "label16";
			this.label16.Size = new Size(17, 12);
			this.label16.TabIndex = 4;
			this.label16.Text = "秒";
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new Point(15, 34);
			this.label15.Name = "label15";
			this.label15.Size = new Size(53, 12);
			this.label15.TabIndex = 2;
			this.label15.Text = "时间间隔";
			// 
			// mModbusIntervalTextBox
			// 
			this.mModbusIntervalTextBox.Location = new Point(74, 31);
			this.mModbusIntervalTextBox.Name = "mModbusIntervalTextBox";
			this.mModbusIntervalTextBox.Size = new Size(67, 21);
			this.mModbusIntervalTextBox.TabIndex = 3;
			this.mModbusIntervalTextBox.Text = "10";
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			this.groupBox2.Controls.Add(this.label11);
			this.groupBox2.Controls.Add(this.mFunctionComboBox);
			this.groupBox2.Controls.Add(this.mSlaveIdTextBox);
			this.groupBox2.Controls.Add(this.label14);
			this.groupBox2.Controls.Add(this.label12);
			this.groupBox2.Controls.Add(this.mQuantityTextBox);
			this.groupBox2.Controls.Add(this.mAddressTextBox);
			this.groupBox2.Controls.Add(this.label13);
			this.groupBox2.Location = new Point(12, 17);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new Size(204, 181);
			this.groupBox2.TabIndex = 8;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Modbus读取设置";
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new Point(20, 28);
			this.label11.Name = "label11";
			this.label11.Size = new Size(41, 12);
			this.label11.TabIndex = 0;
			this.label11.Text = "地址码";
			// 
			// mFunctionComboBox
			// 
			this.mFunctionComboBox.FormattingEnabled = true;
			this.mFunctionComboBox.Items.AddRange(new object[]
			{
				"03",
				"04"
			});
			this.mFunctionComboBox.Location = new Point(67, 143);
			this.mFunctionComboBox.Name = "mFunctionComboBox";
			this.mFunctionComboBox.Size = new Size(68, 20);
			this.mFunctionComboBox.TabIndex = 7;
			this.mFunctionComboBox.Text = "04";
			// 
			// mSlaveIdTextBox
			// 
			this.mSlaveIdTextBox.Location = new Point(67, 25);
			this.mSlaveIdTextBox.Name = "mSlaveIdTextBox";
			this.mSlaveIdTextBox.Size = new Size(100, 21);
			this.mSlaveIdTextBox.TabIndex = 1;
			this.mSlaveIdTextBox.Text = "1";
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new Point(20, 146);
			this.label14.Name = "label14";
			this.label14.Size = new Size(41, 12);
			this.label14.TabIndex = 6;
			this.label14.Text = "功能码";
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new Point(20, 68);
			this.label12.Name = "label12";
			this.label12.Size = new Size(41, 12);
			this.label12.TabIndex = 2;
			this.label12.Text = "首地址";
			// 
			// mQuantityTextBox
			// 
			this.mQuantityTextBox.Location = new Point(67, 106);
			this.mQuantityTextBox.Name = "mQuantityTextBox";
			this.mQuantityTextBox.Size = new Size(100, 21);
			this.mQuantityTextBox.TabIndex = 5;
			this.mQuantityTextBox.Text = "1";
			// 
			// mAddressTextBox
			// 
			this.mAddressTextBox.Location = new Point(67, 65);
			this.mAddressTextBox.Name = "mAddressTextBox";
			this.mAddressTextBox.Size = new Size(100, 21);
			this.mAddressTextBox.TabIndex = 3;
			this.mAddressTextBox.Text = "0";
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new Point(8, 109);
			this.label13.Name = "label13";
			this.label13.Size = new Size(53, 12);
			this.label13.TabIndex = 4;
			this.label13.Text = "寄存器数";
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.label26);
			this.tabPage2.Controls.Add(this.label27);
			this.tabPage2.Controls.Add(this.mModbusListInterval2TextBox);
			this.tabPage2.Controls.Add(this.label25);
			this.tabPage2.Controls.Add(this.label24);
			this.tabPage2.Controls.Add(this.mModbusListIntervalTextBox);
			this.tabPage2.Controls.Add(this.mModbusListStopButton);
			this.tabPage2.Controls.Add(this.mModbusListStartButton);
			this.tabPage2.Controls.Add(this.groupBox8);
			this.tabPage2.Controls.Add(this.mModbusListDataGridView);
			this.tabPage2.Location = new Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new Padding(3);
			this.tabPage2.Size = new Size(793, 242);
			this.tabPage2.TabIndex = 4;
			this.tabPage2.Text = "总线控制器";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// label26
			// 
			this.label26.AutoSize = true;
			this.label26.Location = new Point(270, 218);
			this.label26.Name = "label26";
			this.label26.Size = new Size(17, 12);
			this.label26.TabIndex = 19;
			this.label26.Text = "秒";
			// 
			// label27
			// 
			this.label27.AutoSize = true;
			this.label27.Location = new Point(161, 218);
			this.label27.Name = "label27";
			this.label27.Size = new Size(59, 12);
			this.label27.TabIndex = 17;
			this.label27.Text = "相互间隔:";
			// 
			// mModbusListInterval2TextBox
			// 
			this.mModbusListInterval2TextBox.Location = new Point(220, 213);
			this.mModbusListInterval2TextBox.Name = "mModbusListInterval2TextBox";
			this.mModbusListInterval2TextBox.Size = new Size(44, 21);
			this.mModbusListInterval2TextBox.TabIndex = 18;
			this.mModbusListInterval2TextBox.Text = "1";
			// 
			// label25
			// 
			this.label25.AutoSize = true;
			this.label25.Location = new Point(137, 218);
			this.label25.Name = "label25";
			this.label25.Size = new Size(17, 12);
			this.label25.TabIndex = 16;
			this.label25.Text = "秒";
			// 
			// label24
			// 
			this.label24.AutoSize = true;
			this.label24.Location = new Point(28, 218);
			this.label24.Name = "label24";
			this.label24.Size = new Size(59, 12);
			this.label24.TabIndex = 14;
			this.label24.Text = "运行间隔:";
			// 
			// mModbusListIntervalTextBox
			// 
			this.mModbusListIntervalTextBox.Location = new Point(87, 213);
			this.mModbusListIntervalTextBox.Name = "mModbusListIntervalTextBox";
			this.mModbusListIntervalTextBox.Size = new Size(44, 21);
			this.mModbusListIntervalTextBox.TabIndex = 15;
			this.mModbusListIntervalTextBox.Text = "10";
			// 
			// mModbusListStopButton
			// 
			this.mModbusListStopButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.mModbusListStopButton.Enabled = false;
			this.mModbusListStopButton.Location = new Point(415, 213);
			this.mModbusListStopButton.Name = "mModbusListStopButton";
			this.mModbusListStopButton.Size = new Size(75, 23);
			this.mModbusListStopButton.TabIndex = 13;
			this.mModbusListStopButton.Text = "停止上传";
			this.mModbusListStopButton.UseVisualStyleBackColor = true;
			this.mModbusListStopButton.Click += new EventHandler(this.mModbusListStopButton_Click);
			// 
			// mModbusListStartButton
			// 
			this.mModbusListStartButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.mModbusListStartButton.Location = new Point(317, 213);
			this.mModbusListStartButton.Name = "mModbusListStartButton";
			this.mModbusListStartButton.Size = new Size(75, 23);
			this.mModbusListStartButton.TabIndex = 12;
			this.mModbusListStartButton.Text = "开始上传";
			this.mModbusListStartButton.UseVisualStyleBackColor = true;
			this.mModbusListStartButton.Click += new EventHandler(this.mModbusListStartButton_Click);
			// 
			// groupBox8
			// 
			this.groupBox8.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
			this.groupBox8.Controls.Add(this.mMLAutoNoTextBox);
			this.groupBox8.Controls.Add(this.label23);
			this.groupBox8.Controls.Add(this.mTestModbusButton);
			this.groupBox8.Controls.Add(this.mAddModbusButton);
			this.groupBox8.Controls.Add(this.mMLGatewayNoTextBox);
			this.groupBox8.Controls.Add(this.label22);
			this.groupBox8.Controls.Add(this.label18);
			this.groupBox8.Controls.Add(this.mHostLowTextBox);
			this.groupBox8.Controls.Add(this.label20);
			this.groupBox8.Controls.Add(this.mDetectorLowBox);
			this.groupBox8.Location = new Point(595, 6);
			this.groupBox8.Name = "groupBox8";
			this.groupBox8.Size = new Size(188, 201);
			this.groupBox8.TabIndex = 9;
			this.groupBox8.TabStop = false;
			this.groupBox8.Text = "总线控制器设置";
			// 
			// mMLAutoNoTextBox
			// 
			this.mMLAutoNoTextBox.Location = new Point(74, 119);
			this.mMLAutoNoTextBox.Name = "mMLAutoNoTextBox";
			this.mMLAutoNoTextBox.Size = new Size(47, 21);
			this.mMLAutoNoTextBox.TabIndex = 18;
			this.mMLAutoNoTextBox.Text = "A";
			// 
			// label23
			// 
			this.label23.AutoSize = true;
			this.label23.Location = new Point(15, 122);
			this.label23.Name = "label23";
			this.label23.Size = new Size(53, 12);
			this.label23.TabIndex = 17;
			this.label23.Text = "自动标识";
			// 
			// mTestModbusButton
			// 
			this.mTestModbusButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.mTestModbusButton.Location = new Point(96, 164);
			this.mTestModbusButton.Name = "mTestModbusButton";
			this.mTestModbusButton.Size = new Size(75, 23);
			this.mTestModbusButton.TabIndex = 16;
			this.mTestModbusButton.Text = "测试";
			this.mTestModbusButton.UseVisualStyleBackColor = true;
			this.mTestModbusButton.Click += new EventHandler(this.mTestModbusButton_Click);
			// 
			// mAddModbusButton
			// 
			this.mAddModbusButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.mAddModbusButton.Location = new Point(15, 164);
			this.mAddModbusButton.Name = "mAddModbusButton";
			this.mAddModbusButton.Size = new Size(75, 23);
			this.mAddModbusButton.TabIndex = 15;
			this.mAddModbusButton.Text = "添加";
			this.mAddModbusButton.UseVisualStyleBackColor = true;
			this.mAddModbusButton.Click += new EventHandler(this.mAddModbusButton_Click);
			// 
			// mMLGatewayNoTextBox
			// 
			this.mMLGatewayNoTextBox.Location = new Point(74, 89);
			this.mMLGatewayNoTextBox.Name = "mMLGatewayNoTextBox";
			this.mMLGatewayNoTextBox.Size = new Size(47, 21);
			this.mMLGatewayNoTextBox.TabIndex = 13;
			this.mMLGatewayNoTextBox.Text = "01";
			// 
			// label22
			// 
			this.label22.AutoSize = true;
			this.label22.Location = new Point(39, 92);
			this.label22.Name = "label22";
			this.label22.Size = new Size(29, 12);
			this.label22.TabIndex = 12;
			this.label22.Text = "网关";
			// 
			// label18
			// 
			this.label18.AutoSize = true;
			this.label18.Location = new Point(15, 30);
			this.label18.Name = "label18";
			this.label18.Size = new Size(53, 12);
			this.label18.TabIndex = 0;
			this.label18.Text = "主机低位";
			// 
			// mHostLowTextBox
			// 
			this.mHostLowTextBox.Location = new Point(74, 27);
			this.mHostLowTextBox.Name = "mHostLowTextBox";
			this.mHostLowTextBox.Size = new Size(100, 21);
			this.mHostLowTextBox.TabIndex = 1;
			this.mHostLowTextBox.Text = "1";
			// 
			// label20
			// 
			this.label20.AutoSize = true;
			this.label20.Location = new Point(15, 61);
			this.label20.Name = "label20";
			this.label20.Size = new Size(53, 12);
			this.label20.TabIndex = 2;
			this.label20.Text = "探头低位";
			// 
			// mDetectorLowBox
			// 
			this.mDetectorLowBox.Location = new Point(74, 58);
			this.mDetectorLowBox.Name = "mDetectorLowBox";
			this.mDetectorLowBox.Size = new Size(100, 21);
			this.mDetectorLowBox.TabIndex = 3;
			this.mDetectorLowBox.Text = "0";
			// 
			// mModbusListDataGridView
			// 
			this.mModbusListDataGridView.AllowUserToAddRows = false;
			this.mModbusListDataGridView.AllowUserToDeleteRows = false;
			this.mModbusListDataGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.mModbusListDataGridView.AutoGenerateColumns = false;
			this.mModbusListDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.mModbusListDataGridView.Columns.AddRange(new DataGridViewColumn[]
			{
				this.AutoNo,
				this.HostLow,
				this.DetectorLow,
				this.mDeleteColumn,
				this.Column1
			});
			this.mModbusListDataGridView.DataSource = this.customEntityBindingSource;
			this.mModbusListDataGridView.Location = new Point(6, 6);
			this.mModbusListDataGridView.Name = "mModbusListDataGridView";
			this.mModbusListDataGridView.ReadOnly = true;
			this.mModbusListDataGridView.RowHeadersVisible = false;
			this.mModbusListDataGridView.RowTemplate.Height = 23;
			this.mModbusListDataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.mModbusListDataGridView.Size = new Size(583, 201);
			this.mModbusListDataGridView.TabIndex = 0;
			this.mModbusListDataGridView.CellContentClick += new DataGridViewCellEventHandler(this.mModbusListDataGridView_CellContentClick);
			// 
			// AutoNo
			// 
			this.AutoNo.DataPropertyName = "AutoNo";
			this.AutoNo.HeaderText = "自动标识";
			this.AutoNo.Name = "AutoNo";
			this.AutoNo.ReadOnly = true;
			this.AutoNo.Width = 80;
			// 
			// HostLow
			// 
			this.HostLow.DataPropertyName = "HostLow";
			this.HostLow.HeaderText = "主机低位";
			this.HostLow.Name = "HostLow";
			this.HostLow.ReadOnly = true;
			// 
			// DetectorLow
			// 
			this.DetectorLow.DataPropertyName = "DetectorLow";
			this.DetectorLow.HeaderText = "探头低位";
			this.DetectorLow.Name = "DetectorLow";
			this.DetectorLow.ReadOnly = true;
			// 
			// mDeleteColumn
			// 
			this.mDeleteColumn.HeaderText = "删除";
			this.mDeleteColumn.Name = "mDeleteColumn";
			this.mDeleteColumn.ReadOnly = true;
			this.mDeleteColumn.Resizable = DataGridViewTriState.True;
			this.mDeleteColumn.SortMode = DataGridViewColumnSortMode.Automatic;
			this.mDeleteColumn.Text = "删除";
			this.mDeleteColumn.ToolTipText = "删除";
			this.mDeleteColumn.UseColumnTextForLinkValue = true;
			this.mDeleteColumn.Width = 55;
			// 
			// Column1
			// 
			this.Column1.HeaderText = "测试";
			this.Column1.Name = "Column1";
			this.Column1.ReadOnly = true;
			this.Column1.Text = "测试";
			this.Column1.ToolTipText = "测试";
			this.Column1.UseColumnTextForLinkValue = true;
			this.Column1.Width = 55;
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.groupBox7);
			this.tabPage3.Controls.Add(this.groupBox1);
			this.tabPage3.Location = new Point(4, 22);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Padding = new Padding(3);
			this.tabPage3.Size = new Size(793, 242);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "测试发包";
			this.tabPage3.UseVisualStyleBackColor = true;
			// 
			// groupBox7
			// 
			this.groupBox7.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.groupBox7.Controls.Add(this.label6);
			this.groupBox7.Controls.Add(this.button2);
			this.groupBox7.Controls.Add(this.mMessageTextBox);
			this.groupBox7.Location = new Point(11, 9);
			this.groupBox7.Name = "groupBox7";
			this.groupBox7.Size = new Size(772, 66);
			this.groupBox7.TabIndex = 16;
			this.groupBox7.TabStop = false;
			this.groupBox7.Text = "单条消息发送";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new Point(6, 27);
			this.label6.Name = "label6";
			this.label6.Size = new Size(53, 12);
			this.label6.TabIndex = 11;
			this.label6.Text = "原始消息";
			// 
			// button2
			// 
			this.button2.Location = new Point(688, 22);
			this.button2.Name = "button2";
			this.button2.Size = new Size(75, 23);
			this.button2.TabIndex = 9;
			this.button2.Text = "测试发包";
			this.button2.UseVisualStyleBackColor = true;
			this.button2.Click += new EventHandler(this.button2_Click);
			// 
			// mMessageTextBox
			// 
			this.mMessageTextBox.Location = new Point(75, 24);
			this.mMessageTextBox.Name = "mMessageTextBox";
			this.mMessageTextBox.Size = new Size(594, 21);
			this.mMessageTextBox.TabIndex = 10;
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.groupBox1.Controls.Add(this.mAutoStopButton);
			this.groupBox1.Controls.Add(this.label10);
			this.groupBox1.Controls.Add(this.label9);
			this.groupBox1.Controls.Add(this.mAutoIntervalTextBox);
			this.groupBox1.Controls.Add(this.label8);
			this.groupBox1.Controls.Add(this.label7);
			this.groupBox1.Controls.Add(this.mAutoStartButton);
			this.groupBox1.Controls.Add(this.mAutoDataTextBox);
			this.groupBox1.Location = new Point(6, 89);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new Size(777, 147);
			this.groupBox1.TabIndex = 15;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "自动发数据";
			// 
			// mAutoStopButton
			// 
			this.mAutoStopButton.Enabled = false;
			this.mAutoStopButton.Location = new Point(114, 99);
			this.mAutoStopButton.Name = "mAutoStopButton";
			this.mAutoStopButton.Size = new Size(75, 23);
			this.mAutoStopButton.TabIndex = 19;
			this.mAutoStopButton.Text = "停止发送";
			this.mAutoStopButton.UseVisualStyleBackColor = true;
			this.mAutoStopButton.Click += new EventHandler(this.mAutoStopButton_Click);
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new Point(441, 29);
			this.label10.Name = "label10";
			this.label10.Size = new Size(119, 12);
			this.label10.TabIndex = 18;
			this.label10.Text = "10-20,100-150,20-40";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new Point(142, 63);
			this.label9.Name = "label9";
			this.label9.Size = new Size(17, 12);
			this.label9.TabIndex = 17;
			this.label9.Text = "秒";
			// 
			// mAutoIntervalTextBox
			// 
			this.mAutoIntervalTextBox.Location = new Point(89, 60);
			this.mAutoIntervalTextBox.Name = "mAutoIntervalTextBox";
			this.mAutoIntervalTextBox.Size = new Size(40, 21);
			this.mAutoIntervalTextBox.TabIndex = 16;
			this.mAutoIntervalTextBox.Text = "2";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new Point(21, 63);
			this.label8.Name = "label8";
			this.label8.Size = new Size(53, 12);
			this.label8.TabIndex = 15;
			this.label8.Text = "发送间隔";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new Point(21, 29);
			this.label7.Name = "label7";
			this.label7.Size = new Size(53, 12);
			this.label7.TabIndex = 12;
			this.label7.Text = "数据范围";
			// 
			// mAutoStartButton
			// 
			this.mAutoStartButton.Location = new Point(23, 99);
			this.mAutoStartButton.Name = "mAutoStartButton";
			this.mAutoStartButton.Size = new Size(75, 23);
			this.mAutoStartButton.TabIndex = 14;
			this.mAutoStartButton.Text = "开始发送";
			this.mAutoStartButton.UseVisualStyleBackColor = true;
			this.mAutoStartButton.Click += new EventHandler(this.button3_Click);
			// 
			// mAutoDataTextBox
			// 
			this.mAutoDataTextBox.Location = new Point(89, 26);
			this.mAutoDataTextBox.Name = "mAutoDataTextBox";
			this.mAutoDataTextBox.Size = new Size(335, 21);
			this.mAutoDataTextBox.TabIndex = 13;
			this.mAutoDataTextBox.Text = "10-20,100-150,20-40";
			// 
			// linkLabel2
			// 
			this.linkLabel2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.linkLabel2.AutoSize = true;
			this.linkLabel2.Location = new Point(557, 596);
			this.linkLabel2.Name = "linkLabel2";
			this.linkLabel2.Size = new Size(71, 12);
			this.linkLabel2.TabIndex = 2;
			this.linkLabel2.TabStop = true;
			this.linkLabel2.Text = "API接口测试";
			this.linkLabel2.Visible = false;
			this.linkLabel2.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel2_LinkClicked);
			// 
			// linkLabel1
			// 
			this.linkLabel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.linkLabel1.AutoSize = true;
			this.linkLabel1.Location = new Point(690, 596);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new Size(71, 12);
			this.linkLabel1.TabIndex = 1;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "访问Web平台";
			this.linkLabel1.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// button1
			// 
			this.button1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.button1.Location = new Point(675, 214);
			this.button1.Name = "button1";
			this.button1.Size = new Size(108, 23);
			this.button1.TabIndex = 1;
			this.button1.Text = "清除历史数据";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new EventHandler(this.button1_Click);
			// 
			// dataGridView1
			// 
			this.dataGridView1.AllowUserToAddRows = false;
			this.dataGridView1.AllowUserToDeleteRows = false;
			this.dataGridView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.dataGridView1.AutoGenerateColumns = false;
			this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView1.Columns.AddRange(new DataGridViewColumn[]
			{
				this.receiveDataDataGridViewTextBoxColumn,
				this.receiveTimeDataGridViewTextBoxColumn,
				this.uploadStatusDataGridViewTextBoxColumn,
				this.uploadMessageDataGridViewTextBoxColumn
			});
			this.dataGridView1.DataSource = this.sendEntityBindingSource;
			this.dataGridView1.Location = new Point(6, 20);
			this.dataGridView1.Name = "dataGridView1";
			this.dataGridView1.ReadOnly = true;
			this.dataGridView1.RowHeadersVisible = false;
			this.dataGridView1.RowTemplate.Height = 23;
			this.dataGridView1.Size = new Size(783, 188);
			this.dataGridView1.TabIndex = 0;
			// 
			// receiveDataDataGridViewTextBoxColumn
			// 
			this.receiveDataDataGridViewTextBoxColumn.DataPropertyName = "ReceiveData";
			this.receiveDataDataGridViewTextBoxColumn.HeaderText = "接收到的数据";
			this.receiveDataDataGridViewTextBoxColumn.Name = "receiveDataDataGridViewTextBoxColumn";
			this.receiveDataDataGridViewTextBoxColumn.ReadOnly = true;
			this.receiveDataDataGridViewTextBoxColumn.Width = 200;
			// 
			// receiveTimeDataGridViewTextBoxColumn
			// 
			this.receiveTimeDataGridViewTextBoxColumn.DataPropertyName = "ReceiveTime";
			dataGridViewCellStyle1.Format = "G";
			dataGridViewCellStyle1.NullValue = null;
			this.receiveTimeDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle1;
			this.receiveTimeDataGridViewTextBoxColumn.HeaderText = "接收时间";
			this.receiveTimeDataGridViewTextBoxColumn.Name = "receiveTimeDataGridViewTextBoxColumn";
			this.receiveTimeDataGridViewTextBoxColumn.ReadOnly = true;
			this.receiveTimeDataGridViewTextBoxColumn.Width = 140;
			// 
			// uploadStatusDataGridViewTextBoxColumn
			// 
			this.uploadStatusDataGridViewTextBoxColumn.DataPropertyName = "UploadStatus";
			this.uploadStatusDataGridViewTextBoxColumn.HeaderText = "上传状态";
			this.uploadStatusDataGridViewTextBoxColumn.Name = "uploadStatusDataGridViewTextBoxColumn";
			this.uploadStatusDataGridViewTextBoxColumn.ReadOnly = true;
			// 
			// uploadMessageDataGridViewTextBoxColumn
			// 
			this.uploadMessageDataGridViewTextBoxColumn.DataPropertyName = "UploadMessage";
			this.uploadMessageDataGridViewTextBoxColumn.HeaderText = "上传返回消息";
			this.uploadMessageDataGridViewTextBoxColumn.Name = "uploadMessageDataGridViewTextBoxColumn";
			this.uploadMessageDataGridViewTextBoxColumn.ReadOnly = true;
			this.uploadMessageDataGridViewTextBoxColumn.Width = 180;
			// 
			// sendEntityBindingSource
			// 
			this.sendEntityBindingSource.DataSource = typeof(SendEntity);
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new ToolStripItem[]
			{
				this.toolStripStatusLabel1
			});
			this.statusStrip1.Location = new Point(0, 591);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new Size(805, 22);
			this.statusStrip1.TabIndex = 8;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// toolStripStatusLabel1
			// 
			this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
			this.toolStripStatusLabel1.Size = new Size(56, 17);
			this.toolStripStatusLabel1.Text = "准备就绪";
			// 
			// notifyIcon1
			// 
			this.notifyIcon1.Icon = ((Icon)(resources.GetObject("notifyIcon1.Icon")));
			this.notifyIcon1.Text = "云端平台串口数据上传工具";
			this.notifyIcon1.Click += new EventHandler(this.notifyIcon1_Click);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new Point(697, 12);
			this.label3.Name = "label3";
			this.label3.Size = new Size(35, 12);
			this.label3.TabIndex = 10;
			this.label3.Text = "网关:";
			// 
			// mGatewayNoTextBox
			// 
			this.mGatewayNoTextBox.Location = new Point(738, 9);
			this.mGatewayNoTextBox.Name = "mGatewayNoTextBox";
			this.mGatewayNoTextBox.Size = new Size(47, 21);
			this.mGatewayNoTextBox.TabIndex = 11;
			this.mGatewayNoTextBox.Text = "01";
			// 
			// mAutoIdTextBox
			// 
			this.mAutoIdTextBox.Location = new Point(738, 44);
			this.mAutoIdTextBox.Name = "mAutoIdTextBox";
			this.mAutoIdTextBox.Size = new Size(47, 21);
			this.mAutoIdTextBox.TabIndex = 13;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new Point(674, 47);
			this.label5.Name = "label5";
			this.label5.Size = new Size(59, 12);
			this.label5.TabIndex = 12;
			this.label5.Text = "自动标识:";
			// 
			// mAutoTimer
			// 
			this.mAutoTimer.Interval = 10000;
			this.mAutoTimer.Tick += new EventHandler(this.mAutoTimer_Tick);
			// 
			// groupBox4
			// 
			this.groupBox4.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.groupBox4.Controls.Add(this.button3);
			this.groupBox4.Controls.Add(this.mErrorCheckBox);
			this.groupBox4.Controls.Add(this.button1);
			this.groupBox4.Controls.Add(this.dataGridView1);
			this.groupBox4.Font = new Font("SimSun", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			this.groupBox4.Location = new Point(8, 349);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new Size(793, 239);
			this.groupBox4.TabIndex = 14;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "已上传数据";
			// 
			// button3
			// 
			this.button3.Location = new Point(427, 215);
			this.button3.Name = "button3";
			this.button3.Size = new Size(75, 23);
			this.button3.TabIndex = 3;
			this.button3.Text = "test";
			this.button3.UseVisualStyleBackColor = true;
			this.button3.Visible = false;
			this.button3.Click += new EventHandler(this.button3_Click_1);
			// 
			// mErrorCheckBox
			// 
			this.mErrorCheckBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.mErrorCheckBox.AutoSize = true;
			this.mErrorCheckBox.Location = new Point(561, 217);
			this.mErrorCheckBox.Name = "mErrorCheckBox";
			this.mErrorCheckBox.Size = new Size(108, 16);
			this.mErrorCheckBox.TabIndex = 2;
			this.mErrorCheckBox.Text = "只显示错误数据";
			this.mErrorCheckBox.UseVisualStyleBackColor = true;
			this.mErrorCheckBox.Click += new EventHandler(this.mErrorCheckBox_Click);
			// 
			// mModbusTimer
			// 
			this.mModbusTimer.Interval = 2000;
			this.mModbusTimer.Tick += new EventHandler(this.mModbusTimer_Tick);
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new Point(12, 9);
			this.label17.Name = "label17";
			this.label17.Size = new Size(53, 12);
			this.label17.TabIndex = 16;
			this.label17.Text = "API地址:";
			// 
			// mAPIUrlTextBox
			// 
			this.mAPIUrlTextBox.Location = new Point(71, 6);
			this.mAPIUrlTextBox.Name = "mAPIUrlTextBox";
			this.mAPIUrlTextBox.Size = new Size(606, 21);
			this.mAPIUrlTextBox.TabIndex = 15;
			this.mAPIUrlTextBox.Text = "http://www.iot-platform.example/api/V1/gateway/Updatesensors/";
			// 
			// mModbusListTimer
			// 
			this.mModbusListTimer.Interval = 10000;
			this.mModbusListTimer.Tick += new EventHandler(this.mModbusListTimer_Tick);
			// 
			// mModbusListBackgroundWorker
			// 
			this.mModbusListBackgroundWorker.DoWork += new DoWorkEventHandler(this.mModbusListBackgroundWorker_DoWork);
			// 
			// label28
			// 
			this.label28.AutoSize = true;
			this.label28.Location = new Point(560, 47);
			this.label28.Name = "label28";
			this.label28.Size = new Size(35, 12);
			this.label28.TabIndex = 18;
			this.label28.Text = "超时:";
			// 
			// mSPReadTimeOutTextBox
			// 
			this.mSPReadTimeOutTextBox.Location = new Point(597, 44);
			this.mSPReadTimeOutTextBox.Name = "mSPReadTimeOutTextBox";
			this.mSPReadTimeOutTextBox.Size = new Size(31, 21);
			this.mSPReadTimeOutTextBox.TabIndex = 17;
			this.mSPReadTimeOutTextBox.Text = "1";
			// 
			// label29
			// 
			this.label29.AutoSize = true;
			this.label29.Location = new Point(633, 48);
			this.label29.Name = "label29";
			this.label29.Size = new Size(17, 12);
			this.label29.TabIndex = 19;
			this.label29.Text = "秒";
			// 
			// lorlazoTimer
			// 
			this.lorlazoTimer.Interval = 60000;
			this.lorlazoTimer.Tick += new EventHandler(this.lorlazoTimer_Tick);
			// 
			// modebusEntityBindingSource
			// 
			this.modebusEntityBindingSource.DataSource = typeof(ModbusEntity);
			// 
			// LorlazoMain
			// 
			this.AutoScaleDimensions = new SizeF(6F, 12F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(805, 613);
			this.Controls.Add(this.label29);
			this.Controls.Add(this.label28);
			this.Controls.Add(this.mSPReadTimeOutTextBox);
			this.Controls.Add(this.label17);
			this.Controls.Add(this.mAPIUrlTextBox);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.mAutoIdTextBox);
			this.Controls.Add(this.linkLabel2);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.linkLabel1);
			this.Controls.Add(this.mGatewayNoTextBox);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.mMainTabControl);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.mUserKeyTextBox);
			this.Controls.Add(this.mRateComboBox);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.mPortComboBox);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "LorlazoMain";
			this.Text = "北山大学校园智能检测微博播报系统-核辐射";
			this.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
			this.Resize += new EventHandler(this.MainForm_Resize);
			this.mMainTabControl.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.tabPage4.ResumeLayout(false);
			this.groupBox6.ResumeLayout(false);
			this.groupBox6.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.tabPage2.ResumeLayout(false);
			this.tabPage2.PerformLayout();
			this.groupBox8.ResumeLayout(false);
			this.groupBox8.PerformLayout();
			((ISupportInitialize)this.mModbusListDataGridView).EndInit();
			((ISupportInitialize)this.customEntityBindingSource).EndInit();
			this.tabPage3.ResumeLayout(false);
			this.groupBox7.ResumeLayout(false);
			this.groupBox7.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((ISupportInitialize)this.dataGridView1).EndInit();
			((ISupportInitialize)this.sendEntityBindingSource).EndInit();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			((ISupportInitialize)this.modebusEntityBindingSource).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
