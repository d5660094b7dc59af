// Stand-in for the maker's CysabexStudioControls.CysabexXPStyleButton: a plain Button with the properties the designers set.
using System.Windows.Forms;

namespace CysabexStudioControls
{
    public class CysabexXPStyleButton : Button
    {
        public enum Schemes
        {
            Blue,
            OliveGreen,
            Silver
        }

        public bool DefaultScheme { get; set; }

        public string Hint { get; set; }

        public Schemes Scheme { get; set; }
    }
}
