/*
 * Holds one changeable string that is both Text and the ToString result; CustomGrid draws each
 * cell from ToString and writes the numeric editor's value through Text.
 */
namespace WeltaDor.WM.Controls
{
    /// <summary>
    /// The text of one column of an OwnerDrawnListItem.
    /// </summary>
    public class ListSubItem
    {
        private string text;

        public ListSubItem(string text)
        {
            this.text = text;
        }

        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                this.text = value;
            }
        }

        public override string ToString()
        {
            return this.text;
        }
    }
}
