/*
 * Plain value records, one per kind of stored item: account groups, accounts, payees, scheduled
 * transfers, transaction categories, posted transactions, their splits and users. They hold fields
 * only, with no methods or validation, and dates travel as strings rather than DateTime. Being
 * structs, each assignment copies every field, and a default instance has 0 IDs, 0 amounts, false
 * flags and null strings.
 */
namespace QuaraVik.DataMgr
{
    internal struct AccountGroupRecord
    {
        internal int AcctGrpID;
        internal string AcctGrpName;
        internal int AcctBalType;
        internal string ModifiedDate;
    }

    /// <summary>
    /// Carries three separate decimal balances (opening, cleared and current), and nothing here
    /// keeps them consistent with one another.
    /// </summary>
    internal struct AccountRecord
    {
        internal int AcctID;
        internal string AcctNbr;
        internal string AcctName;
        internal string BankName;
        internal int AcctGrpID;
        internal decimal OpeningBal;
        internal decimal ClearedBal;
        internal decimal CurrentBal;
        internal string CcyCode;
        internal bool IncludeInTotal;
        internal string Phone;
        internal string Notes;
        internal string Icon;
        internal string ModifiedDate;
    }

    internal struct PayeeRecord
    {
        internal int PayeeID;
        internal string PayeeName;
        internal string Notes;
        internal string ModifiedDate;
    }

    /// <summary>
    /// Repeats the fields of TxnMasterRecord under Sch names and adds the schedule settings
    /// SchFrequency, SchNextDate, SchRepeatUntil and IsAutomatic.
    /// </summary>
    internal struct SchedTransferRecord
    {
        internal int SchID;
        internal int SchAcctID;
        internal string SchRefNbr;
        internal string SchDate;
        internal int SchTypeID;
        internal int SchPayeeID;
        internal decimal SchAmount;
        internal int PreviousTxnCatID;
        internal int TxnCatID;
        internal int StatusID;
        internal string Notes;
        internal bool IsChild;
        internal int SchFrequency;
        internal string SchNextDate;
        internal int SchRepeatUntil;
        internal bool IsAutomatic;
        internal string ModifiedDate;
    }

    internal struct TxnCategoryRecord
    {
        internal int TxnCatID;
        internal string TxnCatName;
        internal int ParentTxnCatID;
        internal decimal BudgetAmount;
        internal int BudgetType;
        internal int BudgetPeriod;
        internal string Notes;
        internal string ModifiedDate;
    }

    internal struct TxnMasterRecord
    {
        internal int TxnID;
        internal int TxnAcctID;
        internal string TxnRefNbr;
        internal string TxnDate;
        internal int TxnTypeID;
        internal int TxnPayeeID;
        internal decimal TxnAmount;
        internal int PreviousTxnCatID;
        /// <summary>
        /// Per the TableConstEnum comment, -1 (TXNCAT_SPLIT) here marks a split transaction rather
        /// than a real category.
        /// </summary>
        internal int TxnCatID;
        internal int StatusID;
        internal string Notes;
        internal bool IsChild;
        internal string ModifiedDate;
    }

    /// <summary>
    /// Holds the category name next to its ID, which TxnMasterRecord does not.
    /// </summary>
    internal struct TxnSplitRecord
    {
        internal int TxnID;
        internal int TxnCatID;
        internal string TxnCatName;
        internal decimal Amount;
        internal string Notes;
    }

    internal struct UserRecord
    {
        internal string UserName;
        internal string Password;
    }
}
