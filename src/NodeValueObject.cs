/*
 * Plain data holder: an id and tag, plus default and user name and value strings.
 */
namespace com.dorveren.ControlRemote
{
	public class NodeValueObject
	{
		public NodeValueObject(string oId, string oTag)
		{
			id = oId;
			tag = oTag;
		}

		public NodeValueObject()
		{
		}

		public string defaultName;
		public string defaultValue;
		public string id;
		public string tag;
		public string userName;
		public string userValue;
	}
}
