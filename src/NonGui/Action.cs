using System;
using System.Xml;

namespace com.dorveren.ControlRemote.NonGui
{
	/// <summary>
	/// Reference from a button to a custom action; ButtonProcessor puts the action itself in
	/// the button's list, so this type only describes the element for the editor.
	/// </summary>
	public sealed class Action : ButtonAction, IXmlTemplate
	{
		private static string _description = "Runs a custom action of this file";
		public static String ActionName = "action";

		public Action(string id)
		{
			this.id = id;
		}

		public static string Description
		{
			get { return _description; }
		}

		public string id { get; set; }

		public override XmlNode GetXmlTemplate()
		{
			var doc = new XmlDocument();
			XmlNode n = doc.CreateNode(XmlNodeType.Element, ActionName, String.Empty);
			ButtonProcessor.SetAttributeValue(n, "id", id);
			return n;
		}
	}
}
