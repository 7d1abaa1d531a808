/*
 * Exercises macros, mouse mode, the shortcut menu, remote buttons, the remote device and the
 * keyboard hook. Each test either loads a written configuration into a ButtonProcessor or uses the
 * class directly, and then checks the events recorded in the trace text.
 */
using System;
using System.IO;
using System.Windows.Forms;
using NUnit.Framework;

using com.dorveren.ControlRemote.NonGui;
using com.dorveren.ControlRemote.Properties;

namespace com.dorveren.ControlRemote.Tests
{
	/// <summary>
	/// Macros, mouse mode, the shortcut menu and the remote device, through the actions that run
	/// them.
	/// </summary>
	[TestFixture]
	public class ActionTests : TestBase
	{
		/// <summary>
		/// Mouse mode maps Up to a move upward, Enter to a left click and Clear to the click lock.
		/// The mouse tests load this mapping after turning mouse mode on with Digit3.
		/// </summary>
		private const string MouseButtons = "<mouseButtons><mouseButton id=\"up\" value=\"Up\"/><mouseButton id=\"leftclick\" value=\"Enter\"/>"
			+ "<mouseButton id=\"clicklock\" value=\"Clear\"/></mouseButtons>";

		[Test]
		public void Job4_MacrosDriveMediaCenterAndDesktop()
		{
			var processor = LoadProcessor(WriteConfig("a.xml", "<button id=\"Digit1\"><macro id=\"activatemcemaxfocus\"/></button>"
				+ "<button id=\"Digit2\"><macro id=\"minimizemce\"/><macro id=\"eject\"/><macro id=\"monitoroff\"/><macro id=\"monitoron\"/><macro id=\"closemce\"/></button>"));

			processor.ProcessButtonEvent(Press(RemoteControlButton.Digit1));
			// Digit1 must leave a Media Center window. Digit2 then minimizes it, ejects the CD,
			// turns the monitor off and on, and closes the window, after which no handle is found.
			Assert.AreNotEqual(0, Macros.GetMCEHWnd());
			processor.ProcessButtonEvent(Press(RemoteControlButton.Digit2));

			Assert.AreEqual(0, Macros.GetMCEHWnd());
			// The pattern matches only if the trace lines come in this order; (.|\n)* lets any
			// other lines fall between them.
			StringAssert.IsMatch("Media Center stand-in started(.|\n)*window Media Center maximized(.|\n)*window Media Center focused"
				+ "(.|\n)*window Media Center minimized(.|\n)*CD door opened(.|\n)*monitor off(.|\n)*monitor on", Trace());
			Assert.IsTrue(TraceShows("Media Center stand-in closed"));
		}

		[Test]
		public void Job5_MouseModeMovesAndClicksPointer()
		{
			var processor = LoadProcessor(WriteConfig("a.xml", "<button id=\"Digit3\"><macro id=\"mouselock\"/></button>"
				+ "<button id=\"Play\">" + SendKey("P") + "</button>", MouseButtons));
			processor.ProcessButtonEvent(Press(RemoteControlButton.Digit3));
			NativeWindows.POINT start, moved;
			NativeWindows.GetCursorPos(out start);

			var up = Press(RemoteControlButton.Up);
			processor.ProcessButtonEvent(up);
			NativeWindows.GetCursorPos(out moved);
			var play = Press(RemoteControlButton.Play);
			processor.ProcessButtonEvent(play);

			// One Up press is expected to move the pointer 4 pixels up.
			Assert.AreEqual(start.Y - 4, moved.Y);
			// Up, as a mouse command, is marked handled. Play goes on to its own action, and P
			// shows up in the trace as key code 0x50.
			Assert.IsTrue(up.Handled);
			Assert.IsFalse(play.Handled, "a button that is no mouse command runs its actions");
			StringAssert.Contains("key down 0x50", Trace());
		}

