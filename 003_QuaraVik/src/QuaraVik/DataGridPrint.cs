using System;
using System.Text;
using System.Windows.Forms;

namespace QuaraVik
{
    class DataGridPrint
    {
        #region Properties & Variable Declarations

        /// <summary>
        /// _AssemblyTitle and _copyrights are set once by the constructor and become the two footer
        /// lines written by GenerateHTML.
        /// </summary>
        string _reportTitle, _AssemblyTitle, _companyName, _copyrights;

        #endregion

        #region Constructors
        public DataGridPrint()
        {
            // The about form is created only to read the three assembly values and is disposed as
            // soon as they are copied.
            using (frmAbout ab =new frmAbout())
            {
                _AssemblyTitle = ab.AssemblyTitle;
                _companyName = ab.AssemblyCompany;
                _copyrights = ab.AssemblyCopyright;
            }
        }

        #endregion


        #region Local Methods
        /// <summary>
        /// Produces a TH header cell with the column's header text, adding align="right" when the
        /// column's default alignment is any Right variant; otherwise no attribute is written.
        /// </summary>
        private string GetTDString(DataGridViewColumn dataColumn)
        {
            string tdBuilder = "";
            string alignment = "";
            try
            {
                // The enum name is upper-cased and searched, so TopRight, MiddleRight and
                // BottomRight all become "...RIGHT" and match.
                string align = dataColumn.DefaultCellStyle.Alignment.ToString().ToUpper();
                if (align.IndexOf("RIGHT") >= 0)
                {
                    alignment += "align=\"right\"";
                }
            }
            finally
            {
                tdBuilder = string.Format("<TH {0}>{1}</TH>\r\n", alignment, dataColumn.HeaderText);
            }
            return tdBuilder;
        }

        /// <summary>
        /// Produces a TD cell for one row and column: the value text, an align attribute, and a
        /// Style attribute built from the cell's fore color and the first font found.
        /// </summary>
        private string GetTDString(DataGridViewRow dataRow, DataGridViewColumn dataColumn)
        {
            string tdBuilder = "";
            string styleString = "";
            string alignment = "";
            string dbValue = "", align = "";
            try
            {
                // ValueType gives the full type name, e.g. "System.Boolean", which picks the
                // formatting branch below.
                dbValue = dataRow.Cells[dataColumn.Name].ValueType.ToString();

                switch (dbValue)
                {
                    case "System.Boolean":
                        // Check box columns print as "Yes" or "No" rather than the formatted
                        // True/False value. Any other formatted value (such as a check state or
                        // text) prints as its text.
                        object formattedValue = dataRow.Cells[dataColumn.Name].FormattedValue;
                        if (formattedValue is bool)
                            dbValue = (bool)formattedValue ? "Yes" : "No";
                        else
                            dbValue = Convert.ToString(formattedValue);
                        break;

                    default:
                        dbValue = dataRow.Cells[dataColumn.Name].FormattedValue.ToString();
                        break;
                }
                // Encoding makes characters such as < and & in cell text show as text instead of
                // being read as markup.
                dbValue = System.Web.HttpUtility.HtmlEncode(dbValue);

                //Get the Alignment
                if (dataRow.Cells[dataColumn.Name].Style.Alignment != DataGridViewContentAlignment.NotSet)
                    align = dataRow.Cells[dataColumn.Name].Style.Alignment.ToString().ToUpper();
                else if (dataColumn.DefaultCellStyle.Alignment != DataGridViewContentAlignment.NotSet)
                    align = dataColumn.DefaultCellStyle.Alignment.ToString().ToUpper();

                // align holds the cell's own alignment if set, else the column default, else stays
                // empty. For example, MiddleCenter becomes "MIDDLECENTER" and yields
                // align="center", while an empty align adds no attribute.
                if (align.IndexOf("RIGHT") >= 0)
                {
                    alignment += "align=\"right\"";
                }
                else if (align.IndexOf("CENTER") >= 0)
                {
                    alignment += "align=\"center\"";
                }

                //Get Forecolor
                System.Drawing.Color foreColor = dataRow.Cells[dataColumn.Name].Style.ForeColor;

                // Only the cell's own style color is checked; an unset color is Empty and adds no
                // color rule. A set color is written by its known-color name, e.g. "color:Red; ".
                if (!foreColor.IsEmpty)
                {
                    styleString += string.Format("color:{0}; ", dataRow.Cells[dataColumn.Name].Style.ForeColor.ToKnownColor());
                }

                //Get Font Info
                System.Drawing.Font font = null;
                // Fonts are taken in order: row default style, then cell style, then column
                // default. The first non-null one wins, even if a later one is more specific.
                if (dataRow.DefaultCellStyle.Font != null)
                {
                    font = dataRow.DefaultCellStyle.Font;
                }
                else if (dataRow.Cells[dataColumn.Name].Style.Font != null)
                {
                    font = dataRow.Cells[dataColumn.Name].Style.Font;
                }
                else if (dataColumn.DefaultCellStyle.Font != null)
                {
                    font = dataColumn.DefaultCellStyle.Font;
                }

                if (font != null)
                {
                    if (font.Bold)
                        styleString += string.Format("font-weight:bold; ");
                    if (font.Italic)
                        styleString += string.Format("font-style:italic; ");
                    string TextDecoration = string.Empty;
                    // Underline plus strikeout gives "underline line-through". Strikeout alone
                    // gives " line-through" with a leading space.
                    if (font.Underline)
                        TextDecoration = "underline";
                    if (font.Strikeout)
                        TextDecoration += " line-through";
                    if (TextDecoration.Length > 0)
                        styleString += string.Format("text-decoration:{0};", TextDecoration);
                }

                if (styleString.Length > 0)
                {
                    // With no rules collected, styleString stays empty and the TD gets no Style
                    // attribute.
                    styleString = string.Format("Style=\"{0}\"", styleString);
                }
            }
            finally
            {
                //attach tag before and after
                tdBuilder = string.Format("<TD {0}{1}>{2}</TD>\r\n", alignment,styleString, dbValue);
            }
            // A right-aligned plain cell comes out as <TD align="right">12.50</TD>. A cell with no
            // alignment or style comes out as <TD >text</TD>.
            return tdBuilder;

        }

