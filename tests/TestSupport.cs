using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;

using com.dorveren.ControlRemote.NonGui;
using com.dorveren.ControlRemote.Properties;

namespace com.dorveren.ControlRemote.Tests
{
	/// <summary>
	/// Shared set-up: a log that shows no boxes, default settings, a fresh config folder, and
	/// helpers to press buttons through the stand-in, read its trace and answer dialogs.
	/// </summary>
	public abstract class TestBase
	{
		protected string Dir;
		protected readonly List<string> Dialogs = new List<string>();
		private readonly List<System.Windows.Forms.Timer> _answers = new List<System.Windows.Forms.Timer>();
		private long _traceMark;

		[DllImport("user32.dll")]
		private static extern int cr_remote_line(string line);

		[SetUp]
		public void BaseSetUp()
		{
			Program.Log = new Logger("test", "All");
			Program.Log.LogType = Logger.LogTypeEnum.File;
			Program.Log.MessageBoxOnError = false;
			// Every setting back to its default (Reset only reloads the saved file under Mono).
			foreach (SettingsProperty p in Settings.Default.Properties)
			{
				Settings.Default[p.Name] = TypeDescriptor.GetConverter(p.PropertyType).ConvertFromInvariantString((string)p.DefaultValue);
			}
			Settings.Default.ShowSplash = false;
			Settings.Default.IgnoreEvent = false;
			Dir = Path.Combine(Path.GetTempPath(), "crtest-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Dir);
			MainForm.configDir = Dir + "/";
			Environment.SetEnvironmentVariable("windir", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "windir"));
			Macros.initialize();
			Macros.Reset();
			Dialogs.Clear();
			_traceMark = TracePath().Length > 0 && File.Exists(TracePath()) ? new FileInfo(TracePath()).Length : 0;
		}

		[TearDown]
		public void BaseTearDown()
		{
			// A form left with changes asks to save them when it goes.
			Answer("Save changes", "No");
			foreach (Form f in new List<Form>(Application.OpenForms.Cast()))
			{
				f.Dispose();
			}
			_answers.ForEach(t => t.Dispose());
			_answers.Clear();
			Macros.Reset();
			Macros.CloseProcess("ehshell");
			Application.DoEvents();
			Directory.Delete(Dir, true);
		}

		/// <summary>
		/// Writes a configuration file with these buttons (the inner XML of the default set).
		/// </summary>
		protected string WriteConfig(string name, string defaultSet, string more = "")
		{
			string xml = "<controlremote><setting id=\"sleep\" value=\"300\"/>" + more
				+ "<buttons><buttonset id=\"default\">" + defaultSet + "</buttonset></buttons></controlremote>";
			File.WriteAllText(Path.Combine(Dir, name), xml);
			return Path.Combine(Dir, name);
		}

		protected static string SendKey(string key)
		{
			return "<sendkeys key=\"" + key + "\"/>";
		}

		protected ButtonProcessor LoadProcessor(string file)
		{
			var processor = new ButtonProcessor();
			Assert.IsTrue(processor.Initialize(file, IntPtr.Zero), "load " + file);
			return processor;
		}

		/// <summary>
		/// A key press as the keyboard hook reports it (key message in WParam).
		/// </summary>
		protected static RemoteControlEventArgs Press(RemoteControlButton button, int keyMessage = 0x100)
		{
			int message = keyMessage == 0x101 ? 0x101 : 0x100;
			return new RemoteControlEventArgs(button, Message.Create(IntPtr.Zero, message, (IntPtr)keyMessage, IntPtr.Zero));
		}

		/// <summary>
		/// Presses a button on the remote stand-in.
		/// </summary>
		protected static void Remote(string line)
		{
			Assert.AreEqual(1, cr_remote_line(line), line);
		}

		private static string TracePath()
		{
			return Environment.GetEnvironmentVariable("CR_TRACE") ?? "win32-trace.log";
		}

		/// <summary>
		/// What the stand-in traced since the test began.
		/// </summary>
		protected string Trace()
		{
			if (!File.Exists(TracePath()))
			{
				return string.Empty;
			}
			using (var s = new FileStream(TracePath(), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				s.Seek(_traceMark, SeekOrigin.Begin);
				return new StreamReader(s).ReadToEnd();
			}
		}

		protected static int Count(string text, string part)
		{
			int n = 0;
			for (int i = text.IndexOf(part); i >= 0; i = text.IndexOf(part, i + 1))
			{
				n++;
			}
			return n;
		}

		protected static bool Pump(Func<bool> until, int timeoutMs = 5000)
		{
			var watch = Stopwatch.StartNew();
			while (!until() && watch.ElapsedMilliseconds < timeoutMs)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			return until();
		}

		protected bool TraceShows(string text, int timeoutMs = 5000)
		{
			return Pump(() => Trace().Contains(text), timeoutMs);
		}

		/// <summary>
		/// Answers the next dialog with this caption: types input (when given) and clicks the
		/// button with this text. The caption is recorded in Dialogs.
		/// </summary>
		protected void Answer(string caption, string button, string input = null)
		{
			var timer = new System.Windows.Forms.Timer { Interval = 50 };
			_answers.Add(timer);
			timer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
				{
					if (f.Text != caption || !f.Visible)
					{
						continue;
					}
					timer.Stop();
					Dialogs.Add(caption);
					foreach (Control c in All(f))
					{
						if (input != null && c is TextBox)
						{
							c.Text = input;
						}
					}
					foreach (Control c in All(f))
					{
						if (c is Button && c.Text.Replace("&", "") == button)
						{
							((Button)c).PerformClick();
							return;
						}
					}
				}
			};
			timer.Start();
		}

		private static IEnumerable<Control> All(Control parent)
		{
			foreach (Control c in parent.Controls)
			{
				yield return c;
				foreach (Control inner in All(c))
				{
					yield return inner;
				}
			}
		}

		protected static T Field<T>(object o, string name)
		{
			return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		protected static object Call(object o, string name, params object[] args)
		{
			return o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
		}

		protected static T Open<T>() where T : Form
		{
			foreach (Form f in Application.OpenForms)
			{
				if (f is T && !f.IsDisposed)
				{
					return (T)f;
				}
			}
			return null;
		}
	}

	internal static class FormCollectionExtensions
	{
		public static IEnumerable<Form> Cast(this FormCollection forms)
		{
			foreach (Form f in forms)
			{
				yield return f;
			}
		}
	}
}
