/*
 * Starts the tray form, drives it through its private menu items and simulated remote presses, and
 * checks the outcome. Results are read from the menu state, Settings.Default and the trace text.
 * In the trace, hook and raw-input lines and key codes show what happened: 0x32 is Digit2's own
 * key, 0x46 the F it sends. Config files are written with WriteConfig and dialogs are answered
 * beforehand with Answer.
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
	/// The tray window started as Program starts it, driven through its menu and the remote
	/// stand-in.
	/// </summary>
	[TestFixture]
	public class MainFormTests : TestBase
	{
		/// <summary>
		/// Digit2 blocks its own key and sends Ctrl+F; DVDMenu and Play send D and P and serve as
		/// presses that don't come through the keyboard hook.
		/// </summary>
		private const string Buttons = "<button id=\"Digit2\" blocks=\"true\"><sendkeys key=\"F\" ctrl=\"true\"/></button>"
			+ "<button id=\"DVDMenu\"><sendkeys key=\"D\"/></button><button id=\"Play\"><sendkeys key=\"P\"/></button>";

		private MainForm _form;

		/// <summary>
		/// The form is assigned to Program.MainForm before Show, and DoEvents lets its startup
		/// loading run before the test reads any state.
		/// </summary>
		private MainForm Start()
		{
			_form = new MainForm();
			Program.MainForm = _form;
			_form.Show();
			Application.DoEvents();
			return _form;
		}

		private ToolStripMenuItem Menu(string name)
		{
			return Field<ToolStripMenuItem>(_form, name);
		}

		/// <summary>
		/// The item reads Disable while processing is on and Enable while off; in both cases
		/// default.xml is listed first and checked, and the hook exists only when enabled.
		/// </summary>
		[TestCase(true, "&Disable", TestName = "Job1_StartLoadsFileAndEnables")]
		[TestCase(false, "E&nable", TestName = "Job1_StartDisabledWhenSettingOff")]
		public void StartLoadsConfiguredFile(bool startEnabled, string enableText)
		{
			WriteConfig("default.xml", Buttons);
			Settings.Default.StartEnabled = startEnabled;

			Start();

			Assert.AreEqual(enableText, Menu("MenuEnable").Text);
			Assert.IsTrue(Menu("MenuEnable").Enabled);
			var file = (ToolStripMenuItem)Menu("MenuConfigFiles").DropDownItems[0];
			Assert.AreEqual("default.xml", file.Text);
			Assert.IsTrue(file.Checked);
			Assert.AreEqual(startEnabled, Trace().Contains("keyboard hook set"), "no hook while disabled");
		}

		/// <summary>
		/// With null no file is written, so it is missing; the second case is unclosed XML; the
		/// third is well formed, but its wait value x isn't a number and gets the same malformed
		/// caption.
		/// </summary>
		[TestCase(null, "Configuration file not found.", TestName = "Job1_MissingFileDisables")]
		[TestCase("<controlremote>", "Configuration file malformed.", TestName = "Job1_MalformedFileDisables")]
		[TestCase("<controlremote><buttons><buttonset id=\"default\"><button id=\"Digit1\"><wait value=\"x\"/></button></buttonset></buttons></controlremote>",
			"Configuration file malformed.", TestName = "Job1_UnloadableFileDisables")]
		public void LoadFailureShowsMessageAndDisables(string xml, string caption)
		{
			if (xml != null)
			{
				File.WriteAllText(Path.Combine(Dir, "default.xml"), xml);
			}
			Answer(caption, "OK");

			Start();

			// Exactly one dialog, and the Enable item itself is disabled, so processing can't be
			// switched on without a loaded file.
			Assert.AreEqual(new[] { caption }, Dialogs.ToArray());
			Assert.AreEqual("E&nable", Menu("MenuEnable").Text);
			Assert.IsFalse(Menu("MenuEnable").Enabled);
		}

		[TestCase(true, TestName = "Job3_HookedKeyRunsAndIsSwallowed_UnknownIgnored")]
		[TestCase(false, TestName = "Job3_HookedKeyRunsAndIsSwallowed_UnknownProcessed")]
		public void HookedKeyRunsActionAndIsSwallowed(bool ignoreUnknown)
		{
			// With IgnoreUnknownKey set, the Unknown press leaves Digit2's notify message; without
			// it Unknown is processed and its message replaces Digit2's.
			Settings.Default.IgnoreUnknownKey = ignoreUnknown;
			WriteConfig("default.xml", Buttons);
			Start();

			Remote("Digit2");
			Remote("Unknown");

			// Digit2's action injects F (0x46) with Ctrl; because the button blocks, its own key
			// 0x32 is swallowed rather than passed on.
			StringAssert.IsMatch("key down 0x46 [^\n]*\\(injected\\) while Ctrl held", Trace());
			StringAssert.Contains("key down 0x32 swallowed by hook", Trace());
			Assert.AreEqual(ignoreUnknown ? "ProcessButtonEvent Digit2" : "ProcessButtonEvent Unknown", Settings.Default.NotifyMessage);
		}

		[Test]
		public void Job2_MediaAndRemoteOnlyButtonsArriveAsMessages()
		{
			WriteConfig("default.xml", Buttons);
			Start();

			// DVDMenu and Play arrive as window messages instead of hooked keys; each assertion
			// message names the message kind it checks, and 0x44 and 0x50 are the sent D and P.
			Remote("DVDMenu");
			Remote("Play");

			Assert.IsTrue(TraceShows("key down 0x44"), "WM_INPUT");
			Assert.IsTrue(TraceShows("key down 0x50"), "WM_APPCOMMAND");
		}

		[Test]
		public void Job8_EnableMenuTogglesProcessing()
		{
			WriteConfig("default.xml", Buttons);
			Start();

			// Disabling and then reloading must not re-enable; with no hook, the Digit2 key passes
			// through and no action runs.
			Menu("MenuEnable").PerformClick();
			Menu("MenuReloadConfigFile").PerformClick();
			Remote("Digit2");
			Assert.AreEqual("E&nable", Menu("MenuEnable").Text, "a reload keeps it disabled");
			Assert.IsTrue(Menu("MenuSetHooks").Enabled && !Menu("MenuDropHooks").Enabled, "debug menu follows the dropped hook");
			StringAssert.Contains("keyboard hook dropped", Trace());
			StringAssert.Contains("key down 0x32 passed", Trace());

			// Enabling again sets the hook, so the same press is swallowed.
			Menu("MenuEnable").PerformClick();
			Remote("Digit2");
			Assert.AreEqual("&Disable", Menu("MenuEnable").Text);
			StringAssert.Contains("key down 0x32 swallowed", Trace());
		}

		[Test]
		public void Job9_ConfigFilesMenuSwitchesFile()
		{
			WriteConfig("default.xml", Buttons);
			WriteConfig("other.xml", "<button id=\"Digit2\"><sendkeys key=\"O\"/></button>");
			Start();

			ToolStripItem other = null;
			// The last item whose text is other.xml is kept; if none matches, other stays null and
			// the click below throws, failing the test.
			foreach (ToolStripItem item in Menu("MenuConfigFiles").DropDownItems)
			{
				other = item.Text == "other.xml" ? item : other;
			}
			other.PerformClick();
			Remote("Digit2");

			// Choosing a file stores it as ButtonConfig, checks its item and loads it, so Digit2
			// now sends O (0x4F).
			Assert.AreEqual("other.xml", Settings.Default.ButtonConfig);
			Assert.IsTrue(((ToolStripMenuItem)other).Checked);
			StringAssert.Contains("key down 0x4F", Trace());
		}

		[Test]
		public void Job10_ReloadPicksUpEditedFile()
		{
			string file = WriteConfig("default.xml", Buttons);
			Start();
			// The file is edited after loading, so only a reload can bring in the R key (0x52).
			File.WriteAllText(file, File.ReadAllText(file).Replace("key=\"F\"", "key=\"R\""));

			Menu("MenuReloadConfigFile").PerformClick();
			Remote("Digit2");

			StringAssert.Contains("key down 0x52", Trace());
		}

		[Test]
		public void Job11_ButtonTestWindowListsPressesWithoutActions()
		{
			WriteConfig("default.xml", Buttons);
			Start();

			Menu("MenuButtonTest").PerformClick();
			Remote("Digit2");
			var list = Field<ListBox>(Open<ButtonTestForm>(), "lstButtons");

			StringAssert.StartsWith("Digit2", (string)list.Items[0]);
			// While the test window is open, presses are listed but not acted on, so F (0x46) is
			// never sent; disposing the window must clear IgnoreEvent so processing resumes.
			StringAssert.DoesNotContain("0x46", Trace());
			Open<ButtonTestForm>().Dispose();
			Assert.IsFalse(Settings.Default.IgnoreEvent);
		}

		[Test]
		public void Job12_ViewConfigShowsLoadedFileAndFollowsSwitch()
		{
			WriteConfig("default.xml", Buttons);
			WriteConfig("other.xml", "<button id=\"Digit2\"><sendkeys key=\"O\"/></button>");
			Start();

			Menu("MenuViewConfig").PerformClick();
			var text = Field<TextBox>(Open<ViewConfigForm>(), "txtConfig");
			StringAssert.Contains("key=\"F\"", text.Text);

			// Two files are listed, so the index whose text is other.xml is clicked; the view
			// already open must then show the new file without being reopened.
			Menu("MenuConfigFiles").DropDownItems[Menu("MenuConfigFiles").DropDownItems[0].Text == "other.xml" ? 0 : 1].PerformClick();
			StringAssert.Contains("key=\"O\"", text.Text);
		}

		[Test]
		public void Job15_DebugMenuDropsAndSetsHooks()
		{
			Settings.Default.ShowDebugMenu = true;
			WriteConfig("default.xml", Buttons);
			Start();

			Menu("MenuDropHooks").PerformClick();
			Assert.IsTrue(Menu("MenuSetHooks").Enabled);
			StringAssert.Contains("keyboard hook dropped", Trace());
			Menu("MenuSetHooks").PerformClick();
			Assert.IsTrue(Menu("MenuDropHooks").Enabled);
			Menu("MenuSetRemote").PerformClick();

			// The pattern needs the four lines in this order on consecutive lines: hook dropped,
			// hook set, then raw input removed and registered from MenuSetRemote.
			StringAssert.IsMatch("keyboard hook dropped[^\n]*\n[^\n]*keyboard hook set[^\n]*\n[^\n]*raw input removed[^\n]*\n[^\n]*raw input registered", Trace());
		}

		[Test]
		public void Job16_SuspendAndResumeRestartMediaCenter()
		{
			WriteConfig("default.xml", Buttons);
			Start();
			// activatemce runs first so that a media center window exists for suspend to close.
			Macros.ExecuteMacro(IntPtr.Zero, "activatemce", null);
			Assert.AreNotEqual(0, Macros.GetMCEHWnd());

			// Suspend drops the hook and the media center window goes away; a Play press
			// afterwards must not appear within 500.
			Remote("suspend");
			Assert.IsTrue(TraceShows("keyboard hook dropped"));
			Assert.IsTrue(Pump(() => Macros.GetMCEHWnd() == 0));
			Remote("Play");
			Assert.IsFalse(TraceShows("key down 0x50", 500), "no remote input while suspended");
			// Resume brings back the window and the hook, so Play works again.
			Remote("resume");

			Assert.IsTrue(Pump(() => Macros.GetMCEHWnd() != 0));
			Assert.IsTrue(TraceShows("keyboard hook set"));
			Remote("Play");
			Assert.IsTrue(TraceShows("key down 0x50"));

			// After disabling, resume must still cause two more raw input removals, but set no
			// hook and leave the form disabled.
			Menu("MenuEnable").PerformClick();
			int set = Count(Trace(), "keyboard hook set"), removed = Count(Trace(), "raw input removed");
			Remote("resume");
			Assert.IsTrue(Pump(() => Count(Trace(), "raw input removed") == removed + 2));
			Assert.AreEqual(set, Count(Trace(), "keyboard hook set"), "no hooks while disabled");
			Assert.AreEqual("E&nable", Menu("MenuEnable").Text);
		}

		[Test]
		public void Job18_ExitDropsHooksAndSavesSettings()
		{
			WriteConfig("default.xml", Buttons);
			Start();
			// The theme is changed only in memory; Reload rereads the stored settings, so the
			// check passes only if Exit saved them.
			Settings.Default.PopupTheme = "PopUpBlack";

			Menu("MenuExit").PerformClick();
			Settings.Default.Reload();

			StringAssert.Contains("keyboard hook dropped", Trace());
			Assert.AreEqual("PopUpBlack", Settings.Default.PopupTheme);
			Assert.IsTrue(_form.IsDisposed);
		}

		[Test]
		public void Job19_OldFileIsConvertedOnLoad()
		{
			string file = WriteConfig("default.xml", Buttons);
			// The buttonset is rewritten in the older form, with a name attribute and a numeric
			// id; loading must accept it, stay enabled and write the id form back to the file.
			File.WriteAllText(file, File.ReadAllText(file).Replace("<buttonset id=\"default\">", "<buttonset name=\"default\" id=\"1\">"));

			Start();

			Assert.AreEqual("&Disable", Menu("MenuEnable").Text);
			StringAssert.Contains("<buttonset id=\"default\">", File.ReadAllText(file));
		}

		[Test]
		public void Job5_MouseLockIconShowsMouseModeOnTray()
		{
			Settings.Default.CustomIcon = true;
			WriteConfig("default.xml", "<button id=\"Digit3\"><macro id=\"mouselock\"/></button>");
			Start();

			Remote("Digit3");
			// The tray text is captured after the first press while CustomIcon is on; with it off,
			// the second press must leave the plain text.
			string on = Field<NotifyIcon>(_form, "TrayIcon").Text;
			Settings.Default.CustomIcon = false;
			Remote("Digit3");

			Assert.AreEqual("ControlRemote - mouse mode", on);
			Assert.AreEqual("ControlRemote", Field<NotifyIcon>(_form, "TrayIcon").Text);
		}

		[Test]
		public void Job7_NotifyPopupShowsPressAndClickCloses()
		{
			Settings.Default.ShowNotifyMessage = true;
			// DVDMenu's key action is replaced by a wait, so its press shows up only through the
			// popup.
			WriteConfig("default.xml", Buttons.Replace("<sendkeys key=\"D\"/>", "<wait value=\"1\"/>"));
			Start();
			var popup = Field<com.dorveren.UI.TaskbarNotifier>(_form, "_taskbarNotifier");

			Remote("Digit2");
			Assert.IsTrue(popup.Visible);
			Assert.AreEqual("ProcessButtonEvent Digit2", Field<string>(popup, "_contentText"));
			// A left mouse-up five pixels inside the content rectangle closes the popup.
			Call(popup, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, popup.ContentRectangle.X + 5, popup.ContentRectangle.Y + 5, 0));
			Assert.IsFalse(popup.Visible);
			Remote("DVDMenu");

			// A press arriving as raw input must show the popup again with its own message, so the
			// condition is polled.
			Assert.IsTrue(Pump(() => popup.Visible && Field<string>(popup, "_contentText") == "ProcessButtonEvent DVDMenu"), "a raw input press shows itself");
		}

		[Test]
		public void Job14_SettingsWindowAppliesCheckBoxesAndLinks()
		{
			WriteConfig("default.xml", Buttons);
			Start();
			// ShowSettings is private, so it is called through reflection; Open then finds the
			// window it opened.
			_form.GetType().GetMethod("ShowSettings", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(_form, null);
			var settings = Open<SettingsForm>();
			var boxes = Field<CheckedListBox>(settings, "chklstSetts");

			// The check boxes and logging level take effect at once, with no confirm step, as the
			// assertions right after the logo click show.
			boxes.SetItemChecked(boxes.Items.IndexOf("Display debug options in menu"), true);
			boxes.SetItemChecked(boxes.Items.IndexOf("Ignore key \"Unknown\""), false);
			Field<ComboBox>(settings, "cboLogging").Text = "WARN";
			// Clicking the logo opens a browser, which appears in the trace as an http link.
			Call(settings, "PbLogoClick", null, EventArgs.Empty);

			Assert.IsTrue(Menu("MenuDebug").Available);
			Assert.IsFalse(Settings.Default.IgnoreUnknownKey);
			Assert.AreEqual(Logger.LogLevelEnum.Warn, Program.Log.LogLevel);
			StringAssert.Contains("browser opens http://", Trace());
		}
	}
}