		[Test]
		public void MouseStepGrowsWhileDirectionRepeats()
		{
			var mouse = new MouseController { Enabled = true };
			mouse.Initialize(12, 4, 5);
			NativeWindows.POINT p0, p1, p2, p3, p4;
			NativeWindows.GetCursorPos(out p0);

			mouse.Execute("down");
			NativeWindows.GetCursorPos(out p1);
			mouse.Execute("down");
			NativeWindows.GetCursorPos(out p2);
			mouse.Execute("down");
			NativeWindows.GetCursorPos(out p3);
			mouse.Execute("right");
			NativeWindows.GetCursorPos(out p4);

			// The expected steps 4, 9, 12 and 4 fit a first step of 4 that grows by 5 with each
			// repeat, up to at most 12, and starts over at 4 when the direction changes.
			Assert.AreEqual(new[] { 4, 9, 12, 4 }, new[] { p1.Y - p0.Y, p2.Y - p1.Y, p3.Y - p2.Y, p4.X - p3.X });
		}

		[Test]
		public void SmoothMouseMovesInSmallSteps()
		{
			Settings.Default.SmoothMouse = true;
			var mouse = new MouseController { Enabled = true };
			mouse.Initialize(25, 8, 5);

			mouse.Execute("left");

			// With smooth movement, one left step is expected to appear as four pointer moves in
			// the trace rather than one jump.
			Assert.AreEqual(4, Count(Trace(), "pointer moved to"));
		}

		[Test]
		public void ClickLockHoldsButtonUntilNextClick()
		{
			var processor = LoadProcessor(WriteConfig("a.xml", "<button id=\"Digit3\"><macro id=\"mouselock\"/></button>", MouseButtons));
			processor.ProcessButtonEvent(Press(RemoteControlButton.Digit3));

			// Clear presses and holds the left button, so the trace copied here must contain the
			// down and no up.
			processor.ProcessButtonEvent(Press(RemoteControlButton.Clear));
			string held = Trace();
			processor.ProcessButtonEvent(Press(RemoteControlButton.Enter));
			processor.ProcessButtonEvent(Press(RemoteControlButton.Enter));

			StringAssert.Contains("left button down", held);
			StringAssert.DoesNotContain("left button up", held);
			// The counts show that the first Enter only releases the held button and the second
			// makes a full click: two downs and two ups in all. A full click on both presses would
			// give three downs.
			Assert.AreEqual(2, Count(Trace(), "left button up"));
			Assert.AreEqual(2, Count(Trace(), "left button down"));
		}

		[Test]
		public void Job6_ShortcutMenuRunsShortcutAndCloseHides()
		{
			var processor = LoadProcessor(WriteConfig("a.xml", "<button id=\"Digit4\"><macro id=\"shortcutmenu\"/></button>"
				+ "<shortcuts><shortcut id=\"Eject\"><macro id=\"eject\"/></shortcut><shortcut id=\"Keys\">" + SendKey("K") + "</shortcut></shortcuts>"));

			processor.ProcessButtonEvent(Press(RemoteControlButton.Digit4));
			var menu = Open<ShortCutMenuForm>();
			var panel = Field<FlowLayoutPanel>(menu, "pnl1");
			// The panel is expected to hold three controls for the two shortcuts in the file.
			Assert.AreEqual(3, panel.Controls.Count);
			foreach (Control c in panel.Controls)
			{
				if (c.Text == "Eject")
				{
					((Button)c).PerformClick();
				}
			}
			// Only Eject is clicked, so the K shortcut must not run and its key code 0x4B must be
			// absent from the trace.
			Field<Button>(menu, "btnClose").PerformClick();

			StringAssert.Contains("CD door opened", Trace());
			StringAssert.DoesNotContain("0x4B", Trace());
			Assert.IsFalse(menu.Visible);
		}

