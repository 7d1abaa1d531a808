/*
 * Writes configuration files under Dir, loads them into a ButtonProcessor and feeds it presses
 * made by Press. The tests then check the trace, the files and processes left behind, the Handled
 * flags, the timing and the dialogs that were answered.
 */
using System;
using System.IO;
using System.Threading;
using NUnit.Framework;

using com.dorveren.ControlRemote.NonGui;
using com.dorveren.ControlRemote.Properties;

namespace com.dorveren.ControlRemote.Tests
{
	/// <summary>
	/// A loaded file and presses given to ButtonProcessor, as MainForm joins them.
	/// </summary>
	[TestFixture]
	public class ButtonProcessorTests : TestBase
	{
		/// <summary>
		/// Runs twice, once for each launch path that UseNativeShellExecute selects.
		/// </summary>
		[TestCase(false, TestName = "Job2_PressRunsExecute_StartAppAdv")]
		[TestCase(true, TestName = "Job2_PressRunsExecute_NativeShellExecute")]
		public void PressRunsExecuteAction(bool nativeShellExecute)
		{
			Settings.Default.UseNativeShellExecute = nativeShellExecute;
			// touch creates this file, so its existence shows that the execute action ran.
			string touched = Path.Combine(Dir, "touched");
			var processor = LoadProcessor(WriteConfig("a.xml",
				"<button id=\"Digit1\"><execute path=\"/usr/bin/touch\" params=\"" + touched + "\"/></button>"));

			processor.ProcessButtonEvent(Press(RemoteControlButton.Digit1));

			// The program runs in another process, so the check is repeated through Pump instead
			// of being made once.
			Assert.IsTrue(Pump(() => File.Exists(touched)));
		}

		[Test]
		public void OneInstanceSkipsRunningProgram()
		{
			string program = Path.Combine(Dir, "crsleep");
			// A copy of sleep under its own name ensures that the process count below sees only
			// this test's processes.
			System.Diagnostics.Process.Start("/bin/cp", "/bin/sleep " + program).WaitForExit();
			var sleeper = System.Diagnostics.Process.Start(program, "30");
			try
			{
				var processor = LoadProcessor(WriteConfig("a.xml",
					"<button id=\"Digit1\"><execute path=\"" + program + "\" params=\"31\" oneinstance=\"true\"/></button>"));
				processor.ProcessButtonEvent(Press(RemoteControlButton.Digit1));
				Thread.Sleep(500);
				// With oneinstance set, the running copy must be found and no second one started.
				// The 500 ms sleep gives a wrongly started copy time to appear.
				Assert.AreEqual(1, System.Diagnostics.Process.GetProcessesByName("crsleep").Length);
			}
			finally
			{
				// The finally block kills the sleeper even when the assertion fails, so no
				// 30-second process outlives the test.
				sleeper.Kill();
			}
		}

		[Test]
		public void RepeatGapThenReleaseResetsTimer()
		{
			var processor = LoadProcessor(WriteConfig("a.xml", "<button id=\"Digit1\">" + SendKey("A") + "</button>"));

			processor.ProcessButtonEvent(Press(RemoteControlButton.Digit1));
			processor.ProcessButtonEvent(Press(RemoteControlButton.Digit1));
			// SendKey A appears in the trace as key down 0x41, so counting that line counts how
			// often the action ran.
			Assert.AreEqual(1, Count(Trace(), "key down 0x41"), "second press within the sleep gap");

			// The 0x101 press is a release, which ends the repeat so the next press runs at once.
			processor.ProcessButtonEvent(Press(RemoteControlButton.Digit1, 0x101));
			processor.ProcessButtonEvent(Press(RemoteControlButton.Digit1));
			Assert.AreEqual(2, Count(Trace(), "key down 0x41"), "press after release");

			// Five presses 100 ms apart are expected to add exactly one run. So repeats do not run
			// on their own while the gap lasts, and they do not keep pushing the gap back.
			for (int i = 0; i < 5; i++)
			{
				Thread.Sleep(100);
				processor.ProcessButtonEvent(Press(RemoteControlButton.Digit1));
			}
			Assert.AreEqual(3, Count(Trace(), "key down 0x41"), "repeated faster than the gap, runs again once it has passed");
		}

		[Test]
		public void ToggleActionAlternatesWithActions()
		{
			var processor = LoadProcessor(WriteConfig("a.xml",
				"<button id=\"Digit1\" toggleAction=\"other\">" + SendKey("A") + "</button>",
				"<actions><customAction id=\"other\">" + SendKey("B") + "</customAction></actions>"));

			// Three press-and-release rounds alternate the button's own actions with the toggle
			// action: A, B, A, which gives two 0x41 and one 0x42.
			foreach (int i in new[] { 1, 2, 3 })
			{
				processor.ProcessButtonEvent(Press(RemoteControlButton.Digit1));
				processor.ProcessButtonEvent(Press(RemoteControlButton.Digit1, 0x101));
			}

			Assert.AreEqual(2, Count(Trace(), "key down 0x41"));
			Assert.AreEqual(1, Count(Trace(), "key down 0x42"));
		}

