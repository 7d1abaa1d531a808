/*
 * Abstract base for button actions: each subclass supplies an XML template for its element and
 * declares its own static Description and ActionName, which hide the base values below.
 */
using System;
using System.Xml;


namespace com.dorveren.ControlRemote.NonGui
{
    public abstract class ButtonAction
    {
        private string _tag = String.Empty;
       
        protected ButtonAction()
        {
            // nothing
        }

        public string Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }


        public abstract XmlNode GetXmlTemplate();

        private static readonly string _description = String.Empty;


        public static string Description
        {
	        get { return _description; }
        }
        
        public static String ActionName = "BaseClassButtonAction";
    }
}