		[Test]
		public void RemoteButtonSendsKeyOrAppCommand()
		{
			var processor = LoadProcessor(WriteConfig("a.xml",
				"<button id=\"Digit1\"><remoteButton id=\"Digit7\"/><remoteButton id=\"Pause\"/><remoteButton id=\"Guide\"/></button>"));

			processor.ProcessButtonEvent(Press(RemoteControlButton.Digit1));

			// Digit7 is expected as an injected key 0x37, and an app command 47 must be sent for
			// one of the other two remote buttons.
			StringAssert.Contains("key down 0x37 passed to foreground window (injected)", Trace());
			StringAssert.Contains("app command 47 sent", Trace());
			Assert.IsFalse(Settings.Default.IgnoreEvent);
		}

		[Test]
		public void DeviceDecodesRemoteMessages()
		{
			var device = new RemoteControlDevicex64(IntPtr.Zero);
			RemoteControlButton reported = RemoteControlButton.Unknown;
			device.OnButtonPressed += (s, e) => reported = e.Button;
			// The lParam of the key-up message below points at this block. Only its first int,
			// 0x26, is written, and the device is expected to report Up for it.
			IntPtr hookKey = System.Runtime.InteropServices.Marshal.AllocHGlobal(24);
			System.Runtime.InteropServices.Marshal.WriteInt32(hookKey, 0x26);

			// 0x319 is WM_APPCOMMAND as declared in NativeWindows. The command 46, with 0x1000
			// added, goes into the high word of lParam (0x102E0000), and the event must report the
			// same Play as the return value.
			Assert.AreEqual(RemoteControlButton.Play, device.ProcessMessage(Message.Create(IntPtr.Zero, 0x319, IntPtr.Zero, (IntPtr)((46 | 0x1000) << 16))).Button);
			Assert.AreEqual(RemoteControlButton.Play, reported);
			Assert.AreEqual(RemoteControlButton.Digit5, device.ProcessMessage(Message.Create(IntPtr.Zero, 0x100, (IntPtr)0x35, IntPtr.Zero)).Button);
			Assert.AreEqual(RemoteControlButton.Up, device.ProcessMessage(Message.Create(IntPtr.Zero, 0x101, (IntPtr)0x101, hookKey)).Button);
			// An unmapped key and an unknown message both give Unknown, while message 0x0F gives
			// null, so the return value can be null.
			Assert.AreEqual(RemoteControlButton.Unknown, device.ProcessMessage(Message.Create(IntPtr.Zero, 0x100, (IntPtr)0x41, IntPtr.Zero)).Button);
			Assert.AreEqual(RemoteControlButton.Unknown, device.ProcessMessage(Message.Create(IntPtr.Zero, 0xFF, IntPtr.Zero, (IntPtr)0x1234)).Button);
			Assert.IsNull(device.ProcessMessage(Message.Create(IntPtr.Zero, 0x0F, IntPtr.Zero, IntPtr.Zero)));
			System.Runtime.InteropServices.Marshal.FreeHGlobal(hookKey);
		}

		[Test]
		public void KeyBoardHookSwallowsHandledKeys()
		{
			var hook = new KeyBoardHook(IntPtr.Zero);
			MessageEventArgs seen = null;
			// Returning true from the handler makes the hook swallow the key.
			hook.OnKeyEventHandler += (s, e) => { seen = e; return true; };
			Assert.IsTrue(hook.Start());

			// While the hook is set, key 0x41 must be swallowed; after Stop, 0x42 must pass.
			Macros.SendKeys(0x41, false, false, false, false);
			Assert.IsTrue(hook.Stop());
			Macros.SendKeys(0x42, false, false, false, false);

			// seen holds the last event, the release of 0x41, so both message and wParam are
			// 0x101.
			Assert.AreEqual(0x101, seen.message);
			Assert.AreEqual((IntPtr)0x101, seen.wParam);
			StringAssert.Contains("key down 0x41 swallowed by hook", Trace());
			StringAssert.Contains("key down 0x42 passed", Trace());
			Assert.IsTrue(hook.Stop(), "nothing is set after it");
		}
	}
}
