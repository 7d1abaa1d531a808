/*
 * Wraps a macro, named by a string id, as a button action that runs against a stored window handle
 * and can describe itself as an XML element.
 */
namespace com.dorveren.ControlRemote.NonGui
{
	using System;
	using System.Xml;

	public sealed class ButtonMacro : ButtonAction, IActionsEx, IXmlTemplate
	{
		public ButtonMacro(string id)
		{
			Id = id;
		}

		static string _description = "Predefined useful functionality";
		public static string Description { get { return _description; } }
		public static string ActionName = "macro";
		public IntPtr Hwnd { get; set; }
		public string Id { get; set; }

		public void Execute(ButtonProcessor prc)
		{
			// The constructor sets only Id, so Hwnd stays IntPtr.Zero unless assigned first.
			Macros.ExecuteMacro(Hwnd, Id, prc);
		}

		public override XmlNode GetXmlTemplate()
		{
			XmlDocument doc = new XmlDocument();

			// The node belongs to a new XmlDocument, so another document must import it before
			// appending it.
			XmlNode node = doc.CreateNode(XmlNodeType.Element, ActionName, String.Empty);

			ButtonProcessor.SetAttributeValue(node, "id", Id);

			return node;
		}

	}
}
