/*
 * Reads and writes QIF transaction data for DataRow-based records. The readers expect a header or
 * record joined into one string with '|' before each field tag, locate each tag with IndexOf, cut
 * the text up to the next '|', and report any parse failure as false instead of throwing. The
 * writers emit one tag per CRLF-terminated line and close each record with '^'. GetAccountGroup
 * maps the QIF type name to an account group id for both header readers.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Text;
using System.Windows.Forms;

namespace QuaraVik
{
    class QIFFormat
    {
        public QIFFormat()
        {
        }

        /// <summary>
        /// Matches typeName case-sensitively against the QIFAccountGroup names with underscores
        /// turned into spaces, and returns the matching position plus one as a DefaultAccountGroup,
        /// so the name at position 2 gives 3. With no match, including an empty typeName, the
        /// result is default(DefaultAccountGroup), the zero value.
        /// </summary>
        private static DefaultAccountGroup GetAccountGroup(string typeName)
        {
            DefaultAccountGroup acctGrpID = default(DefaultAccountGroup);
            Array Names = Enum.GetNames(typeof(QIFAccountGroup));
            Array qifTypeValues = Enum.GetValues(typeof(QIFAccountGroup));
            string qifTypeName = "";

            for (int i = 0; i < qifTypeValues.Length; i++)
            {
                qifTypeName = Names.GetValue(i).ToString().Replace("_", " ");
                if (qifTypeName.Equals(typeName))
                {
                    acctGrpID = (DefaultAccountGroup)(i + 1);
                    break;
                }
            }

            return acctGrpID;
        }

        /// <summary>
        /// Accepts a field when its first character is one of D, T, U, C, N, P or L. For an empty
        /// string detailTag stays empty, and IndexOf of an empty string returns 0, so empty input
        /// counts as valid; null input throws.
        /// </summary>
        public static bool IsValidQIFField(string columnValue)
        {
            string detailTag = "";
            string supportedTags = "|D|T|U|C|N|P|L|";

            if (columnValue.Length > 0)
            {
                detailTag = string.Format("|{0}|", columnValue.Substring(0, 1));
            }

            if (supportedTags.IndexOf(detailTag) < 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Takes everything after the first "!Type:" as the type name, so "!Type:Bank" gives
        /// "Bank". Without the marker the type stays empty and acctGrpID gets the default group;
        /// false comes back only when an exception is thrown.
        /// </summary>
        public static bool ReadTxnHeader(string headerInfo, ref int acctGrpID)
        {
            string headerdata = headerInfo;
            string type = "";
            int pos1 = 0;

            try
            {
                pos1 = headerdata.IndexOf("!Type:");

                if (pos1 >= 0)
                {
                    type = headerdata.Substring(pos1 + 6);
                }

                acctGrpID = (int) GetAccountGroup(type);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false unless the header contains "!Account". acctName is overwritten only when
        /// an "|N" field closed by '|' is found, while acctGrpID is always set.
        /// </summary>
        public static bool ReadTxnHeader(string headerInfo, ref string acctName, ref int acctGrpID)
        {
            string headerdata = headerInfo;
            string type = "";
            int pos1 = 0, pos2 = 0;

            try
            {
                pos1 = headerdata.IndexOf("!Account");

                if (pos1 < 0)
                {
                    return false;
                }

                pos1 = headerdata.IndexOf("|N");

                if (pos1 >= 0)
                {
                    pos2 = headerdata.IndexOf("|", pos1 + 2);
                }

                if (pos1 >= 0 && pos2 > 0)
                {
                    // For "!Account|NChecking|TBank|", pos1 is 8 and pos2 is 18, so Substring(10,
                    // 8) yields "Checking"; the "|T" lookup below cuts "Bank" the same way.
                    acctName = headerdata.Substring(pos1 + 2, pos2 - 2 - pos1);
                }

                pos1 = headerdata.IndexOf("|T");

                if (pos1 >= 0)
                {
                    pos2 = headerdata.IndexOf("|", pos1 + 2);
                }

                if (pos1 >= 0 && pos2 > 0)
                {
                    type = headerdata.Substring(pos1 + 2, pos2 - 2 - pos1);
                }
                else
                {
                    // Without a closed "|T" field, the type is everything after "!Type:|",
                    // including any later text.
                    pos1 = headerdata.IndexOf("!Type:|");

                    if (pos1 >= 0)
                    {
                        type = headerdata.Substring(pos1 + 7);
                    }
                }


                acctGrpID = (int) GetAccountGroup(type);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Fills TxnDate, PayeeName, TxnAmount and StatusID of row from one pipe-joined record. A
        /// missing date field, or a date or amount that Convert cannot parse under the current
        /// culture, ends in the catch and returns false. Columns are assigned in order, so row may
        /// already hold the new date when the amount fails.
        /// </summary>
        public static bool ReadTxnRecord(string detailInfo, ref DataRow row)
        {
            string detaildata = detailInfo;
            string txndate = "";
            string txnpayee = "";
            string txnamount = "";
            string txnstatus = "";
            int pos1 = 0, pos2 = 0;

            try
            {
                pos1 = detaildata.IndexOf("|D", 0);

                if (pos1 >= 0)
                {
                    pos2 = detaildata.IndexOf("|", pos1 + 2);
                }

                if (pos1 >= 0 && pos2 > 0)
                {
                    txndate = detaildata.Substring(pos1 + 2, pos2 - 2 - pos1);
                }
                else
                {
                    throw new Exception("Inavlid transaction");
                }

                pos1 = detaildata.IndexOf("|P");

                if (pos1 > 0)
                {
                    pos2 = detaildata.IndexOf("|", pos1 + 2);
                }

                if (pos1 > 0 && pos2 > 0)
                {
                    txnpayee = detaildata.Substring(pos1 + 2, pos2 - 2 - pos1);
                }

                pos1 = detaildata.IndexOf("|T");

                if (pos1 > 0)
                {
                    pos2 = detaildata.IndexOf("|", pos1 + 2);
                }

                if (pos1 > 0 && pos2 > 0)
                {
                    txnamount = detaildata.Substring(pos1 + 2, pos2 - 2 - pos1);
                }
                else
                {
                    // The U amount is used only when no closed T field exists; if neither is
                    // present, txnamount stays empty and Convert.ToDecimal throws, so the method
                    // returns false.
                    pos1 = detaildata.IndexOf("|U");

                    if (pos1 > 0)
                    {
                        pos2 = detaildata.IndexOf("|", pos1 + 2);
                    }

                    if (pos1 > 0 && pos2 > 0)
                    {
                        txnamount = detaildata.Substring(pos1 + 2, pos2 - 2 - pos1);
                    }
                }

                pos1 = detaildata.IndexOf("|C");

                if (pos1 > 0)
                {
                    pos2 = detaildata.IndexOf("|", pos1 + 2);
                }

                if (pos1 >= 0 && pos2 > 0)
                {
                    txnstatus = detaildata.Substring(pos1 + 2, pos2 - 2 - pos1);
                }

                // transaction date
                row["TxnDate"] = Convert.ToDateTime(txndate);

                // payee
                row["PayeeName"] = txnpayee;

                // transaction amount
                row["TxnAmount"] = Convert.ToDecimal(txnamount);

                // StatusID
                row["StatusID"] = Convert.ToInt16(string.Format("{0}",  txnstatus == "X" || txnstatus == "*" ? "1" : "0" ));
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Inverse of GetAccountGroup: the group id is cast straight to QIFAccountGroup, and underscores
        /// become spaces.
        /// </summary>
        public static string WriteTxnHeader(string acctName, int acctGrpID)
        {
            StringBuilder txtheader = new StringBuilder();
            QIFAccountGroup qifType = (QIFAccountGroup) acctGrpID;
            string txnType = qifType.ToString().Replace("_", " ");

            txtheader.Append(string.Format("!Type:{0}\r\n", txnType));

            return txtheader.ToString();
        }

        /// <summary>
        /// Emits one QIF record: a short-date D line, the amount on both T and U lines, and C with
        /// "*" when StatusID is 1, which ReadTxnRecord maps back to 1. N, P and L lines and the "^"
        /// terminator follow. A DBNull payee or category becomes empty, and for TxnRefNbr the
        /// ToString check also turns DBNull into an empty string.
        /// </summary>
        public static string WriteTxnRecord(DataRow row)
        {
            string txnpayee = System.DBNull.Value.Equals(row["PayeeName"]) ? "" : (string) row["PayeeName"];
            string txnrefno = row["TxnRefNbr"].ToString() == "" ? "" : (string) row["TxnRefNbr"];
            string catname = System.DBNull.Value.Equals(row["TxnCatName"]) ? "" : (string) row["TxnCatName"];
            string txnnotes = row["Notes"].ToString() == "" ? "" : (string) row["Notes"];
            Int16 txnstatus = Convert.ToInt16(row["StatusID"].ToString());

            StringBuilder txtdetail = new StringBuilder();

            // date
            txtdetail.Append(string.Format("D{0}\r\n", Convert.ToDateTime(row["TxnDate"]).ToString("d")));

            // amount
            txtdetail.Append(string.Format("T{0}\r\n", row["TxnAmount"]));
            txtdetail.Append(string.Format("U{0}\r\n", row["TxnAmount"]));

            // status
            txtdetail.Append(string.Format("C{0}\r\n", txnstatus == 1 ? "*" : ""));
            // reference number
            txtdetail.Append(string.Format("N{0}\r\n", txnrefno));
            // payee
            txtdetail.Append(string.Format("P{0}\r\n", txnpayee));
            // category/ account
            txtdetail.Append(string.Format("L{0}\r\n", catname));

            // separator
            txtdetail.Append("^\r\n");

            return txtdetail.ToString();
        }
    }
}
