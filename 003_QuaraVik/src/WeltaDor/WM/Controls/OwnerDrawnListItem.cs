/*
 * Holds an item's text, image index, tag and list of sub items for an owner-drawn list. The first
 * sub item mirrors Text: it is created the first time text is set and is only updated after that.
 * ToString returns the text.
 */
using System.Collections;

namespace WeltaDor.WM.Controls
{
	public class OwnerDrawnListItem
	{
		private ArrayList listSubItems;
		private object oTag;
		/// <summary>
		/// Text starts empty, and the parameterless constructor leaves SubItems empty until Text is
		/// assigned.
		/// </summary>
		private string text = "";
        /// <summary>
        /// -1 stands for an item with no image.
        /// </summary>
        private int imageIndex = -1;

		public OwnerDrawnListItem()
		{
			listSubItems = new ArrayList();
		}

        public OwnerDrawnListItem(string itemText)
        {
            listSubItems = new ArrayList();
            text = itemText;
            AddAsSubItem(itemText);
        }

        public OwnerDrawnListItem(string itemText, int image)
		{
			listSubItems = new ArrayList();
			text = itemText;
			AddAsSubItem(itemText);
            ImageIndex = image;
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
				// Each assignment also rewrites the first sub item, or creates it if the list is
				// empty.
				AddAsSubItem(text);
			}
		}

        public int ImageIndex
		{
			get
			{
                return imageIndex;
			}
			set
			{
                imageIndex = value;
			}
		}

		public object Tag
		{
			get
			{
				return this.oTag;
			}
			set
			{
				this.oTag = value;
			}
		}
        /// <summary>
        /// Returns the live list, so entries callers add appear after the mirrored text entry.
        /// </summary>
        public ArrayList SubItems
		{ 
			get
			{
				return listSubItems;
			}
		}


		public override string ToString()
		{
			return this.text;
		}

		/// <summary>
		/// Add a text value to the list as a sub item
		/// </summary>
		/// <param name="text"></param>
		private void AddAsSubItem(string text)
		{
			// Only the first sub item is ever created or changed here; any others are left as they
			// are.
			if ( listSubItems.Count == 0 )
			{
				listSubItems.Add( new ListSubItem(text) );
			}
			else
			{
				// Change the 1st item
				((ListSubItem)this.listSubItems[0]).Text = text;
			}
		}
	}
}
