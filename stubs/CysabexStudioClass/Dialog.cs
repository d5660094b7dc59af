// Stand-in for the maker's CysabexStudioClass.Dialog: a real WinForms message box.
using System.Windows.Forms;

namespace CysabexStudioClass
{
    public class Dialog
    {
        public static DialogResult ShowMsgBox(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, "提示", buttons, icon);
        }

        /// <summary>
        /// Called by branded editions with the edition's text; returns it unchanged.
        /// </summary>
        public string ToString(string text)
        {
            return text;
        }
    }
}
