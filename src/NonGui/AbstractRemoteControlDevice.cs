using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace com.dorveren.ControlRemote.NonGui
{
	/// <summary>
	/// The media center remote: registers its raw input for a window and turns the messages its
	/// buttons arrive as into RemoteControlEventArgs. Keystroke buttons come as key messages,
	/// media buttons as WM_APPCOMMAND and the remote's own buttons as WM_INPUT.
	/// </summary>
	public abstract class AbstractRemoteControlDevice
	{
		private const int RIDEV_REMOVE = 0x1, RIDEV_INPUTSINK = 0x100;
		private const uint RID_INPUT = 0x10000003;
		private const int RIM_TYPEHID = 2;
		private const ushort USAGEPAGE_REMOTE = 0xFFBC, USAGE_REMOTE = 0x88;
		private const int FAPPCOMMAND_MASK = 0xF000;

		/// <summary>
		/// Virtual keys of the keystroke buttons.
		/// </summary>
		internal static readonly Dictionary<int, RemoteControlButton> KeyButtons = new Dictionary<int, RemoteControlButton>
		{
			{ 0x30, RemoteControlButton.Digit0 }, { 0x31, RemoteControlButton.Digit1 }, { 0x32, RemoteControlButton.Digit2 },
			{ 0x33, RemoteControlButton.Digit3 }, { 0x34, RemoteControlButton.Digit4 }, { 0x35, RemoteControlButton.Digit5 },
			{ 0x36, RemoteControlButton.Digit6 }, { 0x37, RemoteControlButton.Digit7 }, { 0x38, RemoteControlButton.Digit8 },
			{ 0x39, RemoteControlButton.Digit9 }, { 0x26, RemoteControlButton.Up }, { 0x28, RemoteControlButton.Down },
			{ 0x25, RemoteControlButton.Left }, { 0x27, RemoteControlButton.Right }, { 0x0D, RemoteControlButton.Enter },
			{ 0x1B, RemoteControlButton.Clear }
		};

		/// <summary>
		/// APPCOMMAND codes of the media buttons.
		/// </summary>
		internal static readonly Dictionary<int, RemoteControlButton> AppCommandButtons = new Dictionary<int, RemoteControlButton>
		{
			{ 1, RemoteControlButton.Back }, { 8, RemoteControlButton.VolumeMute }, { 9, RemoteControlButton.VolumeDown },
			{ 10, RemoteControlButton.VolumeUp }, { 11, RemoteControlButton.NextTrack }, { 12, RemoteControlButton.PreviousTrack },
			{ 13, RemoteControlButton.Stop }, { 46, RemoteControlButton.Play }, { 47, RemoteControlButton.Pause },
			{ 48, RemoteControlButton.Record }, { 49, RemoteControlButton.FastForward }, { 50, RemoteControlButton.Rewind },
			{ 51, RemoteControlButton.ChannelUp }, { 52, RemoteControlButton.ChannelDown }
		};

		/// <summary>
		/// Codes in the raw HID report of the buttons only the remote has.
		/// </summary>
		internal static readonly Dictionary<int, RemoteControlButton> RawButtons = new Dictionary<int, RemoteControlButton>
		{
			{ 0x0F, RemoteControlButton.Details }, { 0x24, RemoteControlButton.DVDMenu }, { 0x25, RemoteControlButton.LiveTV },
			{ 0x26, RemoteControlButton.Guide }, { 0x46, RemoteControlButton.MyTV }, { 0x47, RemoteControlButton.MyMusic },
			{ 0x48, RemoteControlButton.RecordedTV }, { 0x49, RemoteControlButton.MyPictures }, { 0x4A, RemoteControlButton.MyVideos },
			{ 0x4B, RemoteControlButton.DVDAngle }, { 0x4C, RemoteControlButton.DVDAudio }, { 0x4D, RemoteControlButton.DVDSubtitle },
			{ 0x5A, RemoteControlButton.Teletext }, { 0x5B, RemoteControlButton.Red }, { 0x5C, RemoteControlButton.Green },
			{ 0x5D, RemoteControlButton.Yellow }, { 0x5E, RemoteControlButton.Blue }, { 0x80, RemoteControlButton.OEM1 },
			{ 0x81, RemoteControlButton.OEM2 }
		};

		private readonly IntPtr _hwnd;

		/// <summary>
		/// Raised for every button message ProcessMessage decodes.
		/// </summary>
		public event EventHandler<RemoteControlEventArgs> OnButtonPressed;

		protected AbstractRemoteControlDevice(IntPtr hwnd)
		{
			_hwnd = hwnd;
		}

		/// <summary>
		/// Size of RAWINPUTHEADER in this process.
		/// </summary>
		protected abstract int RawInputHeaderSize { get; }

		/// <summary>
		/// Registers the remote's raw input for the window, also while it is in the background;
		/// true when registered.
		/// </summary>
		public bool Start()
		{
			return Register(RIDEV_INPUTSINK, _hwnd);
		}

		/// <summary>
		/// Unregisters the remote's raw input; true when it was removed.
		/// </summary>
		public bool Stop()
		{
			return Register(RIDEV_REMOVE, IntPtr.Zero);
		}

		private static bool Register(int flags, IntPtr hwnd)
		{
			var rid = new NativeWindows.RAWINPUTDEVICE[1];
			rid[0].usUsagePage = USAGEPAGE_REMOTE;
			rid[0].usUsage = USAGE_REMOTE;
			rid[0].dwFlags = flags;
			rid[0].hwndTarget = hwnd;
			return NativeWindows.RegisterRawInputDevices(rid, 1, (uint)Marshal.SizeOf(typeof(NativeWindows.RAWINPUTDEVICE)));
		}

		/// <summary>
		/// Returns the button of a key, app command or raw input message, Unknown when the
		/// input is none of the remote's, or null for any other message.
		/// </summary>
		public RemoteControlEventArgs ProcessMessage(Message m)
		{
			int code;
			Dictionary<int, RemoteControlButton> buttons;
			switch (m.Msg)
			{
				case (int)RemoteMsg.WM_KEYDOWN:
				case (int)RemoteMsg.WM_KEYUP:
					code = GetVirtualKey(m);
					buttons = KeyButtons;
					break;
				case (int)RemoteMsg.WM_APPCOMMAND:
					code = (int)((m.LParam.ToInt64() >> 16) & 0xFFFF & ~FAPPCOMMAND_MASK);
					buttons = AppCommandButtons;
					break;
				case (int)RemoteMsg.WM_INPUT:
					code = ReadRawCode(m.LParam);
					buttons = RawButtons;
					break;
				default:
					return null;
			}
			RemoteControlButton button;
			if (!buttons.TryGetValue(code, out button))
			{
				button = RemoteControlButton.Unknown;
			}
			var e = new RemoteControlEventArgs(button, m);
			if (OnButtonPressed != null)
			{
				OnButtonPressed(this, e);
			}
			return e;
		}

		/// <summary>
		/// A message from the keyboard hook carries the key message in WParam and a
		/// KBDLLHOOKSTRUCT, whose first field is the virtual key, in LParam; a window's key
		/// message carries the virtual key in WParam.
		/// </summary>
		private static int GetVirtualKey(Message m)
		{
			int wp = m.WParam.ToInt32();
			if (wp == (int)RemoteMsg.WM_KEYDOWN || wp == (int)RemoteMsg.WM_KEYUP || wp == 0x104 || wp == 0x105)
			{
				return Marshal.ReadInt32(m.LParam);
			}
			return wp;
		}

		/// <summary>
		/// Reads the button code, the byte after the report id, from a raw HID input; 0 when
		/// the input is not a HID report.
		/// </summary>
		private int ReadRawCode(IntPtr hRawInput)
		{
			uint size = 0;
			uint headerSize = (uint)RawInputHeaderSize;
			if (NativeWindows.GetRawInputData(hRawInput, RID_INPUT, IntPtr.Zero, ref size, headerSize) != 0 || size == 0)
			{
				return 0;
			}
			IntPtr buffer = Marshal.AllocHGlobal((int)size);
			try
			{
				if (NativeWindows.GetRawInputData(hRawInput, RID_INPUT, buffer, ref size, headerSize) != size
					|| Marshal.ReadInt32(buffer, 0) != RIM_TYPEHID)
				{
					return 0;
				}
				// RAWHID: dwSizeHid, dwCount, then the report bytes.
				int sizeHid = Marshal.ReadInt32(buffer, (int)headerSize);
				int count = Marshal.ReadInt32(buffer, (int)headerSize + 4);
				if (sizeHid < 2 || count < 1)
				{
					return 0;
				}
				return Marshal.ReadByte(buffer, (int)headerSize + 9);
			}
			finally
			{
				Marshal.FreeHGlobal(buffer);
			}
		}
	}
}
