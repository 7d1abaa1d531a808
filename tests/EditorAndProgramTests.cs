/*
 * Drives the configuration editor by setting its private controls and calling its private
 * handlers, then checks the form's state and the XML it writes. That XML is read back through a
 * freshly loaded processor. Further tests cover the logger's level and output-type filtering, and
 * the desktop shortcut that settings saves create and remove. The last test starts the built
 * program under mono in a child process. Dialog answers are queued with Answer before the step
 * that raises them, and Dialogs lists the captions in the order they appeared.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using NUnit.Framework;

using com.dorveren.ControlRemote.NonGui;
using com.dorveren.ControlRemote.Properties;

namespace com.dorveren.ControlRemote.Tests
{
	/// <summary>
	/// The configuration editor, logging, shortcuts and the program's start.
	/// </summary>
	[TestFixture]
	public class EditorAndProgramTests : TestBase
	{
		/// <summary>
		/// Writes default.xml with the given buttons and extra text plus a leftclick mapping, so
		/// every editor starts with one mapped mouse button. Show followed by DoEvents lets the
		/// form's load handling finish before the test reads its controls.
		/// </summary>
		private EditConfigForm OpenEditor(string buttons, string more = "")
		{
			WriteConfig("default.xml", buttons, more + "<mouseButtons><mouseButton id=\"leftclick\" value=\"Enter\"/></mouseButtons>");
			var editor = new EditConfigForm();
			editor.Show();
			Application.DoEvents();
			return editor;
		}

		private static void Select(ComboBox combo, string item)
		{
			// IndexOf gives -1 for an item not in the list, and that index clears the selection
			// instead of failing, so a misspelled item only shows up as a later assertion failure.
			combo.SelectedIndex = combo.Items.IndexOf(item);
		}

		[Test]
		public void Job13_EditorAddsActionToButtonNewToSetAndSaves()
		{
			var editor = OpenEditor("<button id=\"Digit1\"/>");
			// The tree's root node carries the document element's name, which shows the file was
			// loaded.
			Assert.AreEqual("controlremote", Field<TreeView>(editor, "tvConfig").Nodes[0].Text);

			Select(Field<ComboBox>(editor, "cboButtonSets"), "default");
			// Digit6 isn't in the file's set, so adding an action must also create its button
			// element.
			Select(Field<ComboBox>(editor, "cboBsButtons"), "Digit6");
			Select(Field<ComboBox>(editor, "cboButtonEvents"), "sendkeys");
			Field<TextBox>(editor, "txtKeySendKey").Text = "K";
			Field<CheckBox>(editor, "chkKeyCtrl").Checked = true;
			Field<Button>(editor, "btnAddBtnAction").PerformClick();
			Assert.IsTrue(Field<Button>(editor, "btnSave").Enabled, "the added action is a change");
			// Saving through the menu must clear the pending-change state just as the Save button
			// does.
			Field<ToolStripMenuItem>(editor, "MenuItemSaveConfig").PerformClick();
			Assert.IsFalse(Field<Button>(editor, "btnSave").Enabled, "nothing pending once saved");

			// A new processor reads the saved file rather than the editor's document, so the check
			// covers what reached disk; 0x4B is the key code of the typed K.
			LoadProcessor(Path.Combine(Dir, "default.xml")).ProcessButtonEvent(Press(RemoteControlButton.Digit6));
			StringAssert.Contains("key down 0x4B passed to foreground window (injected) while Ctrl held", Trace());
		}

		[Test]
		public void EditorSettingMouseMappingAndButtonSets()
		{
			var editor = OpenEditor("<button id=\"Digit1\"/>");
			var sets = Field<ComboBox>(editor, "cboButtonSets");
			// Selecting a mouse button with no mapping must leave both the save state and the
			// document untouched.
			Select(Field<ComboBox>(editor, "cboMouseButtons"), "rightclick");
			Assert.IsFalse(Field<Button>(editor, "btnSave").Enabled, "an unmapped mouse button alone is no change");
			StringAssert.DoesNotContain("rightclick", Field<System.Xml.XmlDocument>(editor, "doc").OuterXml);

			Select(Field<ComboBox>(editor, "cboSettings"), "mouseacc");
			Assert.AreEqual("5", Field<Label>(editor, "lblDefSettVal").Text, "default from the built-in configuration");
			var value = Field<TextBox>(editor, "txtSettVal");
			// Each value is set and then a key-up is raised, as typing would do; the text ends as
			// 12, which is then what gets saved.
			foreach (string typed in new[] { "1", "12" })
			{
				value.Text = typed;
				Call(editor, "txtSettVal_KeyUp", value, new KeyEventArgs(Keys.D1));
			}
			Assert.AreEqual("12", value.Text);
			// Mapping rightclick to Details is the first real change, so only now is Save enabled.
			Select(Field<ComboBox>(editor, "cboMouseButtons"), "rightclick");
			Select(Field<ComboBox>(editor, "cboMouseBtnSelect"), "Details");
			Assert.IsTrue(Field<Button>(editor, "btnSave").Enabled);

			// The third set is added and removed again before saving, so the saved file must not
			// mention it.
			Answer("New ButtonSet", "OK", "third");
			Call(editor, "btnAddBs_Click", Field<Button>(editor, "btnAddBs"), EventArgs.Empty);
			Assert.Contains("third", sets.Items);
			Select(sets, "third");
			Answer("Confirm removal", "Yes");
			Call(editor, "btnRemBs_Click", Field<Button>(editor, "btnRemBs"), EventArgs.Empty);
			Assert.IsFalse(sets.Items.Contains("third"));
			Select(sets, "default");
			Assert.IsFalse(Field<Button>(editor, "btnRemBs").Enabled, "default can't be removed");

			Field<Button>(editor, "btnSave").PerformClick();
			string saved = File.ReadAllText(Path.Combine(Dir, "default.xml"));
			Assert.AreEqual(2, Count(saved, "<setting "), "sleep and mouseacc, none without an id");
			StringAssert.Contains("<setting id=\"mouseacc\" value=\"12\"", saved);
			// Exactly one rightclick element, although rightclick was selected twice.
			Assert.AreEqual(1, Count(saved, "<mouseButton id=\"rightclick\" value=\"Details\""));
			StringAssert.DoesNotContain("third", saved);
		}

		[Test]
		public void EditorLoadsTextContentAndMissingFile()
		{
			// An answer is queued although no dialog is expected; Dialogs staying empty shows that
			// a setting with text content builds its tree node without an error box.
			Answer("", "OK");
			var editor = OpenEditor("<button id=\"Digit1\"/>", "<setting id=\"note\">some text</setting>");
			Assert.IsEmpty(Dialogs, "no error while building the tree");
			Assert.AreEqual(1, Field<TreeView>(editor, "tvConfig").Nodes.Find("buttonset", true).Length);
			editor.Dispose();

			// Pointing the setting at an absent file makes the next editor load fail.
			Settings.Default.ButtonConfig = "missing.xml";
			Exception thrown = null;
			// Exceptions escaping the form's handlers during Show go to
			// Application.ThreadException; the handler is attached only around Show, so later
			// steps aren't recorded.
			System.Threading.ThreadExceptionEventHandler record = (o, e) => thrown = e.Exception;
			Application.ThreadException += record;
			editor = new EditConfigForm();
			editor.Show();
			Application.ThreadException -= record;
			// With no document, adding a set must neither add an item nor open the name prompt,
			// which the empty Dialogs confirms.
			Answer("New ButtonSet", "OK", "extra");
			Call(editor, "btnAddBs_Click", Field<Button>(editor, "btnAddBs"), EventArgs.Empty);

			Assert.IsNull(thrown, "the form loads");
			StringAssert.StartsWith("<Failed to load", Field<TextBox>(editor, "txtPath").Text);
			Assert.IsEmpty(Field<ComboBox>(editor, "cboButtonSets").Items);
			Assert.IsEmpty(Dialogs, "no set without a document");
		}

		[Test]
		public void EditorNewConfigAsksToSaveOnClose()
		{
			var editor = OpenEditor("<button id=\"Digit1\"/>");
			// The new configuration has no file name, so saving must ask for one.
			Field<ToolStripMenuItem>(editor, "MenuItemNewConfig").PerformClick();
			Answer("New ButtonSet", "OK", "extra");
			Call(editor, "btnAddBs_Click", Field<Button>(editor, "btnAddBs"), EventArgs.Empty);
			Answer("Save As", "Cancel");
			Field<Button>(editor, "btnSave").PerformClick();
			Assert.IsTrue(Field<Button>(editor, "btnSave").Enabled, "no file name, nothing written");

			// Closing with changes asks Save changes; Yes leads to Save As, and cancelling that
			// keeps the form open, for four dialogs so far.
			Answer("Save changes", "Yes");
			Answer("Save As", "Cancel");
			Field<ToolStripMenuItem>(editor, "MenuItemClose").PerformClick();
			Assert.IsTrue(Pump(() => Dialogs.Count == 4));
			Assert.IsFalse(editor.IsDisposed, "unsaved, so still open");
			// Cancel at Save changes also keeps the form, adding a fifth dialog.
			Answer("Save changes", "Cancel");
			Field<ToolStripMenuItem>(editor, "MenuItemClose").PerformClick();
			Assert.IsTrue(Pump(() => Dialogs.Count == 5));
			Assert.IsFalse(editor.IsDisposed);
			// No discards the changes, so the form closes and is disposed.
			Answer("Save changes", "No");
			Field<ToolStripMenuItem>(editor, "MenuItemClose").PerformClick();

			Assert.IsTrue(Pump(() => editor.IsDisposed));
			Assert.AreEqual(new[] { "New ButtonSet", "Save As", "Save changes", "Save As", "Save changes", "Save changes" }, Dialogs.ToArray());
		}

		[Test]
		public void Job17_LoggerFiltersByLevelIntoDailyFile()
		{
			// Level Warn drops Info while Warn and Error are written.
			var log = new Logger("leveltest", "Warn");
			log.LogType = Logger.LogTypeEnum.File;
			log.MessageBoxOnError = true;
			// The daily file is named from the logger name plus today's date in yyyyMMdd form, in
			// the base directory; deleting it first keeps an earlier run's text from satisfying
			// the checks.
			string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "leveltest" + DateTime.Now.ToString("yyyyMMdd") + ".log");
			File.Delete(file);

			log.Info("not this");
			log.Warn("warned");
			// MessageBoxOnError makes Error also raise a dialog captioned Error, so its answer is
			// queued first.
			Answer("Error", "OK");
			log.Error("failed");

			// With type None nothing is written, even at an allowed level.
			log.LogType = Logger.LogTypeEnum.None;
			log.Warn("type none");

			string text = File.ReadAllText(file);
			StringAssert.Contains("warned", text);
			StringAssert.Contains("failed", text);
			StringAssert.DoesNotContain("not this", text);
			StringAssert.DoesNotContain("type none", text);
			Assert.AreEqual(new[] { "Error" }, Dialogs.ToArray());
		}

		[Test]
		public void LoggerWritesEventLogOnSecondStart()
		{
			string folder = Environment.GetEnvironmentVariable("MONO_EVENTLOG_TYPE");
			// The test is skipped unless MONO_EVENTLOG_TYPE selects a local event log, whose
			// entries are files under the folder after the six-character local: prefix.
			Assume.That(folder != null && folder.StartsWith("local:"), "needs Mono's local event log");
			// The source is registered only if absent, so reruns don't fail on an existing source.
			if (!EventLog.SourceExists("ControlRemote"))
			{
				EventLog.CreateEventSource("ControlRemote", "Application");
			}
			var log = new Logger("event", "Info");
			log.MessageBoxOnError = false;
			// MessageBoxOnError is off, so Dialogs must stay empty even with an Error answer
			// queued.
			Answer("Error", "OK");
			log.LogType = Logger.LogTypeEnum.Event;
			// A fresh marker keeps entries from earlier runs from being counted.
			string marker = "event " + Guid.NewGuid();

			log.Info(marker);
			// Lowering the level to Debug lets the debug entry through, giving two entries that
			// both contain the marker.
			log.LogLevel = Logger.LogLevelEnum.Debug;
			log.Debug(marker + " debug");

			Assert.IsEmpty(Dialogs);
			Assert.AreEqual(Logger.LogTypeEnum.Event, log.LogType);
			int found = 0;
			foreach (string f in Directory.GetFiles(folder.Substring(6), "*", SearchOption.AllDirectories))
			{
				string entry = File.ReadAllText(f);
				// A file counts only when it has the marker and names the ControlRemote source on
				// a line of its own.
				found += entry.Contains(marker) && entry.Contains("Source: ControlRemote" + Environment.NewLine) ? 1 : 0;
			}
			Assert.AreEqual(2, found, "both under the registered source");
		}

		[Test]
		public void Job20_DesktopShortcutFollowsSetting()
		{
			string link = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), "ControlRemote.lnk");
			// The desktop folder may not exist in the test home, so it is created before the
			// shortcut is written.
			Directory.CreateDirectory(Path.GetDirectoryName(link));

			Settings.Default.DesktopShortcut = true;
			Program.SaveSettings();
			// The file is read before the setting is turned off, because the second save removes
			// it.
			byte[] header = File.ReadAllBytes(link);
			Settings.Default.DesktopShortcut = false;
			Program.SaveSettings();

			Assert.AreEqual(0x4C, header[0]);
			Assert.IsFalse(File.Exists(link));
		}

		[Test]
		public void Job1_ProgramStartsTrayProgram()
		{
			string build = AppDomain.CurrentDomain.BaseDirectory;
			string trace = Path.Combine(Dir, "trace.log");
			var info = new ProcessStartInfo("mono", Path.Combine(build, "ControlRemote.exe"));
			// EnvironmentVariables take effect only with UseShellExecute off; HOME points the
			// child at the test folder and CR_TRACE names the trace file the test waits on.
			info.UseShellExecute = false;
			info.EnvironmentVariables["HOME"] = Dir;
			info.EnvironmentVariables["CR_TRACE"] = trace;
			using (Process program = Process.Start(info))
			{
				try
				{
					// Waits up to 30000 for the child to report its keyboard hook, that is, to get
					// through startup.
					Assert.IsTrue(Pump(() => File.Exists(trace) && File.ReadAllText(trace).Contains("keyboard hook set"), 30000));
				}
				finally
				{
					// Killing in finally means the child never outlives the test, even when the
					// wait fails.
					program.Kill();
				}
			}
		}
	}
}