        #endregion

        #region Output Methods

        //Function to create the HTML String
        internal bool GenerateHTML(ref StringBuilder htmlData, DataGridView dataGrid, string reportTitle)
        {
            //collect and lay out all the data in HTML string "HTMLdata"
            htmlData = new StringBuilder();
            // htmlData was just replaced with a new builder, so anything the caller passed in is
            // discarded. On failure the caller's variable still holds the partial page plus the
            // footer.
            try
            {
                htmlData.Append("<HTML xmlns=\"http://www.w3.org/1999/xhtml\">\r\n\r\n");
                htmlData.Append("<HEAD>\r\n");
                htmlData.Append("<meta http-equiv=\"content-type\" content=\"text/html; charset=utf-8\">\r\n");
                htmlData.Append("<title>");
                htmlData.Append(string.Format("{0}", reportTitle));
                htmlData.Append("</title>\r\n");
                //Load CSS
                try
                {
                    // The stylesheet path is the application path followed by
                    // StyleSheets\Common.css. A failed read is swallowed, so the report is still
                    // produced without those styles.
                    htmlData.Append(QuaraVik.Common.ReadFile(string.Format("{0}StyleSheets\\Common.css", GlobalVariable.ApplicationPath)));
                }
                catch { }
                
                htmlData.Append("</HEAD>\r\n\r\n");
                htmlData.Append("<BODY class=\"WideDisplay\">\r\n");

                //Table for report title
                htmlData.Append("<TABLE class=\"ReportHeader\">\r\n\r\n");
                htmlData.Append("<TR>\r\n");
                htmlData.Append("<TD style=\"font-size:12pt; font-weight:bold\">");
                htmlData.Append(string.Format("{0}", reportTitle));
                htmlData.Append("</TD>\r\n");
                htmlData.Append("</TR>\r\n");
                htmlData.Append("<TR>\r\n");
                htmlData.Append("<TD>");
                // The print time uses the current culture's default date and time format.
                htmlData.Append(string.Format("Printed: {0}", DateTime.Now.ToString()));
                htmlData.Append("</TD>\r\n");
                htmlData.Append("</TR>\r\n");
                htmlData.Append("</TABLE>\r\n");
                htmlData.Append("<TR height=\"10\">\r\n");
                htmlData.Append("<TD>&nbsp;");
                htmlData.Append("</TD>\r\n");
                htmlData.Append("</TR>\r\n");

                //DataGrid contents
                htmlData.Append("<TABLE class=\"WideDataGrid\">\r\n\r\n");

                //Get header of column
                htmlData.Append("<TR class=\"HeaderItemStyle\" >\r\n");
                // Header cells follow the Columns collection order and skip hidden columns.
                foreach (DataGridViewColumn dataColumn in dataGrid.Columns)
                {
                    if (dataColumn.Visible)
                        htmlData.Append(GetTDString(dataColumn));
                }
                htmlData.Append("</TR>\r\n\r\n");

                // The flag flips only when a row is written. The first visible row gets ItemStyle,
                // the second AlternatingItemStyle, and hidden rows do not break the striping.
                bool alternate = false;

                // Every row shown is exported, including the new-row placeholder when the grid
                // allows adding rows; hidden rows (such as unticked subtotals) are left out.
                foreach (DataGridViewRow dataRow in dataGrid.Rows)
                {
                    if (!dataRow.Visible)
                        continue;
                    htmlData.Append(string.Format("<TR class=\"{0}\" >\r\n", alternate ? "AlternatingItemStyle" : "ItemStyle"));

                    foreach (DataGridViewColumn dataColumn in dataGrid.Columns)
                    {
                        // The same Visible test as the header row keeps each data row's cell count
                        // equal to the header's.
                        if (dataColumn.Visible)
                            htmlData.Append(GetTDString(dataRow, dataColumn));
                    }
                    htmlData.Append("</TR>\r\n\r\n");
                    alternate = !alternate; //flip the row color each time
                }
                htmlData.Append("</TABLE>\r\n");
            }
            catch (Exception)
            {
                // The original exception is replaced by one carrying only this message, and its
                // inner details are not attached.
                throw (new Exception("Error in exporting to HTML."));
            }
            finally
            {
                //Report Footer
                htmlData.Append("<TABLE class=\"ReportFooter\">\r\n\r\n");
                // Because this runs in finally, the footer and closing BODY/HTML tags are appended
                // even when the grid export throws.
                htmlData.Append("<TR>\r\n");
                htmlData.Append("<TD>");
                htmlData.Append(string.Format("{0}", _AssemblyTitle));
                htmlData.Append("</TD>\r\n");
                htmlData.Append("</TR>\r\n");
                htmlData.Append("<TR>\r\n");
                htmlData.Append("<TD>");
                htmlData.Append(string.Format("{0}", _copyrights));
                htmlData.Append("</TD>\r\n");
                htmlData.Append("</TR>\r\n");
                htmlData.Append("</TABLE>\r\n");
                htmlData.Append("</BODY>\r\n");
                htmlData.Append("</HTML>\r\n");
            }
            // The method only returns true; any failure reaches the caller as the exception above
            // instead.
            return true;
        }

        #endregion

    }
}