		[Test]
		public void BlocksMarksPressAndReleaseHandled()
		{
			var processor = LoadProcessor(WriteConfig("a.xml",
				"<button id=\"Digit1\" blocks=\"true\">" + SendKey("A") + "</button><button id=\"Digit2\">" + SendKey("B") + "</button>"));

			// blocks is set only on Digit1, so its press and its release must both come back
			// handled, while Digit2 stays unhandled.
			RemoteControlEventArgs blocked = Press(RemoteControlButton.Digit1), release = Press(RemoteControlButton.Digit1, 0x101), open = Press(RemoteControlButton.Digit2);
			processor.ProcessButtonEvent(blocked);
			processor.ProcessButtonEvent(release);
			processor.ProcessButtonEvent(open);

			Assert.IsTrue(blocked.Handled);
			Assert.IsTrue(release.Handled);
			Assert.IsFalse(open.Handled);
		}

		[Test]
		public void CustomActionWaitAndGlobalButtonBeforeButton()
		{
			var processor = LoadProcessor(WriteConfig("a.xml",
				"<button id=\"Play\">" + SendKey("B") + "</button><button id=\"Digit1\"><action id=\"two\"/></button>",
				"<actions><customAction id=\"two\">" + SendKey("C") + "<wait value=\"300\"/>" + SendKey("D") + "</customAction></actions>"
				+ "<globalbuttons><globalbutton id=\"Play\">" + SendKey("G") + "</globalbutton></globalbuttons>"));

			// Play has both a global button and an ordinary button. Only the global G (0x47) may
			// run, not the button's B (0x42).
			processor.ProcessButtonEvent(Press(RemoteControlButton.Play));
			// The watch starts after Play, so only the custom action is timed: C, then the 300 ms
			// wait, then D.
			var watch = System.Diagnostics.Stopwatch.StartNew();
			processor.ProcessButtonEvent(Press(RemoteControlButton.Digit1));

			StringAssert.Contains("key down 0x47", Trace());
			StringAssert.DoesNotContain("key down 0x42", Trace());
			StringAssert.IsMatch("key down 0x43(.|\n)*key down 0x44", Trace());
			Assert.GreaterOrEqual(watch.ElapsedMilliseconds, 300);
		}

		[Test]
		public void ChangeButtonSetWrapsToFirst()
		{
			string file = WriteConfig("a.xml", "<button id=\"Digit1\">" + SendKey("A") + "</button>");
			// A second buttonset is placed inside the buttons element, after the set that
			// WriteConfig writes.
			File.WriteAllText(file, File.ReadAllText(file).Replace("</buttons>",
				"<buttonset id=\"second\"><button id=\"Digit1\">" + SendKey("B") + "</button></buttonset></buttons>"));
			var processor = LoadProcessor(file);

			// The first change moves to the second set, where Digit1 sends B; the second change
			// wraps back to the first set, where it sends A.
			processor.ExecuteGlobal(IntPtr.Zero, "changebuttonset");
			processor.ProcessButtonEvent(Press(RemoteControlButton.Digit1));
			processor.ExecuteGlobal(IntPtr.Zero, "changebuttonset");
			// The release between the two presses keeps the repeat gap from swallowing the second
			// one.
			processor.ProcessButtonEvent(Press(RemoteControlButton.Digit1, 0x101));
			processor.ProcessButtonEvent(Press(RemoteControlButton.Digit1));

			StringAssert.IsMatch("key down 0x42(.|\n)*key down 0x41", Trace());
		}

		[Test]
		public void MissingButtonSetAsksForAnother()
		{
			string file = WriteConfig("a.xml", "<button id=\"Digit1\">" + SendKey("A") + "</button>");
			var processor = new ButtonProcessor();

			// The set named gone does not exist. The dialog is answered OK with default, and the
			// load goes on with that set, so Digit1 sends A.
			Answer("Problems loading ButtonSet", "OK", "default");
			Assert.IsTrue(processor.Initialize(file, "gone", IntPtr.Zero));
			processor.ProcessButtonEvent(Press(RemoteControlButton.Digit1));
			StringAssert.Contains("key down 0x41", Trace());

			// The second load gets another missing name and then Cancel, and must fail. One dialog
			// from the first load and two from this one make three.
			Answer("Problems loading ButtonSet", "OK", "also gone");
			Answer("Problems loading ButtonSet", "Cancel");
			Assert.IsFalse(new ButtonProcessor().Initialize(file, "gone", IntPtr.Zero), "a failed second answer fails the load");
			Assert.AreEqual(3, Dialogs.Count);
		}

		/// <summary>
		/// A file with no buttonset, or with a buttonset that has no id, raises one error dialog.
		/// Text that is not well-formed XML is expected to fail without any dialog.
		/// </summary>
		[TestCase("<controlremote><buttons/></controlremote>", "Error parsing XML", TestName = "Verify_NoButtonSet")]
		[TestCase("<controlremote><buttons><buttonset/></buttons></controlremote>", "Error parsing XML", TestName = "Verify_ButtonSetWithoutId")]
		[TestCase("<controlremote><buttons>", null, TestName = "Verify_NotXml")]
		public void VerifyXmlFileRejects(string xml, string dialog)
		{
			File.WriteAllText(Path.Combine(Dir, "bad.xml"), xml);
			if (dialog != null)
			{
				Answer(dialog, "OK");
			}

			Assert.IsFalse(new ButtonProcessor().VerifyXmlFile(Path.Combine(Dir, "bad.xml")));
			Assert.AreEqual(dialog == null ? 0 : 1, Dialogs.Count);
		}
	}
}
