/*
 * Drives a visible MainForm through xUnit as a user would and checks the text of its bottom label.
 * Clicks are made by calling the protected Control.OnClick through reflection, and keys are sent
 * through keybd_event from coredll.dll. The constructor sets DS_MODEL, DS_READER and DS_WLAN_FILE
 * before building each form, and the opening test expects these settings to read as DS_31 and
 * IMAGER_SE4750. Expect clicks controls and checks the label after each click. WaitForMessage
 * pumps messages until the label changes.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using DS_WLanAPINS;
using Xunit;

namespace DS_CommonAPISample.Tests
{
	// Each test uses a MainForm as a person would; one class, as the tests share the device.
	public class MainFormTests : IDisposable
	{
		/// <summary>
		/// dwFlags value that makes keybd_event send a key release instead of a press.
		/// </summary>
		private const int KEYEVENTF_KEYUP = 2;

		/// <summary>
		/// One path for the whole test process, named by a new GUID so the file does not exist
		/// until Export writes it.
		/// </summary>
		private static readonly string s_strConfigFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

		private MainForm m_form;

		[DllImport("coredll.dll")]
		private static extern void keybd_event(int bVk, int bScan, int dwFlags, int dwExtraInfo);

		/// <summary>
		/// xUnit creates a new instance for each test, so each test gets a fresh form. Show raises
		/// Load, which fills the label with the opening message.
		/// </summary>
		public MainFormTests()
		{
			Environment.SetEnvironmentVariable("DS_MODEL", "3");
			Environment.SetEnvironmentVariable("DS_READER", "5");
			Environment.SetEnvironmentVariable("DS_WLAN_FILE", s_strConfigFile);
			this.m_form = new MainForm();
			this.m_form.Show();
		}

		public void Dispose()
		{
			this.m_form.Dispose();
		}

		[Fact]
		public void ScanKeysShowDownThenUpAndOtherKeysNothing()
		{
			keybd_event(MSGWindow.VK_LEFTSCAN, 0, 0, 0);
			Assert.Equal("SCAN Key Down : 238", this.WaitForMessage());
			keybd_event(MSGWindow.VK_LEFTSCAN, 0, KEYEVENTF_KEYUP, 0);
			Assert.Equal("SCAN Key Up : 238", this.WaitForMessage());
			// Key 100 is not a scan key, so WaitForMessage times out after about a second and the
			// label still holds the last scan message.
			keybd_event(100, 0, 0, 0);
			Assert.Equal("SCAN Key Up : 238", this.WaitForMessage());
		}

		[Fact]
		public void OpeningShowsModelAndReaderByName()
		{
			Assert.Equal("Model : DS_31, Reader : IMAGER_SE4750, WLAN Init : SUCCESS", this.Message());
		}

		[Fact]
		public void DeviceControlsShowTheirCallsResultsAndSwitchesReadBack()
		{
			// Starts true, so the assertion shows the call itself wrote false.
			bool bRFPower = true;
			// RF Power was ticked from the device on load, so the click turns it off. Camera Flash
			// and Front LED start unticked, so their clicks turn them on.
			this.Expect("Vibrator", "Vibrator : True", "Reboot", "Reboot : True",
				"RF Power", "RF Power Off : True", "Camera Flash", "Camera Flash On : True", "Front LED", "Front LED On : True");
			DS_CommonAPI.DSAPIGetRFPower(ref bRFPower);
			Assert.False(bRFPower);
		}

		[Fact]
		public void ScanKeysAreDisabledAndKeyMappingsMadeAndUndone()
		{
			// The second Unmap Key fails because nothing is mapped any more, and Query fails after
			// Flush has cleared the mode.
			this.Expect("Scan Keys", "Scan Keys Off : True", "Map Key", "Map Key : True", "Unmap Key", "Unmap Key : True", "Unmap Key", "Unmap Key : False",
				"Map Key A", "Map Key A : True", "Query", "Query : True", "Flush", "Flush : True", "Query", "Query : False");
		}

		[Fact]
		public void WLanPowerOffStopsTheCallsAndClosingTheWindowClosesTheModule()
		{
			bool bPower = false;
			// While the power is off, Status fails and shows the last error. Close then raises
			// FormClosed, which closes the module, so GetPower fails afterwards.
			this.Expect("WLAN Power", "WLAN Power Off : SUCCESS", "Status", "Status : POWEROFF_WLAN", "WLAN Power", "WLAN Power On : SUCCESS");
			this.m_form.Close();
			Assert.False(DS_WLanAPI.DSAPIWLAN_GetPower(ref bPower));
		}

		[Fact]
		public void ConnectNeedsABssidAndShowsItInTheStatus()
		{
			this.Expect("Connect", "Connect : INVALID_PARAMETER");
			this.Type("BSSID", "00:11:22:33:44:55");
			this.Expect("Connect", "Connect : SUCCESS", "Status", "Status : Connected, SSID , Channel 6, RSSI -50, AP MAC 00-11-22-33-44-55, Config  ");
		}

		[Fact]
		public void ConfigsAreAddedActivatedAndDeleted()
		{
			this.Expect("Add Config", "Add Config : INVALID_NAME");
			this.Type("SSID", "Office");
			this.Expect("Add Config", "Add Config : SUCCESS", "Active Config", "Active Config : SUCCESS",
				"Status", "Status : Connected, SSID Office, Channel 6, RSSI -50, AP MAC 00-00-00-00-00-00, Config Office",
				"Delete Config", "Delete Config : SUCCESS", "Delete Config", "Delete Config : INVALID_DELETE", "Active Config", "Active Config : INVALID_CONFIG");
		}

		[Fact]
		public void ExportedConfigsComeBackOnImport()
		{
			// The file does not exist yet, so Import fails before Export has written it.
			this.Expect("Import", "Import : INVALID_FILE");
			this.Type("SSID", "Lab");
			this.Expect("Add Config", "Add Config : SUCCESS", "Export", "Export : SUCCESS", "Delete Config", "Delete Config : SUCCESS",
				"Import", "Import : SUCCESS", "Active Config", "Active Config : SUCCESS");
			// Deleted so the next run of this test finds no file.
			File.Delete(s_strConfigFile);
		}

		[Fact]
		public void RadioOffDropsTheNetworkAndReconnectRestoresIt()
		{
			this.Type("BSSID", "00:11:22:33:44:55");
			// StartsWith lets each Status check test only the connection state.
			this.Expect("Connect", "Connect : SUCCESS", "Radio Off", "Radio Off : SUCCESS", "Status", "Status : Disconnected,",
				"Radio On", "Radio On : SUCCESS", "Reconnect", "Reconnect : SUCCESS", "Status", "Status : Connected,");
		}

		private string Message()
		{
			// Single throws unless exactly one Label sits directly on the form; the labels of the
			// text boxes sit inside the tab panels.
			return this.m_form.Controls.OfType<Label>().Single().Text;
		}

		private void Type(string strLabel, string strText)
		{
			Control label = Find(this.m_form, strLabel);
			// Writes into the child right after the label, the text box that AddTextBox added.
			label.Parent.Controls[label.Parent.Controls.GetChildIndex(label) + 1].Text = strText;
		}

		/// <summary>
		/// A depth-first search that returns the first control whose Text matches exactly, or null
		/// if none does.
		/// </summary>
		private static Control Find(Control parent, string strText)
		{
			foreach (Control control in parent.Controls)
			{
				Control found = control.Text == strText ? control : Find(control, strText);
				if (null != found)
				{
					return found;
				}
			}
			return null;
		}

		// Clicks each control named, and checks that the label then starts with the message after it.
		private void Expect(params string[] controlsAndMessages)
		{
			// CheckBox.OnClick toggles Checked before it raises Click, so invoking it acts like a
			// real click on both buttons and check boxes.
			MethodInfo onClick = typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance);
			for (int i = 0; i < controlsAndMessages.Length; i += 2)
			{
				onClick.Invoke(Find(this.m_form, controlsAndMessages[i]), new object[] { EventArgs.Empty });
				Assert.StartsWith(controlsAndMessages[i + 1], this.Message());
			}
		}

		// Runs the message loop until the label changes, for a second at the most.
		private string WaitForMessage()
		{
			string strOld = this.Message();
			// At most 50 rounds of 20 ms, about one second. DoEvents runs queued window messages
			// and timer ticks on this thread.
			for (int i = 0; i < 50 && this.Message() == strOld; i++)
			{
				Thread.Sleep(20);
				Application.DoEvents();
			}
			return this.Message();
		}
	}
}
