/*
 * Pauses the calling thread for a set number of milliseconds as one step in a button's action
 * list.
 */
using System;
using System.Xml;
using System.Threading;

namespace com.dorveren.ControlRemote.NonGui
{
	public sealed class ButtonWait : ButtonAction, IActions, IXmlTemplate
	{

		private static string _description = "Pauses action execution for a specific time";
		public static String ActionName = "wait";

		public ButtonWait(string id)
		{
			this.id = id;
		}

		public ButtonWait(string id, int wait)
		{
			this.id = id;
			this.wait = wait;
		}

		public static string Description
		{
			get { return _description; }
		}


		public int wait { set; get; }

		public string id { set; get; }

		public void Execute()
		{
			// Zero or negative waits do nothing, so Thread.Sleep never receives a negative value.
			if (wait > 0)
			{
				Thread.Sleep(wait);
			}
		}

		/// <summary>
		/// Produces a detached wait element whose value attribute the processor parses as
		/// milliseconds.
		/// </summary>
		public override XmlNode GetXmlTemplate()
		{
			var doc = new XmlDocument();

			var n = doc.CreateNode(XmlNodeType.Element, ActionName, String.Empty);
			ButtonProcessor.SetAttributeValue(n, "id", id);
			ButtonProcessor.SetAttributeValue(n, "value", string.Empty);
			return n;
		}
	}
}
