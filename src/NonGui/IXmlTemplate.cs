using System.Xml;

namespace com.dorveren.ControlRemote.NonGui
{
	/// <summary>
	/// An action that can give the empty XML element the editor fills in.
	/// </summary>
	public interface IXmlTemplate
	{
		XmlNode GetXmlTemplate();
	}
}
