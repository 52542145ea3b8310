using System;
using System.Globalization;
using System.Windows.Forms;

namespace WeltaDor.WM.Controls
{
    /// <summary>
    /// Text box for numbers. Typing takes digits and control keys; with ShowDecimal (the default)
    /// it also takes one decimal separator and a minus sign at the start, since amounts such as a
    /// split of -50.00 may be negative. Whole-number fields (ShowDecimal false) take digits only.
    /// </summary>
    public class NumericTextBox : TextBox
    {
        private bool mShowDecimal = true;

        #region Properties
        public bool ShowDecimal
        {
            get
            {
                return mShowDecimal;
            }
            set
            {
                mShowDecimal = value;
            }
        }

        /// <summary>
        /// The text as a number in the current culture; empty or unreadable text gives 0.
        /// </summary>
        public decimal DecimalValue
        {
            get
            {
                decimal value;
                return decimal.TryParse(Text, out value) ? value : 0;
            }
        }

        /// <summary>
        /// DecimalValue with any fraction dropped, so "12.9" gives 12.
        /// </summary>
        public int IntValue
        {
            get
            {
                return (int)DecimalValue;
            }
        }
        #endregion

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // The checks look at the text as it would be once the key replaces the selection.
            string rest = Text.Remove(SelectionStart, SelectionLength);
            string key = e.KeyChar.ToString();
            string sep = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
            string minus = NumberFormatInfo.CurrentInfo.NegativeSign;

            if ((e.KeyChar >= '0' && e.KeyChar <= '9') || Char.IsControl(e.KeyChar))
            {
            }
            else if (mShowDecimal && key == sep && rest.IndexOf(sep) < 0)
            {
            }
            else if (mShowDecimal && key == minus && SelectionStart == 0 && !rest.StartsWith(minus))
            {
            }
            else
            {
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }
    }
}
