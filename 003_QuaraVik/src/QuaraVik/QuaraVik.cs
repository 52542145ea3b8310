/*
 * Shared named constants for reports, budgets, account groups, dialogs, import and export,
 * calendar units, schedules, sorting and transaction state, plus one record shape for imported
 * transactions. Enums that start at 1 leave 0, the default of an enum field, without a named
 * member, while those that start at 0 make their first member the default.
 */
namespace QuaraVik
{
    /// <summary>
    /// Enum ToString yields the member name with its underscore, such as Account_Summary.
    /// </summary>
    internal enum AvailableReports
    {
        Account_Summary,
        Account_Detail,
        Payee_Summary,
        Payee_Detail,
        Category_Summary,
        Category_Detail,
        Budget_by_Category
    }

    internal enum BudgetPeriod
    {
        /// <summary>
        /// None is 0, so an unset period reads as None, and One_year is 9.
        /// </summary>
        None,
        One_week,
        Two_weeks,
        One_month,
        Two_months,
        Three_months,
        Four_months,
        Six_months,
        Nine_months,
        One_year
    }

    internal enum BudgetType
    {
        Expense = 1,
        Income
    }

    internal enum DefaultAccountGroup
    {
        Bank = 1,
        CreditCard,
        Cash,
        Asset,
        Liability,
        Investment
    }

    internal enum DialogType
    {
        Create = 1,
        Open,
        Save,
        Save_As,
        Import,
        Export
    }

    internal enum FontSize
    {
        Small = 1,
        Medium,
        Large
    }

    internal enum ImpExpFileType
    {
        CSV = 1,
        XML,
        QIF
    }

    /// <summary>
    /// Matches TxnMasterRecord except that it adds TxnPayeeName and has no PreviousTxnCatID.
    /// </summary>
    internal struct ImportedTxnMaster
    {
        internal int TxnID;
        internal int TxnAcctID;
        internal string TxnRefNbr;
        internal string TxnDate;
        internal int TxnTypeID;
        internal int TxnPayeeID;
        internal string TxnPayeeName;
        internal decimal TxnAmount;
        internal int TxnCatID;
        internal int StatusID;
        internal string Notes;
        internal bool IsChild;
        internal string ModifiedDate;
    }

    /// <summary>
    /// Numbered 1 to 12 like DateTime.Month, so (Month)date.Month names the month with no offset.
    /// </summary>
    internal enum Month
    {
        January = 1,
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        December
    }

    internal enum OperationType
    {
        Insert,
        Update,
        Delete
    }

    internal enum PeriodType
    {
        Custom,
        Current_Month,
        Current_Quarter,
        Current_Semiannual,
        Current_Year,
        Previous_Month,
        Previous_Quarter,
        Previous_Semiannual,
        Previous_Year,
        Last_30_Days
    }

    internal enum PostingType
    {
        Manual,
        Automatic,
        Both
    }

    /// <summary>
    /// Values 1 to 6 follow the same order as DefaultAccountGroup, so casting one to the other
    /// through int pairs Bank with Bank, CCard with CreditCard and Invst with Investment.
    /// </summary>
    internal enum QIFAccountGroup
    {
        Bank = 1,
        CCard,
        Cash,
        Oth_A,
        Oth_L,
        Invst
    }

    /// <summary>
    /// Quarter counts 1 to 4 and Semiannual 1 to 2, so a default 0 is neither.
    /// </summary>
    internal enum Quarter
    {
        First = 1,
        Second,
        Third,
        Fourth
    }

    internal enum RegistryValueName
    {
        Guesses,
        Duration,
        ProductKey,
        DateInstalled
    }

    internal enum ScheduleFrequency
    {
        /// <summary>
        /// Once is 0, so it is the default, and Yearly is 11.
        /// </summary>
        Once,
        Every_day,
        Every_week,
        Every_2_weeks,
        Twice_a_month,
        Every_4_weeks,
        Monthly,
        End_of_month,
        Every_2_months,
        Quarterly,
        Twice_a_year,
        Yearly
    }

    internal enum Semiannual
    {
        First = 1,
        Second
    }

    internal enum SortType
    {
        Asc = 1,
        Desc
    }

    /// <summary>
    /// Fixed IDs that stand for something other than a table row: TXNCAT_SPLIT is the category
    /// of a split transaction.
    /// </summary>
    internal enum TableConstEnum
    {
        TXNCAT_SPLIT = -1
    }

    internal enum TransactionType
    {
        Debit = 1,
        Credit
    }

    internal enum TxnStatus
    {
        /// <summary>
        /// NotCleared is 0, so a new or defaulted status reads as not cleared.
        /// </summary>
        NotCleared,
        Cleared
    }
}
