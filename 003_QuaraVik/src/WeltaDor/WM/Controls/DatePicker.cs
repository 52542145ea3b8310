using System;
using System.Windows.Forms;

namespace WeltaDor.WM.Controls
{
    /// <summary>
    /// Date field. Text is Value written as a short date ("d", the form records keep dates in), or
    /// as a long date ("D") when Format is Long; setting Text parses such a string back into Value,
    /// so (en-US) "5/14/2024" read from a record comes back out as "5/14/2024".
    /// </summary>
    public class DatePicker : System.Windows.Forms.DateTimePicker
    {
        private DateTimePickerFormat mFormat = DateTimePickerFormat.Short;

        public DatePicker()
        {
            base.Format = System.Windows.Forms.DateTimePickerFormat.Short;
        }

        #region Properties
        public new DateTimePickerFormat Format
        {
            get
            {
                return mFormat;
            }
            set
            {
                mFormat = value;
                base.Format = (value == DateTimePickerFormat.Long) ?
                    System.Windows.Forms.DateTimePickerFormat.Long : System.Windows.Forms.DateTimePickerFormat.Short;
            }
        }

        public override string Text
        {
            get
            {
                return Value.ToString((mFormat == DateTimePickerFormat.Long) ? "D" : "d");
            }
            set
            {
                Value = DateTime.Parse(value);
            }
        }
        #endregion
    }
}
