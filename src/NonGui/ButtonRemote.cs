using System;
using System.Collections.Generic;
using System.Xml;

using com.dorveren.ControlRemote.Properties;

namespace com.dorveren.ControlRemote.NonGui
{
	/// <summary>
	/// Sends a remote button to the foreground window as the remote would: keystroke buttons as
	/// their key, media buttons as their app command. The remote's own buttons reach only the
	/// programs that read its raw input, so they cannot be sent.
	/// </summary>
	public sealed class ButtonRemote : ButtonAction, IActions, IXmlTemplate
	{
		private static string _description = "Sends a button of the remote to the active window";
		public static String ActionName = "remoteButton";

		public ButtonRemote(string id)
		{
			this.id = id;
		}

		public static string Description
		{
			get { return _description; }
		}

		public string id { get; set; }

		public void Execute()
		{
			RemoteControlButton button;
			if (!Enum.TryParse(id, true, out button))
			{
				Program.Log.Info("remoteButton: " + id + " is not a button of the remote.");
				return;
			}
			int code = FindCode(AbstractRemoteControlDevice.KeyButtons, button);
			if (code != 0)
			{
				// As with sendkeys, the key made here is not handled as input again.
				Settings.Default.IgnoreEvent = true;
				Macros.SendKeys((short)code, false, false, false, false);
				Settings.Default.IgnoreEvent = false;
				return;
			}
			code = FindCode(AbstractRemoteControlDevice.AppCommandButtons, button);
			if (code != 0)
			{
				IntPtr target = NativeWindows.GetForegroundWindow();
				NativeWindows.SendMessage(target, NativeWindows.WM_APPCOMMAND, target, (IntPtr)(code << 16));
				return;
			}
			Program.Log.Info("remoteButton: " + id + " can only be sent by the remote itself.");
		}

		private static int FindCode(Dictionary<int, RemoteControlButton> buttons, RemoteControlButton button)
		{
			foreach (KeyValuePair<int, RemoteControlButton> pair in buttons)
			{
				if (pair.Value == button)
				{
					return pair.Key;
				}
			}
			return 0;
		}

		public override XmlNode GetXmlTemplate()
		{
			var doc = new XmlDocument();
			XmlNode n = doc.CreateNode(XmlNodeType.Element, ActionName, String.Empty);
			ButtonProcessor.SetAttributeValue(n, "id", id);
			return n;
		}
	}
}
