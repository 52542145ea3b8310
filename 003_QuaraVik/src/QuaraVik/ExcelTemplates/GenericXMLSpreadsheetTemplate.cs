/*
 * Turns rows from a SqlCeDataReader, handed in as the container, into Excel XML Spreadsheet
 * (SpreadsheetML) text. Two report methods load a template file from the ExcelTemplates folder
 * under the application path and build one Row element per record. They then put the extract title
 * in place of every EXTRACT_TITLE placeholder and put the built rows in place of the
 * detail-records marker. GetTemplateOutput needs no template: it writes the whole workbook inline,
 * with a bold header row made from the reader's column names and cells typed by column type.
 * Callers set the container and the relevant setters, such as title, report type, broker flag or
 * worksheet name, before calling a Get method. Each method reads the reader forward to its end, so
 * one reader serves one call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlServerCe;

namespace QuaraVik.ExcelTemplates
{
    /// <summary>
    /// The reader is held as a plain object in the inherited _container and cast to SqlCeDataReader
    /// inside each Get method, so an object of the wrong type fails only when a method runs.
    /// </summary>
    public sealed class GenericXMLSpreadsheetTemplate : QuaraVik.Excel.AbstractTemplate
    {
        /// <summary>
        /// When true, the payment log leaves the registration location cell empty and never asks
        /// the reader for a RegLocCode column.
        /// </summary>
        private bool _IsBrokerClaim;
        /// <summary>
        /// Read only by GetTemplateOutput, where it becomes the Worksheet ss:Name attribute.
        /// </summary>
        private string _worksheetName = "Sheet 1";
        private string _OutputFormat = "FULL";
        /// <summary>
        /// Put in place of every EXTRACT_TITLE occurrence, because StringBuilder.Replace replaces
        /// all matches, in both template-based methods.
        /// </summary>
        private string _ExtractTitle = "";
        private string _SecType = "";
        private string _ExtractTemplate = "";
        private string _ExtractType = "";
        /// <summary>
        /// Compared case-sensitively: "JTSB" selects JTSB_Extract.xml, "ALL" adds the ExDate,
        /// SentDate and Status columns, and any other value, including the empty default, gives the
        /// 13-column layout with OutstandingClaims_Extract.xml.
        /// </summary>
        private string _OutstandingClaimsReportType = "";

        
        /// <summary>
        /// Leaves the container unset, so Container must be assigned before any Get method; a null
        /// container casts to a null reader and the first Read call throws NullReferenceException.
        /// </summary>
        public GenericXMLSpreadsheetTemplate()
        {
        }

        /// <summary>
        /// Only stores the reference; the cast to SqlCeDataReader is deferred to the Get methods.
        /// </summary>
        public GenericXMLSpreadsheetTemplate(object _container)
        {
            this._container = _container;
        }

        /// <summary>
        /// The setters below are write-only; each value reaches the output only through the field
        /// it sets.
        /// </summary>
        public string WorkSheetName
        {
            set { _worksheetName = value; }
        }

        public string OutputFormat
        {
            set { _OutputFormat = value; }
        }

        public string ExtractTemplate
        {
            set { _ExtractTemplate = value; }
        }

        public string ExtractTitle
        {
            set { _ExtractTitle = value; }
        }

        public string ExtractType
        {
            set { _ExtractType = value; }
        }

        public string OutstandingClaimsReportType
        {
            set { _OutstandingClaimsReportType = value; }
        }

        public string SecType
        {
            set { _SecType = value; }
        }

        public bool IsBrokerClaims
        {
            set { _IsBrokerClaim = value; }
        }


        /// <summary>
        /// Replaces the reader used by the next Get call; a reader already read to its end yields
        /// no rows.
        /// </summary>
        public override object Container
        {
            set { _container = value; }
        }

        /// <summary>
        /// Ampersands are replaced first so that the &amp; in the entities added by the later
        /// replacements is not escaped again, e.g. "A&lt;B &amp; C" becomes "A&amp;lt;B &amp;amp;
        /// C"; quotes are left alone because every value goes into element content.
        /// </summary>
        private static string XmlEscape(string value)
        {
            return value.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
        }


        /// <summary>
        /// Fills the PayToCustomer template with one row per record. Text values are XML-escaped,
        /// and Number cells receive the raw text, which is empty when the field is
        /// null.
        /// </summary>
        public string GetTemplateOutputPaymentLog()
        {
            SqlCeDataReader dr = (SqlCeDataReader)_container;

            // Counts the rows written, so that an empty result returns null instead of a template
            // with no detail rows.
            int count = 0;

            string AcctNbr = "";
            string RegLocCode = "";
            string Net = "";
            string Units = "";
            string CcyCode = "";
            string FXRate = "";
            string ActionTypeDesc = "";
            string FundSource = "";
            string Description = "";
            string SecCode = "";
            string Rate = "";
            string ExDate = "";
            string RecDate = "";
            string PayDate = "";
            string PaymentType = "";
            string ClmRefNbr = "";
            string Gross = "";
            string Tax = "";
        

            // Fills the columns that have no source field, so that each row keeps its full width.
            string strEmpty = "";

            StringBuilder sbTemplate = new StringBuilder();
            StringBuilder sbDetails = new StringBuilder();

            string templateFileName = "";

            // The template text is loaded before any row is read; the rows are built separately
            // and merged in after the loop.
            templateFileName = GlobalVariable.ApplicationPath + "\\ExcelTemplates\\PayToCustomer.xml";

            sbTemplate.Append(Common.ReadFile(templateFileName));           

                while (dr.Read())
                {
                    AcctNbr = Convert.IsDBNull(dr["AcctNbr"]) ? "" : dr["AcctNbr"].ToString().Trim();

                    // For broker claims the reader is not asked for RegLocCode, so a broker result
                    // set need not contain that column at all.
                    if (!_IsBrokerClaim)
                        RegLocCode = Convert.IsDBNull(dr["RegLocCode"]) ? "" : dr["RegLocCode"].ToString().Trim();
                    else

                        RegLocCode = "";

                    // Amounts are kept as the value's ToString text and later written as Number
                    // cells without escaping.
                    Net = Convert.IsDBNull(dr["Net"]) ? "" : dr["Net"].ToString().Trim();
                    Gross = Convert.IsDBNull(dr["Gross"]) ? "" : dr["Gross"].ToString().Trim();
                    Tax = Convert.IsDBNull(dr["Tax"]) ? "" : dr["Tax"].ToString().Trim();
                    Units = Convert.IsDBNull(dr["Units"]) ? "" : dr["Units"].ToString().Trim();
                    CcyCode = Convert.IsDBNull(dr["CcyCode"]) ? "" : dr["CcyCode"].ToString().Trim();
                    ActionTypeDesc = Convert.IsDBNull(dr["ActionTypeDesc"]) ? "" : dr["ActionTypeDesc"].ToString().Trim();

                    // The ClaimRefNbr column has no cell of its own; it reaches the sheet only
                    // through PaymentType below.
                    ClmRefNbr = Convert.IsDBNull(dr["ClaimRefNbr"]) ? "" : dr["ClaimRefNbr"].ToString().Trim();

                    FXRate = Convert.IsDBNull(dr["FxRate"]) ? "" : dr["FxRate"].ToString().Trim();
                    Description = Convert.IsDBNull(dr["Description"]) ? "" : dr["Description"].ToString().Trim();
                    FundSource = Convert.IsDBNull(dr["FundSource"]) ? "" : dr["FundSource"].ToString().Trim();
                    SecCode = Convert.IsDBNull(dr["SecCode"]) ? "" : dr["SecCode"].ToString().Trim();
                    Rate = Convert.IsDBNull(dr["Rate"]) ? "" : dr["Rate"].ToString().Trim();
                    ExDate = Convert.IsDBNull(dr["ExDate"]) ? "" : dr["ExDate"].ToString().Trim();

                    // Keeps only the text before the first space, so a value such as
                    // "01/02/2020 00:00:00 AM" becomes "01/02/2020". A value with no space is
                    // kept whole.
                    ExDate = ExDate.Equals("") ? "" : ExDate.Split(' ')[0];

                    RecDate = Convert.IsDBNull(dr["RecDate"]) ? "" : dr["RecDate"].ToString().Trim();

                    // Strips the time portion in the same way as ExDate.
                    RecDate = RecDate.Equals("") ? "" : RecDate.Split(' ')[0];

                    PayDate = Convert.IsDBNull(dr["PayDate"]) ? "" : dr["PayDate"].ToString().Trim();

                    // Strips the time portion in the same way as ExDate.
                    PayDate = PayDate.Equals("") ? "" : PayDate.Split(' ')[0];

                    // The payment type cell shows the claim reference, since both variables hold
                    // the same text.
                    PaymentType = ClmRefNbr;

                    // Cells are positional, with no ss:Index, so each row has 28 cells in the
                    // template's column order, and adding or removing one shifts every later
                    // column; every cell also carries the Print_Area named range.
                    sbDetails.Append("<Row>");
                    //this is %FundAccountNo
                    sbDetails.Append("<Cell><Data ss:Type=\"String\">" + XmlEscape(AcctNbr) + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                    //this is %FASecRegLocation
                    sbDetails.Append("<Cell><Data ss:Type=\"String\">" + XmlEscape(RegLocCode) + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                    //this is %Net
                    sbDetails.Append("<Cell><Data ss:Type=\"Number\">" + Net + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                    //this is %Units
                    sbDetails.Append("<Cell><Data ss:Type=\"Number\">" + Units + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                    //this is %CashCode
                    sbDetails.Append("<Cell><Data ss:Type=\"String\">" + strEmpty + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                    //this is %ExchRate
                    sbDetails.Append("<Cell><Data ss:Type=\"Number\">" + FXRate + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                    //this is %PaymentTo
                    sbDetails.Append("<Cell><Data ss:Type=\"String\">" + strEmpty + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                    //this is %TransactionType
                    sbDetails.Append("<Cell><Data ss:Type=\"String\">" + strEmpty + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                    //this is %Narrative
                    sbDetails.Append("<Cell><Data ss:Type=\"String\">" + XmlEscape(Description) + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                    //this is %MonthlyApexCategory
                    sbDetails.Append("<Cell><Data ss:Type=\"String\">" + strEmpty + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                    //this is %Cover_Details
                    sbDetails.Append("<Cell><Data ss:Type=\"String\">" + strEmpty + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                    //this is %FundSource
                    sbDetails.Append("<Cell><Data ss:Type=\"String\">" + XmlEscape(FundSource) + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                    //this is FK_SCNo
                    sbDetails.Append("<Cell><Data ss:Type=\"String\">" + strEmpty + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                    //this is %EventType
                    sbDetails.Append("<Cell><Data ss:Type=\"String\">" + strEmpty + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                    //this is %LocalAmount
                    sbDetails.Append("<Cell><Data ss:Type=\"String\">" + strEmpty + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                    //this is %SettCurrencyExchRate
                    sbDetails.Append("<Cell><Data ss:Type=\"String\">" + strEmpty + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                    //this is %FKPSym
                    sbDetails.Append("<Cell><Data ss:Type=\"String\">" + XmlEscape(SecCode) + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                    //this is %Rate
                    sbDetails.Append("<Cell><Data ss:Type=\"String\">" + XmlEscape(Rate) + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                    //this is %ExDate
                    sbDetails.Append("<Cell><Data ss:Type=\"String\">" + XmlEscape(ExDate) + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                    // Record date, cut to its date part above.
                    sbDetails.Append("<Cell><Data ss:Type=\"String\">" + XmlEscape(RecDate) + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                    // Payment date, cut to its date part above.
                    sbDetails.Append("<Cell><Data ss:Type=\"String\">" + XmlEscape(PayDate) + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                    //this is %PaymentType
                    sbDetails.Append("<Cell><Data ss:Type=\"String\">" + XmlEscape(PaymentType) + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                    // Four empty String cells pad the row so that Gross and Tax land in the last
                    // two of the 28 columns.
                    sbDetails.Append("<Cell><Data ss:Type=\"String\">" + strEmpty + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                    sbDetails.Append("<Cell><Data ss:Type=\"String\">" + strEmpty + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                    sbDetails.Append("<Cell><Data ss:Type=\"String\">" + strEmpty + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                    sbDetails.Append("<Cell><Data ss:Type=\"String\">" + strEmpty + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                    //this is %SecurityName3 or %Gross
                    sbDetails.Append("<Cell><Data ss:Type=\"Number\">" + Gross + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                    //this is %SecurityName4 or %Tax
                    sbDetails.Append("<Cell><Data ss:Type=\"Number\">" + Tax + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");

                    sbDetails.Append("</Row>");

                    // Incremented once per appended Row, after its closing tag.
                    count = count + 1;


                }

                // A reader with no rows returns null, not the template, so callers must check for
                // null before writing a file.
                if (count == 0)
                return null;

                sbTemplate.Replace("EXTRACT_TITLE", _ExtractTitle);
                // The marker must match the template text exactly; if it is absent, the Replace
                // does nothing and the rows built above are dropped from the result.
                sbTemplate.Replace("<!--INSERT DETAIL RECORDS HERE-->", sbDetails.ToString());

                return sbTemplate.ToString();
            }

        /// <summary>
        /// Unlike the payment log, this returns the filled template even when the reader has no
        /// rows, with an empty detail section.
        /// </summary>
        public string GetExtractForOutstandingClaims()
        {
            SqlCeDataReader dr = (SqlCeDataReader)_container;

            string SecCode = "";
            string SecDesc = "";
            string AcctNbr = "";
            string PfNbr = "";
            string CcyCode = "";
            string BrkGrpCode = "";
            string RecDate = "";
            string PayDate = "";
            string ExDate = "";
            string Units = "";
            string Rate = "";
            string Gross = "";
            string Tax = "";
            string Net = "";
            string Aging = "";
            string Status = "";
            string SentDate = "";
            StringBuilder sbTemplate = new StringBuilder();
            StringBuilder sbDetails = new StringBuilder();

            string templateFileName = "";
            
            // Only an exact "JTSB" selects the JTSB template; "ALL" and every other value use the
            // general outstanding-claims template.
            if(_OutstandingClaimsReportType.Equals("JTSB"))
                templateFileName = GlobalVariable.ApplicationPath + "\\ExcelTemplates\\JTSB_Extract.xml";
            else
                templateFileName = GlobalVariable.ApplicationPath + "\\ExcelTemplates\\OutstandingClaims_Extract.xml";

            sbTemplate.Append(Common.ReadFile(templateFileName));           
            
            while (dr.Read())
            {
                SecCode = Convert.IsDBNull(dr["SecCode"]) ? "" : dr["SecCode"].ToString().Trim();
                SecDesc = Convert.IsDBNull(dr["SecurityDesc"]) ? "" : dr["SecurityDesc"].ToString().Trim();
                AcctNbr = Convert.IsDBNull(dr["AcctNbr"]) ? "" : dr["AcctNbr"].ToString().Trim();

                PfNbr = Convert.IsDBNull(dr["PfNbr"]) ? "" : dr["PfNbr"].ToString().Trim();

                // Joins account and portfolio with a dot, e.g. "12345" and "01" give "12345.01";
                // if both are null the cell shows just ".".
                AcctNbr = AcctNbr + "." + PfNbr;


                CcyCode = Convert.IsDBNull(dr["CcyCode"]) ? "" : dr["CcyCode"].ToString().Trim();

                BrkGrpCode = Convert.IsDBNull(dr["BrkGrpCode"]) ? "" : dr["BrkGrpCode"].ToString().Trim();

                // Dates are parsed and reformatted, not cut as text, e.g. 1 February 2020 gives
                // "02/01/2020"; the / in the format string becomes the current culture's date
                // separator, and a null date gives an empty cell.
                RecDate = Convert.IsDBNull(dr["RecDate"]) ? "" : Convert.ToDateTime(dr["RecDate"]).ToString("MM/dd/yyyy");
                PayDate = Convert.IsDBNull(dr["PayDate"]) ? "" : Convert.ToDateTime(dr["PayDate"]).ToString("MM/dd/yyyy");
                ExDate = Convert.IsDBNull(dr["ExDate"]) ? "" : Convert.ToDateTime(dr["ExDate"]).ToString("MM/dd/yyyy");

                Units = Convert.IsDBNull(dr["Units"]) ? "" : dr["Units"].ToString().Trim();
                Rate = Convert.IsDBNull(dr["Rate"]) ? "" : dr["Rate"].ToString().Trim();
                Gross = Convert.IsDBNull(dr["Gross"]) ? "" : dr["Gross"].ToString().Trim();
                Tax = Convert.IsDBNull(dr["Tax"]) ? "" : dr["Tax"].ToString().Trim();
                Net = Convert.IsDBNull(dr["Net"]) ? "" : dr["Net"].ToString().Trim();
                Aging = Convert.IsDBNull(dr["Aging"]) ? "" : dr["Aging"].ToString().Trim();
                // SentDate is trimmed text and keeps any time part, unlike the three dates
                // reformatted above.
                SentDate = Convert.IsDBNull(dr["SentDate"]) ? "" : dr["SentDate"].ToString().Trim();
                Status = Convert.IsDBNull(dr["Status"]) ? "" : dr["Status"].ToString().Trim(); 

                // The SecCode to PayDate cells are the same for every report type; which optional
                // columns follow depends on _OutstandingClaimsReportType.
                sbDetails.Append("<Row>");
                //this is %Valor
                sbDetails.Append("<Cell><Data ss:Type=\"String\">" + XmlEscape(SecCode) + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                //this is %Security Name
                sbDetails.Append("<Cell><Data ss:Type=\"String\">" + XmlEscape(SecDesc) + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                //this is %AccountNo
                sbDetails.Append("<Cell><Data ss:Type=\"String\">" + XmlEscape(AcctNbr) + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                //this is %PaymentCcy
                sbDetails.Append("<Cell><Data ss:Type=\"String\">" + XmlEscape(CcyCode) + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                //this is %FundCompanyCode
                sbDetails.Append("<Cell><Data ss:Type=\"String\">" + XmlEscape(BrkGrpCode) + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                //this is %RecDate
                sbDetails.Append("<Cell><Data ss:Type=\"String\">" + RecDate + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                //this is %PayDate
                sbDetails.Append("<Cell><Data ss:Type=\"String\">" + PayDate + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");

                // With "ALL", ExDate is the eighth cell; otherwise Units is, so "ALL" rows have 16
                // cells and all other rows 13.
                if (_OutstandingClaimsReportType.Equals("ALL"))
                {
                    //this is %ExDtae
                    sbDetails.Append("<Cell><Data ss:Type=\"String\">" + ExDate + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
               }

                //this is %Units
                sbDetails.Append("<Cell><Data ss:Type=\"Number\">" + Units + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                //this is %Rate
                sbDetails.Append("<Cell><Data ss:Type=\"Number\">" + Rate + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                //this is %GrossLocCcy
                sbDetails.Append("<Cell><Data ss:Type=\"Number\">" + Gross + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                //this is %AmountNoTax_BasCcy
                sbDetails.Append("<Cell><Data ss:Type=\"Number\">" + Tax + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                //this is %NetAmountLocCcy
                sbDetails.Append("<Cell><Data ss:Type=\"Number\">" + Net + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
                //this is %Aging
                sbDetails.Append("<Cell><Data ss:Type=\"Number\">" + Aging + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");

                // SentDate follows Aging, and Status comes last, only in "ALL" rows, which matches
                // the wider template column layout.
                if (_OutstandingClaimsReportType.Equals("ALL"))
                {
                    //this is %SEND_DATE
                    sbDetails.Append("<Cell><Data ss:Type=\"String\">" + XmlEscape(SentDate) + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
               }

                if (_OutstandingClaimsReportType.Equals("ALL"))
                {
                    //this is %Status
                    sbDetails.Append("<Cell><Data ss:Type=\"String\">" + XmlEscape(Status) + "</Data><NamedCell ss:Name=\"Print_Area\"/></Cell>");
               }
                sbDetails.Append("</Row>");


            }

            // Done after the loop, so the title and rows are put into the template text only once.
            sbTemplate.Replace("EXTRACT_TITLE", _ExtractTitle);
            sbTemplate.Replace("<!--INSERT DETAIL RECORDS HERE-->", sbDetails.ToString());

            return sbTemplate.ToString();
        }
        

        /// <summary>
        /// Writes any result set as a sheet without a template: one bold header row of uppercased
        /// column names, then one row per record. It returns null when the reader has no rows.
        /// </summary>
        public override string GetTemplateOutput()
        {
            SqlCeDataReader dr = (SqlCeDataReader)_container;

            // This first Read both checks for rows and positions the reader on row one, which is
            // written out before the main loop. A failure here is rethrown as a plain Exception
            // with the same message.
            try
            {
                if (!dr.Read())
                    return null;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            StringBuilder sbTemplate = new StringBuilder();

            // Fixed workbook preamble: namespaces, unprotected structure and windows, a default
            // style and the bold style s21, which is used only for the header cells.
            sbTemplate.Append("<?xml version=\"1.0\"?>");
            sbTemplate.Append("<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\"");
            sbTemplate.Append("\txmlns:o=\"urn:schemas-microsoft-com:office:office\"");
            sbTemplate.Append("\txmlns:x=\"urn:schemas-microsoft-com:office:excel\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:html=\"http://www.w3.org/TR/REC-html40\">");
            sbTemplate.Append("<ExcelWorkbook xmlns=\"urn:schemas-microsoft-com:office:excel\">");
            sbTemplate.Append("<ProtectStructure>False</ProtectStructure>");
            sbTemplate.Append("<ProtectWindows>False</ProtectWindows>");
            sbTemplate.Append("</ExcelWorkbook>");
            sbTemplate.Append("<Styles>");
            sbTemplate.Append("<Style ss:ID=\"Default\" ss:Name=\"Normal\">");
            sbTemplate.Append("<Alignment ss:Vertical=\"Bottom\"/>");
            sbTemplate.Append("<Borders/>");
            sbTemplate.Append("<Font/>");
            sbTemplate.Append("<Interior/>");
            sbTemplate.Append("<NumberFormat/>");
            sbTemplate.Append("<Protection/>");
            sbTemplate.Append("</Style>");
            sbTemplate.Append("<Style ss:ID=\"s21\">");
            sbTemplate.Append("<Font x:Family=\"Swiss\" ss:Bold=\"1\"/>");
            sbTemplate.Append("</Style>");
            sbTemplate.Append("</Styles>");
            sbTemplate.Append("<Worksheet ss:Name=\"" + _worksheetName + "\">");
            // Cells in the rows below carry no ss:Index, so each row fills columns from the left.
            sbTemplate.Append("<Table x:FullColumns=\"1\" x:FullRows=\"1\">");
            
            //**APPEND HEADER**
            int FieldCount = dr.FieldCount;
            // Header text is the column name in upper case, e.g. "AcctNbr" becomes "ACCTNBR".
            sbTemplate.Append("<Row>");
            for (int i = 0; i < FieldCount; i++)
            {
                sbTemplate.Append("<Cell ss:StyleID=\"s21\"><Data ss:Type=\"String\">" + dr.GetName(i).ToUpper() + "</Data></Cell>");
            }
            sbTemplate.Append("</Row>");

            // Reset for every cell by the switch below, so no value carries over between columns.
            string ColType = null;

            //**APPEND ROW**
            //first append the row already read by the initial datareader.read
            sbTemplate.Append("<Row>");
            // Writes the row that the Read in the try block already consumed; the while loop below
            // starts from the next row, so without this block the first record would be missing.
            for (int i = 0; i < FieldCount; i++)
            {
                // Only the listed integer and floating-point CLR types become Number cells;
                // DateTime, Boolean, string and all other types become String cells.
                string sFieldDataType = dr.GetFieldType(i).ToString();
                switch (sFieldDataType)
                {
                    case "System.Int16":
                    case "System.Int32":
                    case "System.Int64":
                    case "System.Decimal":
                    case "System.Double":
                    case "System.Single":
                    case "System.UInt16":
                    case "System.UInt32":
                    case "System.UInt64":
                        ColType = "Number";
                        break;
                    default:
                        ColType = "String";
                        break;
                }
                // A DBNull value gives an empty Data element. Other values are trimmed and
                // XML-escaped, numbers included.
                sbTemplate.Append("<Cell><Data ss:Type=\"" + ColType + "\">"
                + (Convert.IsDBNull(dr[i]) ? "" : XmlEscape(dr[i].ToString().Trim())) + "</Data></Cell>");
            }
            sbTemplate.Append("</Row>");
            
            //then continue the datareader without reset.
            while (dr.Read())
            {
                sbTemplate.Append("<Row>");
                // Uses the same column-type mapping as the first row, so every row shares one cell
                // type per column.
                for (int i = 0; i < FieldCount; i++)
                {
                    string sFieldDataType = dr.GetFieldType(i).ToString();
                    switch (sFieldDataType)
                    {
                        case "System.Int16":
                        case "System.Int32":
                        case "System.Int64":
                        case "System.Decimal":
                        case "System.Double":
                        case "System.Single":
                        case "System.UInt16":
                        case "System.UInt32":
                        case "System.UInt64":
                            ColType = "Number";
                            break;
                        default:
                            ColType = "String";
                            break;
                    }
                    sbTemplate.Append("<Cell><Data ss:Type=\"" + ColType + "\">"
                    + (Convert.IsDBNull(dr[i]) ? "" : XmlEscape(dr[i].ToString().Trim())) + "</Data></Cell>");
                }
                sbTemplate.Append("</Row>");
            }

            // The closing tags balance the Table, Worksheet and Workbook opened above, so the
            // result is a complete single-sheet workbook.
            sbTemplate.Append("</Table>");
            sbTemplate.Append("<WorksheetOptions xmlns=\"urn:schemas-microsoft-com:office:excel\">");
            sbTemplate.Append("<Selected/>");
            sbTemplate.Append("<ProtectObjects>False</ProtectObjects>");
            sbTemplate.Append("<ProtectScenarios>False</ProtectScenarios>");
            sbTemplate.Append("</WorksheetOptions>");
            sbTemplate.Append("</Worksheet>");
            sbTemplate.Append("</Workbook>");

            return sbTemplate.ToString();
        }
    }
}
