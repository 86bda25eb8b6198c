/*
 * A hidden message window registers four scan and trigger keys as system hot keys and reports each
 * press and release as text on the main form's label. The program's entry point runs that form
 * until it closes.
 */
using Microsoft.WindowsCE.Forms;
using System.Windows.Forms;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DS_CommonAPISample
{
	// Class inherits from MessageWindow in 'Microsoft.WindowsCE.Forms'.
	public class MSGWindow : MessageWindow
	{
		[DllImport("coredll.dll")]
		public static extern bool RegisterHotKey(IntPtr hWnd, int id, int fsModifiers, int vk);

		[DllImport("coredll.dll")]
		public static extern bool UnregisterHotKey(IntPtr hWnd, int id);

		public const int WM_CUSTOMMSG = 1024;

		public const int WM_HOTKEY = 786;

		/// <summary>
		/// Registering with this flag asks the system to post WM_HOTKEY on release as well as on
		/// press.
		/// </summary>
		public const int MOD_KEYUP = 4096;

		public const int VK_LEFTSCAN = 238;

		public const int VK_RIGHTSCAN = 239;

		public const int VK_MIDDLESCAN = 237;

		public const int VK_GUNTRIGGER = 241;

		private MainForm SampleForm;

		private bool m_bScanning = false;

		public MSGWindow(MainForm msgForm)
		{
			this.SampleForm = msgForm;

			// Each key's virtual-key code doubles as its hot-key id, so WParam in WndProc
			// identifies the key directly.
			RegisterHotKey(this.Hwnd, VK_LEFTSCAN, MOD_KEYUP, VK_LEFTSCAN);
			RegisterHotKey(this.Hwnd, VK_RIGHTSCAN, MOD_KEYUP, VK_RIGHTSCAN);
			RegisterHotKey(this.Hwnd, VK_MIDDLESCAN, MOD_KEYUP, VK_MIDDLESCAN);
			RegisterHotKey(this.Hwnd, VK_GUNTRIGGER, MOD_KEYUP, VK_GUNTRIGGER);
		}

		/// <summary>
		/// The hot keys are released only when the garbage collector finalizes this window.
		/// </summary>
		~MSGWindow()
		{
			UnregisterHotKey(this.Hwnd, VK_LEFTSCAN);
			UnregisterHotKey(this.Hwnd, VK_RIGHTSCAN);
			UnregisterHotKey(this.Hwnd, VK_MIDDLESCAN);
			UnregisterHotKey(this.Hwnd, VK_GUNTRIGGER);
		}

		protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message msg)
		{
			switch (msg.Msg)
			{
				case WM_HOTKEY:
					{
						int nHotKeyID = (int)(msg.WParam);
						// The low 16 bits of LParam carry the modifier flags. For example,
						// releasing the left scan key gives WParam 238 and low word 4096, which
						// prints "SCAN Key Up : 238".
						if (0 == (ushort)(int)(msg.LParam))
						{
							SampleForm.LabelPrint(string.Format("SCAN Key Down : {0}", nHotKeyID));
						}
						else if (MOD_KEYUP == (ushort)(int)(msg.LParam))
						{
							SampleForm.LabelPrint(string.Format("SCAN Key Up : {0}", nHotKeyID));
						}
					}
					break;
			}
		}
	}

	static class Program
	{
		/// <summary> 
		/// The main entry point for the application.
		/// </summary>
		[MTAThread]
		static void Main()
		{
			// Application.Run blocks here until the form closes.
			Application.Run(new MainForm());
		}
	}
}
