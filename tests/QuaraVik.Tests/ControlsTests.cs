/*
 * Exercises the device-side controls on their own, with no database. A NumericTextBox subclass
 * replays keystrokes through the box's own key handler to show which characters it accepts, and
 * the numeric properties are checked for how they parse the text. A DatePicker is checked for
 * turning its text into a date and back in short and long format. A CustomGrid set up with a
 * drop-down column and a number column is checked for how edits in its embedded editors are copied
 * back into the row.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using WeltaDor.WM.Controls;
using Xunit;

namespace QuaraVik.Tests
{
    /// <summary>
    /// The device screens' own controls: nothing in the desktop program uses them.
    /// </summary>
    public class ControlsTests
    {
        [Fact]
        public void NumericTextBoxTakesOnlyANumberAndParsesIt()
        {
            // TypedBox sends each key through OnKeyPress and appends it only when it is not
            // handled, so results reflect the box's filter and not a direct Text assignment.
            TypedBox box = new TypedBox();
            // From "-1a2.3.4-" the letter, the second point and the trailing minus are refused,
            // which leaves "-12.34".
            Assert.Equal("-12.34", box.Type("-1a2.3.4-"));
            box.Text = "";
            // With decimals off the point is refused, and here the leading minus is too, so
            // "-12.5" types as "125".
            box.ShowDecimal = false;
            Assert.Equal("125", box.Type("-12.5"));

            box.Text = "-12.9";
            Assert.Equal(-12.9m, box.DecimalValue);
            // -12.9 gives an IntValue of -12, so the fraction is dropped and not rounded to -13.
            Assert.Equal(-12, box.IntValue);
            box.Text = "abc";
            // Text that is not a number reads as 0.
            Assert.Equal(0, box.IntValue);
        }

        [Fact]
        public void DatePickerTextRoundTripsTheDate()
        {
            DateTime date = new DateTime(2024, 5, 14);
            DatePicker picker = new DatePicker();
            picker.Text = date.ToString("d");
            // The text is set in the current culture's short date format, and Value must parse
            // back to the same day.
            Assert.Equal(date, picker.Value);
            Assert.Equal(date.ToString("d"), picker.Text);
            // Switching Format to Long changes Text to the long date pattern while keeping the
            // same date.
            picker.Format = WeltaDor.WM.Controls.DateTimePickerFormat.Long;
            Assert.Equal(date.ToString("D"), picker.Text);
        }

        [Fact]
        public void CustomGridDropDownCopiesThePickAndAmountColumnTheNumber()
        {
            // Set up as frmSplit does: a category column picking from a list and an amount column.
            OwnerDrawnListItem fuel = new OwnerDrawnListItem("Auto->Fuel", -1), food = new OwnerDrawnListItem("Food", -1);
            fuel.Tag = 3;
            food.Tag = 22;
            CustomGrid grid = new CustomGrid();
            ColHeader category = new ColHeader("col1", ColHeader.ColumnTypeConstants.DropDown, HorizontalAlignment.Left, 100);
            category.DropDownList = new ArrayList { fuel, food };
            grid.Columns.Add(category);
            grid.Columns.Add(new ColHeader("col2", ColHeader.ColumnTypeConstants.Number, HorizontalAlignment.Right, 60));
            OwnerDrawnListItem row = new OwnerDrawnListItem("Auto->Fuel", -1);
            row.Tag = 3;
            row.SubItems.Add(new ListSubItem("0"));
            grid.Items.Add(row);
            int picks = 0, columnChanges = 0;
            grid.DropDownSelect += delegate { picks++; };
            grid.ColumnChanged += delegate { columnChanges++; };

            grid.SelectedIndex = 0;
            // Selecting row 0 places one ComboBox editor in the grid; Single fails if there is
            // none or more than one.
            ComboBox list = grid.Controls.OfType<ComboBox>().Single();
            Assert.Same(fuel, list.SelectedItem);               // loading the row's pick is not an edit
            Assert.Equal(0, picks);
            list.SelectedItem = food;
            // Picking food copies its display text and Tag into the row and raises DropDownSelect
            // once.
            Assert.Equal(new object[] { "Food", 22, 1 }, new object[] { row.Text, row.Tag, picks });

            grid.SelectedColumn = 1;
            // Index 2 is past the last of the two columns, so the set is ignored and ColumnChanged
            // counts only the move to column 1.
            grid.SelectedColumn = 2;                             // past the last column: stays
            Assert.Equal(new[] { 1, 1 }, new[] { grid.SelectedColumn, columnChanges });
            NumericTextBox amount = grid.Controls.OfType<NumericTextBox>().Single();
            amount.Text = "12.50";
            Assert.Equal("12.50", row.SubItems[1].ToString());
            // Clearing the amount editor stores "0" in the subitem, not an empty string.
            amount.Text = "";
            Assert.Equal("0", row.SubItems[1].ToString());
        }

        /// <summary>
        /// Types keys at the end of the text as the box would take them.
        /// </summary>
        private class TypedBox : NumericTextBox
        {
            internal string Type(string keys)
            {
                foreach (char key in keys)
                {
                    KeyPressEventArgs e = new KeyPressEventArgs(key);
                    OnKeyPress(e);
                    if (!e.Handled)
                        Text += key;
                    // The caret is moved to the end after each key, so every key is judged as if
                    // typed after the text so far.
                    SelectionStart = Text.Length;
                }
                return Text;
            }
        }
    }
}
