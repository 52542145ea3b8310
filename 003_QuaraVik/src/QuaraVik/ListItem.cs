namespace QuaraVik
{
    /// <summary>
    /// An item for combo and list boxes: shows Text and carries Value (kept boxed) and an optional Tag.
    /// </summary>
    public class ListItem
    {
        private string _Text;
        private object _Value;
        private object _Tag;

        public ListItem(string text, object value)
        {
            _Text = text;
            _Value = value;
        }

        public ListItem(string text, object value, object tag) : this(text, value)
        {
            _Tag = tag;
        }

        public string Text
        {
            get { return _Text; }
            set { _Text = value; }
        }

        public object Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        public object Tag
        {
            get { return _Tag; }
            set { _Tag = value; }
        }

        public override string ToString()
        {
            return _Text;
        }
    }
}
