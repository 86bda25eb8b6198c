// Stand-in for the .NET Compact Framework's Microsoft.WindowsCE.Forms: a MessageWindow gets a unique
// Hwnd, and a Timer hands each message that the coredll.dll stand-in queued for it to WndProc.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Microsoft.WindowsCE.Forms
{
	public struct Message
	{
		public IntPtr HWnd;
		public int Msg;
		public IntPtr WParam;
		public IntPtr LParam;
	}

	public class MessageWindow
	{
		private const int PM_REMOVE = 1;

		private static int s_nLastHwnd;

		[DllImport("coredll.dll")]
		private static extern bool PeekMessage(out Message msg, IntPtr hWnd, int wMsgFilterMin, int wMsgFilterMax, int wRemoveMsg);

		private System.Windows.Forms.Timer m_timer = new System.Windows.Forms.Timer();

		public MessageWindow()
		{
			// Messages arrive by 20 ms polling; the real MessageWindow gets them directly.
			this.m_timer.Interval = 20;
			this.m_timer.Tick += this.Timer_Tick;
			this.m_timer.Start();
		}

		public IntPtr Hwnd { get; } = new IntPtr(Interlocked.Increment(ref s_nLastHwnd));

		protected virtual void WndProc(ref Message msg)
		{
		}

		private void Timer_Tick(object sender, EventArgs e)
		{
			Message msg;
			while (PeekMessage(out msg, this.Hwnd, 0, 0, PM_REMOVE))
			{
				this.WndProc(ref msg);
			}
		}
	}
}
