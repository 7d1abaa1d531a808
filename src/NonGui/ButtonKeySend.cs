/*
 * Sends one key with optional Ctrl, Alt, Shift and Win modifiers. The key name is turned into a
 * virtual-key code once, at construction, and Execute passes that code with the flags to
 * Macros.SendKeys.
 */
using System;
using System.Xml;

using com.dorveren.ControlRemote.Properties;

namespace com.dorveren.ControlRemote.NonGui
{
	public sealed class ButtonKeySend : ButtonAction, IActions, IXmlTemplate
	{
		public bool alt, ctrl, shift, win;

		public string key;
		public short vkey;

		private static string _description = "Simulates keyboard strokes";
		public static String ActionName = "sendkeys";

		public ButtonKeySend(bool ctrl, bool alt, bool shift, bool win, string key)
		{
			this.ctrl = ctrl;
			this.alt = alt;
			this.shift = shift;
			this.win = win;
			this.key = key;

			vkey = NativeWindows.getVKFromString(key);

		}

		/// <summary>
		/// The modifier flags stay false here. vkey is not recomputed if key is changed later.
		/// </summary>
		public ButtonKeySend(string key)
		{
			this.key = key;
			vkey = NativeWindows.getVKFromString(key);
		}

		public static string Description
		{
			get { return _description; }
		}


		public void Execute()
		{
			// IgnoreEvent is set before the send and cleared after it.
			Settings.Default.IgnoreEvent = true;
			Macros.SendKeys(vkey, ctrl, alt, shift, win);
			Settings.Default.IgnoreEvent = false;
		}

		public override XmlNode GetXmlTemplate()
		{
			var doc = new XmlDocument();
			XmlNode n = doc.CreateNode(XmlNodeType.Element, ActionName, String.Empty);
			ButtonProcessor.SetAttributeValue(n, "ctrl", "");
			ButtonProcessor.SetAttributeValue(n, "alt", "");
			ButtonProcessor.SetAttributeValue(n, "shift", "");
			ButtonProcessor.SetAttributeValue(n, "win", "");
			ButtonProcessor.SetAttributeValue(n, "key", "");
			return n;
		}

	}
}
