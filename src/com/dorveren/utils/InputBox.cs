using System;
using System.Windows.Forms;

namespace com.dorveren.utils
{
    /// <summary>
    /// A validation handler sets Cancel and Message to reject Text.
    /// </summary>
    public class InputBoxValidatingArgs : EventArgs
    {
        public string Text;
        public bool   Cancel;
        public string Message;
    }

    /// <summary>
    /// OK tells whether the dialog was confirmed; Text holds the entry.
    /// </summary>
    public class InputBoxResult
    {
        public bool   OK ;
        public string Text ;
    }
}
