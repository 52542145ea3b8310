/*
 * Joins a TextBox and a 29-pixel ComboBox on its right edge into one editable list control.
 * Letters typed in the text box are completed from the combo items by FindItem, which selects the
 * matching item. The _ChangeFromCode flag stops those code-made index changes from copying combo
 * text back over the typed text. Focus is routed to the text box. Arrow keys step through items or
 * move to the next or previous control, and Return hands focus to the combo and injects a Return
 * key press. Text and selection changes are re-raised as this control's own events.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using QuaraVik;

namespace WeltaDor.WM.Controls
{
    public class EditableComboBox : UserControl
    {
        /// <summary>
        /// Set only around SelectedIndex changes made here, so comboBox1_SelectedIndexChanged
        /// leaves the text box alone during them.
        /// </summary>
        private bool _ChangeFromCode;
        private TextBox textBox1;
        private ComboBox comboBox1;
        public event EventHandler SelectedIndexChanged;
        /// <summary>
        /// Declared with the same name as Control.TextChanged and hides it; OnTextChanged raises
        /// only this event.
        /// </summary>
        public event EventHandler TextChanged;
        public EditableComboBox()
        {
            InitializeComponent();

            comboBox1 = new ComboBox();
            // The combo is 29 pixels wide at the right edge, so a width of 150 puts it at x 121;
            // OnResize recomputes this layout.
            comboBox1.Bounds = new Rectangle(this.Width - 29, 0, 29, this.Height);
            comboBox1.SelectedIndexChanged += new EventHandler(comboBox1_SelectedIndexChanged);
            comboBox1.GotFocus += new EventHandler(comboBox1_GotFocus);
            comboBox1.KeyDown += new KeyEventHandler(comboBox1_KeyDown);
            comboBox1.TabStop = false;

            textBox1 = new TextBox();

            textBox1.Bounds = new Rectangle(0, 0, this.Width - comboBox1.Left, this.Height);
            textBox1.KeyDown += new KeyEventHandler(textBox1_KeyDown);
            textBox1.KeyPress += new KeyPressEventHandler(textBox1_KeyPress);
            textBox1.TextChanged += new EventHandler(textBox1_TextChanged);
            textBox1.GotFocus += new EventHandler(textBox1_GotFocus);
            textBox1.LostFocus += new EventHandler(textBox1_LostFocus);


            textBox1.Parent = this;
            comboBox1.Parent = this;
        }

        void comboBox1_KeyDown(object sender, KeyEventArgs e)
        {
                // Up and Down on the combo move focus to the previous or next control instead of
                // changing items, and Handled keeps the combo from acting on them.
                switch (e.KeyCode)
                {
                    case Keys.Down:
                        TopLevelControl.SelectNextControl(this, true, true, true, true);
                        e.Handled = true;
                        break;
                    case Keys.Up:
                        TopLevelControl.SelectNextControl(this, false, true, true, true);
                        e.Handled = true;
                        break;
                }
        }

        void textBox1_LostFocus(object sender, EventArgs e)
        {
            // Forwards text box focus changes to this control, so OnGotFocus selects all the text
            // each time the text box gains focus.
            this.OnLostFocus(e);
        }

        void textBox1_GotFocus(object sender, EventArgs e)
        {
            this.OnGotFocus(e);
        }

        void comboBox1_GotFocus(object sender, EventArgs e)
        {
        }

        void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Item text is copied into the text box only when the user changed the selection;
            // SelectedIndexChanged is raised in both cases.
            if (!_ChangeFromCode)
            {
                textBox1.Text = comboBox1.Text;
            }
            this.OnSelectedIndexChanged(EventArgs.Empty);
        }


        void textBox1_TextChanged(object sender, EventArgs e)
        {
            // Clearing the text also clears the combo selection, under the flag so the empty text
            // is not overwritten.
            if (textBox1.Text.Length == 0)
            {
                _ChangeFromCode = true;
                comboBox1.SelectedIndex = -1;
                _ChangeFromCode = false;

            }
            this.OnTextChanged(e);
        }

        /// <summary>
        /// Completes the text from the first item that starts with the text before the caret plus
        /// the typed character, ignoring case. The search starts at the selected item unless all
        /// text is selected or nothing is selected. With "Ba", the caret at 2, 'n' typed and an
        /// item "Banana", the text becomes "Banana", the caret goes to 3 and "ana" is left
        /// selected. It returns false when no item matches.
        /// </summary>
        private bool FindItem(string text)
        {
            int i = 0;
            if (textBox1.SelectionLength != textBox1.Text.Length && comboBox1.SelectedIndex >= 0)
                i = comboBox1.SelectedIndex;
            while (i < comboBox1.Items.Count)
            {
                string strItem = comboBox1.Items[i].ToString();
                // check whether all selected text is deleted or a character typed
                // then, do the search including the typed character only
                string strTmp;
                strTmp = textBox1.Text.Substring(0,textBox1.SelectionStart);
                if (strTmp.Length == 0)
                    strTmp = text.ToUpper(); 
                else
                    strTmp += text;

                if (strItem.StartsWith(strTmp, StringComparison.CurrentCultureIgnoreCase))
                {
                    int selStart = textBox1.SelectionStart;
                    // The typed prefix keeps the user's case and the rest takes the item's case.
                    textBox1.Text = strTmp + strItem.Substring(strTmp.Length);
                    textBox1.SelectionStart = selStart + text.Length;
                    textBox1.SelectionLength = textBox1.Text.Length;
                    // mark the change from code, to prevent mirroring in SelectedIndexChanged event
                    _ChangeFromCode = true;
                    comboBox1.SelectedIndex = i;
                    _ChangeFromCode = false;
                    return true;
                }
                i++;
            }
            return false;
        }

        private void textBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            int nStart, nLen;
            char key = e.KeyChar;
            
            // Backspace and Escape pass through untouched, and only letters and spaces are offered
            // for completion.
            switch(key)
            {
                case (char)Keys.Back:
                case (char)Keys.Escape:
                    break;
                default:
                    if (Char.IsLetter(e.KeyChar) || e.KeyChar == ' ')
                    {
                        nStart = textBox1.SelectionStart;
                        nLen = textBox1.SelectedText.Length;
                        // Completion is tried when the caret is at the start with no selection or
                        // no text, when it is past the start with a selection or a space is typed,
                        // or when all text is selected; typing 'a' at the end of unselected "Ban"
                        // inserts it normally.
                        if ((nStart == 0 && (nLen == 0 || textBox1.Text.Length == 0)) ||
                            (nStart > 0 && (nLen != 0 || e.KeyChar == ' ')) 
                            || textBox1.Text.Length ==  nLen)
                        {
                            // The key is consumed only when FindItem wrote the completed text;
                            // otherwise the character is inserted as typed.
                            if (FindItem(e.KeyChar.ToString()) == true)
                                e.Handled = true;
                        }
                    }
                    break;
            }
        }

        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyData)
            {
                case Keys.Return:
                    // Focus moves to the combo and a Return press and release are injected so the
                    // combo receives the key; fewer than 2 injected events throws with the last
                    // Win32 error code.
                    comboBox1.Focus();
                    WinCE.KEYBOARDINPUT[] KI = new WinCE.KEYBOARDINPUT[2];
                    KI[0].type = KI[1].type = WinCE.INPUT_KEYBOARD;
                    KI[0].wVk = KI[1].wVk = (ushort)Keys.Return;
                    KI[1].dwFlags = WinCE.KEYEVENTF_KEYUP;
                    uint Result = WinCE.SendInput(2, KI, 28);
                    if (Result != 2)
                    {
                        int error = Marshal.GetLastWin32Error();
                        throw new Exception(String.Format("SendInput() returned {0}.", error));
                    }
                    break;
                case Keys.Right:
                    // At the end of the text, Right moves to the next item, whose text the index
                    // handler copies in, then puts the caret at the end. On the last item the key
                    // moves the caret as usual.
                    if (textBox1.SelectionStart == textBox1.Text.Length)
                    {
                        if (comboBox1.SelectedIndex < comboBox1.Items.Count - 1)
                        {
                            comboBox1.SelectedIndex++;
                            textBox1.SelectionStart = textBox1.Text.Length;
                            e.Handled = true;
                            return;
                        }
                    }
                    break;
                case Keys.Left:
                    // At the start of the text, Left moves the combo to an earlier item and
                    // consumes the key when the index is above 1, for example from 3 to 2.
                    if (textBox1.SelectionStart == 0)
                    {
                        if (comboBox1.SelectedIndex > 1)
                        {
                            comboBox1.SelectedIndex--;

                            e.Handled = true;
                            return;
                        }
                    }
                    break;
                case Keys.Down:
                    {
                        TopLevelControl.SelectNextControl(this, true, true, true, true);
                        return;
                    }
                case Keys.Up:
                    {
                        TopLevelControl.SelectNextControl(this, false, true, true, true);
                        break;
                    }
             }
        }

        public override string Text
        {
            get
            {
                return textBox1.Text;
            }
            set
            {
                textBox1.Text = value;
            }
        }


        public override Font Font
        {
            get
            {
                return textBox1.Font;
            }
            set
            {
                textBox1.Font = value;
                comboBox1.Font = value;
            }
        }

        /// <summary>
        /// The combo index counts only while the typed text still equals the combo text, ignoring
        /// case; after editing "Banana" to "Bana" this returns -1.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                if (textBox1.Text.ToLower().Equals(comboBox1.Text.ToLower()))
                    return comboBox1.SelectedIndex;
                else
                    return -1;
            }
            set
            {
                // Accepts -1 to Count-1 and throws otherwise; a user-side change then copies the
                // item text into the text box.
                if (value < -1 || value >= comboBox1.Items.Count)
                    throw new Exception("Invalid index!");
                comboBox1.SelectedIndex = value;
            }
        }
        public object SelectedItem
        {
            get
            {
                return comboBox1.SelectedItem;
            }
            set
            {
                try
                {
                    comboBox1.SelectedItem = value;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

        }
        public ComboBox.ObjectCollection Items
        {
            get
            {
                // Returns the combo's own collection, which is what FindItem and GetSelectedIndex
                // search.
                return comboBox1.Items;
            }
        }

        public ComboBox ComboBox
        {
            get
            {
                return comboBox1;
            }
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        protected override void OnResize(EventArgs e)
        {
            // The combo takes the rightmost 29 pixels and the text box the rest, so a width of 150
            // gives a text box 121 wide.
            comboBox1.Bounds = new Rectangle(this.Width - 29, 0, 29, this.Height);
            textBox1.Bounds = new Rectangle(0, 0, this.Width - comboBox1.Width, this.Height);
            base.OnResize(e);
        }

        protected virtual void OnSelectedIndexChanged(EventArgs e)
        {
            if (SelectedIndexChanged != null)
            {
                SelectedIndexChanged(this, e);
            }
        }

        /// <summary>
        /// OnTextChanged
        /// </summary>
        /// <param name="e">EventArgs e</param>
        protected override void OnTextChanged(EventArgs e)
        {
            if (TextChanged != null)
            {
                TextChanged(this, e);
            }
        }

        /// <summary>
        /// OnGotFocus
        /// </summary>
        /// <param name="e">EventArgs e</param>
        protected override void OnGotFocus(EventArgs e)
        {
            // Focus always goes to the text box with all its text selected, so typing replaces it
            // and FindItem searches from the first item.
            textBox1.Focus();
            textBox1.SelectAll();
            base.OnGotFocus(e);
        }
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
        }
        
        #region OwnerDrawn Members
        /// <summary>
        /// Returns the first item whose Text contains the given text when partialTextOk is true, or
        /// equals it otherwise, ignoring case in both cases. With items "Apple" and "Pineapple" and
        /// the text "apple", a partial search returns 0. Items are cast to ListItem, and any
        /// exception, such as a failed cast, ends the search with -1.
        /// </summary>
        public int GetSelectedIndex(string text, bool partialTextOk)
		{
			int selectedIndex = -1;
			try
			{
				for (int i=0; i<comboBox1.Items.Count; i++)
				{
                    ListItem item = (ListItem)comboBox1.Items[i];
                    if (partialTextOk)
                    {
                        if (item.Text.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0)
                        {
                            selectedIndex = i;
                            break;
                        }
                    }
                    else
                    {
                        if (item.Text.Equals(text, StringComparison.CurrentCultureIgnoreCase))
                        {
                            selectedIndex = i;
                            break;
                        }
                    }
				}
			}
			catch
			{
				return selectedIndex;
			}
			return selectedIndex;
		}

        /// <summary>
        /// Matches items by Value.Equals; a null Value or an item that is not a ListItem ends the
        /// search with -1.
        /// </summary>
        public int GetSelectedIndex(object value)
        {
            int selectedIndex = -1;

            try
            {
                for (int i = 0; i < comboBox1.Items.Count; i++)
                {
                    ListItem item = (ListItem)comboBox1.Items[i];
                    if (item.Value.Equals(value))
                    {
                        selectedIndex = i;
                        break;
                    }
                }
            }
            catch
            {
                return selectedIndex;
            }

            return selectedIndex;
        }
        #endregion

    }
}
