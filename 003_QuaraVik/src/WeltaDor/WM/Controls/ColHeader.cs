using System.Collections;
using System.Windows.Forms;

namespace WeltaDor.WM.Controls
{
    /// <summary>
    /// One column of a CustomGrid: how its cells are edited, how their text is aligned and how wide
    /// the column is. A DropDown column picks its value from DropDownList.
    /// </summary>
    public class ColHeader
    {
        public enum ColumnTypeConstants
        {
            DropDown,
            Number
        }

        private string mName;
        private ColumnTypeConstants mColumnType;
        private HorizontalAlignment mAlignment;
        private int mWidth;
        private ArrayList mDropDownList;

        public ColHeader(string name, ColumnTypeConstants columnType, HorizontalAlignment alignment, int width)
        {
            mName = name;
            mColumnType = columnType;
            mAlignment = alignment;
            mWidth = width;
        }

        #region Properties
        public string Name
        {
            get
            {
                return mName;
            }
        }

        public ColumnTypeConstants ColumnType
        {
            get
            {
                return mColumnType;
            }
        }

        public HorizontalAlignment Alignment
        {
            get
            {
                return mAlignment;
            }
        }

        public int Width
        {
            get
            {
                return mWidth;
            }
        }

        /// <summary>
        /// OwnerDrawnListItem entries; picking one copies its Text and Tag to the row.
        /// </summary>
        public ArrayList DropDownList
        {
            get
            {
                return mDropDownList;
            }
            set
            {
                mDropDownList = value;
            }
        }
        #endregion
    }
}
