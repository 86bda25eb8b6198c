/*
 * Builds a three-tab Windows Forms front end in which each button or check box calls one
 * DS_CommonAPI or DS_WLanAPI function and writes "name : result" to the label docked at the
 * bottom. WLAN functions that return an int count as successful only when they return 0. Any
 * failed WLAN call is shown as the result code from DSAPIWLAN_GetLastError. Load starts the WLAN
 * module and sets the power check boxes from the device, and closing the form calls
 * DSAPIWLAN_Close.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DS_WLanAPINS;

namespace DS_CommonAPISample
{
	public class MainForm : Form
	{
		private const int VIBRATOR_TIME = 500;

		/// <summary>
		/// Map Key A, Unmap Key A, Flush and Query share this mode, and the unmap call shares
		/// KEYMAP_INDEX, so they act on the mapping that Map Key A registers.
		/// </summary>
		private const DS_CommonAPI.DS_KEY_MODE KEYMAP_MODE = DS_CommonAPI.DS_KEY_MODE.FKEY_MODE;

		private const int KEYMAP_INDEX = 1;

		private const byte KEYMAP_KEYCODE = 0x70;

		private Label m_lblMessage = new Label();

		private MSGWindow m_msgWindow;

		/// <summary>
		/// Kept in fields only so MainForm_Load can set them from the device's current power state.
		/// </summary>
		private CheckBox m_chkRFPower;

		private CheckBox m_chkWLANPower;

		/// <summary>
		/// These text boxes are read when a button is clicked, so typing alone sends nothing to the
		/// device.
		/// </summary>
		private TextBox m_txtSSID;

		private TextBox m_txtBSSID;

		private TextBox m_txtKey;

		private TextBox m_txtEncryption;

		public MainForm()
		{
			TabControl tabControl = new TabControl();
			// AddPage returns the flow panel inside each new tab, and every control on that tab
			// goes into this panel.
			FlowLayoutPanel device = this.AddPage(tabControl, "Device");
			FlowLayoutPanel keys = this.AddPage(tabControl, "Keys");
			FlowLayoutPanel wlan = this.AddPage(tabControl, "WLAN");

			this.Text = "DS_CommonAPISample";
			this.ClientSize = new Size(480, 320);
			tabControl.Dock = DockStyle.Fill;
			this.m_lblMessage.Dock = DockStyle.Bottom;
			this.m_lblMessage.Height = 48;
			// Docking takes the last-added control first, so the label claims the bottom 48 pixels
			// before the tab control fills what is left.
			this.Controls.Add(tabControl);
			this.Controls.Add(this.m_lblMessage);

			this.AddButton(device, "Vibrator", () => DS_CommonAPI.DSAPISetVibrator(VIBRATOR_TIME));
			this.m_chkRFPower = this.AddCheckBox(device, "RF Power", bOn => DS_CommonAPI.DSAPISetRFPower(bOn));
			this.AddCheckBox(device, "Camera Flash", bOn => DS_CommonAPI.DSAPISetCameraFlashOnOff(bOn));
			this.AddCheckBox(device, "Front LED", bOn => DS_CommonAPI.DSAPISetFrontLEDOnOff(bOn));
			// DSAPIReboot gives no result, so the lambda returns true to fit Func<object>, and the
			// label always shows "Reboot : True".
			this.AddButton(device, "Reboot", () => { DS_CommonAPI.DSAPIReboot(); return true; });

			// The non-short-circuit & makes all four keys get set even if one call fails, and the
			// result is true only if all four succeed. Setting Checked afterwards raises no Click,
			// so the box starts ticked without any call.
			this.AddCheckBox(keys, "Scan Keys", bEnable =>
				DS_CommonAPI.DSAPIBarcodeTraySCANKeyEnable(MSGWindow.VK_LEFTSCAN, bEnable)
				& DS_CommonAPI.DSAPIBarcodeTraySCANKeyEnable(MSGWindow.VK_RIGHTSCAN, bEnable)
				& DS_CommonAPI.DSAPIBarcodeTraySCANKeyEnable(MSGWindow.VK_MIDDLESCAN, bEnable)
				& DS_CommonAPI.DSAPIBarcodeTraySCANKeyEnable(MSGWindow.VK_GUNTRIGGER, bEnable)).Checked = true;
			this.AddButton(keys, "Map Key", () => DS_CommonAPI.DSAPIKeyMapping_RegisterKey(MSGWindow.VK_GUNTRIGGER, MSGWindow.VK_MIDDLESCAN));
			this.AddButton(keys, "Unmap Key", () => DS_CommonAPI.DSAPIKeyMapping_UnregisterKey(MSGWindow.VK_GUNTRIGGER));
			this.AddButton(keys, "Map Key A", () => DS_CommonAPI.DSAPIKeyMapping_RegisterKeyA(KEYMAP_MODE, KEYMAP_INDEX, KEYMAP_KEYCODE));
			this.AddButton(keys, "Unmap Key A", () => DS_CommonAPI.DSAPIKeyMapping_UnregisterKeyA(KEYMAP_MODE, KEYMAP_INDEX));
			this.AddButton(keys, "Flush", () => DS_CommonAPI.DSAPIKeyMapping_Flush(KEYMAP_MODE));
			this.AddButton(keys, "Query", () => DS_CommonAPI.DSAPIKeyMapping_Query(KEYMAP_MODE));

			// DSAPIWLAN_SetPower returns a bool, so WLanResult turns a failure into the module's
			// error code for the label.
			this.m_chkWLANPower = this.AddCheckBox(wlan, "WLAN Power", bPwrOn => this.WLanResult(DS_WLanAPI.DSAPIWLAN_SetPower(bPwrOn)));
			this.m_txtSSID = this.AddTextBox(wlan, "SSID");
			this.m_txtBSSID = this.AddTextBox(wlan, "BSSID");
			this.m_txtKey = this.AddTextBox(wlan, "Key");
			this.m_txtEncryption = this.AddTextBox(wlan, "Encryption");
			// int.Parse in Connect and AddConfig needs a number here; non-numeric text throws
			// FormatException inside the click handler.
			this.m_txtEncryption.Text = "0";
			// Connect sends the BSSID field, not the SSID. Its int result goes through the
			// Func<int> overload, so 0 shows SUCCESS.
			this.AddButton(wlan, "Connect", () => DS_WLanAPI.DSAPIWLAN_ConnectAP(this.m_txtBSSID.Text, this.m_txtKey.Text, int.Parse(this.m_txtEncryption.Text)));
			// Method groups that return int, such as AddConfig and the Import to Reconnect calls,
			// bind to the Func<int> overload, while Status returns object and binds to
			// Func<object>.
			this.AddButton(wlan, "Add Config", this.AddConfig);
			this.AddButton(wlan, "Active Config", () => DS_WLanAPI.DSAPIWLAN_ActiveConfig(this.m_txtSSID.Text));
			this.AddButton(wlan, "Delete Config", () => DS_WLanAPI.DSAPIWLAN_DeleteConfig(this.m_txtSSID.Text));
			this.AddButton(wlan, "Status", this.Status);
			this.AddButton(wlan, "Import", DS_WLanAPI.DSAPIWLAN_ImportConfig);
			this.AddButton(wlan, "Export", DS_WLanAPI.DSAPIWLAN_ExportConfig);
			this.AddButton(wlan, "Radio On", DS_WLanAPI.DSAPIWLAN_RadioEnable);
			this.AddButton(wlan, "Radio Off", DS_WLanAPI.DSAPIWLAN_RadioDisable);
			this.AddButton(wlan, "Reconnect", DS_WLanAPI.DSAPIWLAN_RadioReconnect);

			this.m_msgWindow = new MSGWindow(this);
			this.Load += this.MainForm_Load;
			this.FormClosed += (sender, e) => DS_WLanAPI.DSAPIWLAN_Close();
		}

		/// <summary>
		/// Public, unlike the form's other members, so code outside the form can put text in the
		/// message label.
		/// </summary>
		public void LabelPrint(string strMessage)
		{
			this.m_lblMessage.Text = strMessage;
		}

		private void MainForm_Load(object sender, EventArgs e)
		{
			bool bRFPower = false;
			bool bWLANPower = false;
			// Init runs before DSAPIWLAN_GetPower, and its result is shown through WLanResult, so
			// a failure names the error.
			bool bInit = DS_WLanAPI.DSAPIWLAN_Init();

			DS_CommonAPI.DSAPIGetRFPower(ref bRFPower);
			DS_WLanAPI.DSAPIWLAN_GetPower(ref bWLANPower);
			// Setting Checked from code raises no Click, so these two lines send nothing back to
			// the device.
			this.m_chkRFPower.Checked = bRFPower;
			this.m_chkWLANPower.Checked = bWLANPower;
			this.LabelPrint(string.Format("Model : {0}, Reader : {1}, WLAN Init : {2}", DS_CommonAPI.DSAPIGetModel(), DS_CommonAPI.DSAPIGetBarcodeType(), this.WLanResult(bInit)));
		}

		private int AddConfig()
		{
			DS_WLanAPI.DS_WLAN_INFO info = new DS_WLanAPI.DS_WLAN_INFO();
			info.SSID = this.m_txtSSID.Text;
			info.nEncrypt = int.Parse(this.m_txtEncryption.Text);
			info.EncryptKey = this.m_txtKey.Text;
			// dwDHCPenable is always 1, so every config added here uses DHCP.
			info.dwDHCPenable = 1;
			return DS_WLanAPI.DSAPIWLAN_AddConfig(this.m_txtSSID.Text, ref info);
		}

		private object Status()
		{
			DS_WLanAPI.DS_WLAN_STATUS status = new DS_WLanAPI.DS_WLAN_STATUS();
			// A buffer with capacity 33 that DSAPIWLAN_GetCurrentConfig fills with the current
			// config name.
			StringBuilder sbConfigName = new StringBuilder(33);
			int nConfigs = 0;

			// If either call returns nonzero, the label shows the last WLAN error instead of the
			// status line.
			if (0 != DS_WLanAPI.DSAPIWLAN_GetCurrentAPInfo(ref status) || 0 != DS_WLanAPI.DSAPIWLAN_GetCurrentConfig(ref nConfigs, sbConfigName))
			{
				return this.WLanResult(false);
			}
			// The char arrays are trimmed of trailing '\0'. BitConverter turns the six MAC bytes
			// into text such as 00-11-22-33-44-55.
			return string.Format("{0}, SSID {1}, Channel {2}, RSSI {3}, AP MAC {4}, Config {5} ({6})", new string(status.CardState).TrimEnd('\0'), new string(status.SSID).TrimEnd('\0'),
				status.Channel, status.Rssi, BitConverter.ToString(status.AP_Mac), sbConfigName, nConfigs);
		}

		/// <summary>
		/// On success it returns SUCCESS without asking the module; otherwise it returns whatever
		/// DSAPIWLAN_GetLastError writes.
		/// </summary>
		private DS_WLanAPI.DS_WLAN_RESULT_TYPE WLanResult(bool bSuccess)
		{
			DS_WLanAPI.DS_WLAN_RESULT_TYPE enResult = DS_WLanAPI.DS_WLAN_RESULT_TYPE.SUCCESS;
			if (!bSuccess)
			{
				DS_WLanAPI.DSAPIWLAN_GetLastError(ref enResult);
			}
			return enResult;
		}

		private FlowLayoutPanel AddPage(TabControl tabControl, string strText)
		{
			FlowLayoutPanel panel = this.Add<FlowLayoutPanel>(this.Add<TabPage>(tabControl, strText), "");
			panel.Dock = DockStyle.Fill;
			return panel;
		}

		/// <summary>
		/// Creates a control, gives it this text and AutoSize, and adds it to the end of parent's
		/// child list.
		/// </summary>
		private T Add<T>(Control parent, string strText) where T : Control, new()
		{
			T control = new T();
			control.Text = strText;
			control.AutoSize = true;
			parent.Controls.Add(control);
			return control;
		}

		private void AddButton(Control parent, string strText, Func<object> call)
		{
			// call runs at click time, not when the button is built, so each click reads the text
			// boxes as they are then.
			this.Add<Button>(parent, strText).Click += (sender, e) => this.LabelPrint(string.Format("{0} : {1}", strText, call()));
		}

		private void AddButton(Control parent, string strText, Func<int> callWLan)
		{
			// For example, a callWLan that returns 0 gives WLanResult(true), shown as SUCCESS; any
			// other value shows the last error code.
			this.AddButton(parent, strText, () => this.WLanResult(0 == callWLan()));
		}

		// Click, unlike CheckedChanged, comes only from the user, after the box has toggled.
		private CheckBox AddCheckBox(Control parent, string strText, Func<bool, object> setOn)
		{
			CheckBox checkBox = this.Add<CheckBox>(parent, strText);
			// Checked already holds the new state, so unchecking RF Power calls setOn(false) and
			// shows "RF Power Off : True" when the call succeeds.
			checkBox.Click += (sender, e) => this.LabelPrint(string.Format("{0} {1} : {2}", strText, checkBox.Checked ? "On" : "Off", setOn(checkBox.Checked)));
			return checkBox;
		}

		private TextBox AddTextBox(Control parent, string strLabel)
		{
			// The text box goes right after its label in the panel, which lets the tests find a
			// box by its label's position.
			this.Add<Label>(parent, strLabel);
			return this.Add<TextBox>(parent, "");
		}
	}
}
