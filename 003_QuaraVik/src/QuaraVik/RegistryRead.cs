/*
 * Reads and writes per-user settings kept under GlobalVariable.RegistrySubKey in the current
 * user's hive through RegEdit, and turns the stored strings into font sizes, sort orders, flags,
 * timeouts, date formats and column-width arrays. Most getters cache the raw string in a static
 * field and treat an empty field as not yet read, so the registry is read on first use and again
 * only while the value stays empty. Exceptions from RegEdit are caught, and the getter falls back
 * to a default or a derived value. The setters write the registry first and update the matching
 * cache only after the write returns, so later getters see the new value without another read.
 */
using System;
using WeltaDor.WM.Utility;

namespace QuaraVik
{
    internal class RegistryRead
    {
        /// <summary>
        /// Cached raw registry strings, one per setting. string.Empty marks a setting that has not
        /// been read yet, which is why each getter tests for it before calling RegEdit. They are
        /// static, so one cache serves the whole process.
        /// </summary>
        private static string _AcctFontSize = string.Empty;
        private static string _TransFontSize = string.Empty;
        private static string _AcctSort = string.Empty;
        private static string _TransSort = string.Empty;
        private static string _TransDateFormat = string.Empty;
        private static string _SchdDateFormat = string.Empty;
        private static string _TransColWidth = string.Empty;
        private static string _AcctColWidth = string.Empty;
        private static string _SchdColWidth = string.Empty;
        private static string _ReportColWidth = string.Empty;
        private static string _ReportTransColWidth = string.Empty;
        private static string _ShowClearedBalance = string.Empty;
        private static string _TransFilter = string.Empty;
        private static string _AppTimeout = string.Empty;
        private static string _AppCloseTimeout = string.Empty;


        /// <summary>
        /// Text forms of the stored codes: GetFontSize maps "9" to FontSize.Small, and GetSortType
        /// maps "1" and "2" to ascending and descending.
        /// </summary>
        private static string FONT_SMALL = "9";
        private static string SORT_ASC = "1";
        private static string SORT_DESC = "2";

        //For account transactions
        private const int DATE_COL_WIDTH = 67;
        /// <summary>
        /// Pixel widths used only to build default column layouts. The date column keeps its fixed
        /// width, and the scroll width is taken off the space shared by the other columns.
        /// </summary>
        private const int SCROLL_WIDTH = 10;
        /// <summary>
        /// Read once, when the class is initialised, from the primary screen's working area, so
        /// defaults built later use that width.
        /// </summary>
        private static int SCREEN_WIDTH = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;

        #region Getting values from registry

        /// <summary>
        /// Reads AcctFont on first call with FONT_SMALL passed as the default. If the read throws,
        /// the cache stays empty, GetFontSize turns the empty string into Small, and the next call
        /// tries the registry again.
        /// </summary>
        internal static FontSize GetAcctFontSize()
        {
            try
            {
                if (_AcctFontSize.Equals(string.Empty))
                {
                    _AcctFontSize = RegEdit.GetValue(RegEdit.RegistryKey.CurrentUser, GlobalVariable.RegistrySubKey, "AcctFont", FONT_SMALL, true);
                }
            }
            catch (Exception)
            {
                //Acceptable --previous installation doesn't have registry entry.
            }

            return GetFontSize(_AcctFontSize);

        }

        internal static bool IsShowClearedBalance()
        {
            try
            {
                if (_ShowClearedBalance.Equals(string.Empty))
                {
                    _ShowClearedBalance = RegEdit.GetValue(RegEdit.RegistryKey.CurrentUser, GlobalVariable.RegistrySubKey, "ShowClearedBalance", "0", true);
                }
            }
            catch (Exception)
            {
                //Acceptable --previous installation doesn't have registry entry.
            }

            // Only the exact text "0" means hidden. "1", any other stored text, and an empty cache
            // left by a failed read all return true.
            if (_ShowClearedBalance == "0")
                return false;
            else
                return true;
        }

        internal static bool IsFilterSet()
        {
            try
            {
                if (_TransFilter.Equals(string.Empty))
                {
                    _TransFilter = RegEdit.GetValue(RegEdit.RegistryKey.CurrentUser, GlobalVariable.RegistrySubKey, "TransFilter", "1", true);
                }
            }
            catch (Exception)
            {
                //Acceptable --previous installation doesn't have registry entry.
            }

            // The filter counts as on unless the stored text is exactly "0"; an empty cache after
            // a failed read also counts as on.
            if (_TransFilter != "0")
                return true;
            else
                return false;
        }

        internal static int GetAppTimeOut()
        {
            try
            {
                if (_AppTimeout.Equals(string.Empty))
                {
                    _AppTimeout = RegEdit.GetValue(RegEdit.RegistryKey.CurrentUser, GlobalVariable.RegistrySubKey, "AppTimeout", "3", true);
                    // A blank or all-space value is replaced by "3" so the conversion below has
                    // digits to parse. The catch applies the same fallback and also fills the
                    // cache, so later calls skip the registry.
                    if (_AppTimeout.Trim().Equals(string.Empty))
                    {
                        _AppTimeout = "3";
                    }
                }
            }
            catch (Exception)
            {
                //Acceptable --previous installation doesn't have registry entry.
                _AppTimeout = "3";
            }

            // Parsed from the cached text on every call. This conversion sits outside the try
            // block, so any exception from Convert.ToInt32 reaches the caller.
            return Convert.ToInt32(_AppTimeout);
        }

        /// <summary>
        /// Same pattern as GetAppTimeOut with key AppCloseTimeout and fallback "12"; a stored "  "
        /// becomes "12" and the method returns 12.
        /// </summary>
        internal static int GetAppCloseTimeOut()
        {
            try
            {
                if (_AppCloseTimeout.Equals(string.Empty))
                {
                    _AppCloseTimeout = RegEdit.GetValue(RegEdit.RegistryKey.CurrentUser, GlobalVariable.RegistrySubKey, "AppCloseTimeout", "12", true);
                    if (_AppCloseTimeout.Trim().Equals(string.Empty))
                    {
                        _AppCloseTimeout = "12";
                    }
                }
            }
            catch (Exception)
            {
                //Acceptable --previous installation doesn't have registry entry.
                _AppCloseTimeout = "12";
            }

            return Convert.ToInt32(_AppCloseTimeout);
        }

        private static FontSize GetFontSize(string fontSize)
        {
            int fnSize;

            if (fontSize.Equals(""))
                fnSize = 9;
            else
                fnSize = Convert.ToInt32(fontSize);

            // 9, 10 and 11 map to Small, Medium and Large. Empty text is treated as 9, and any
            // other number, such as 12, also yields Small.
            switch (fnSize)
            {
                case 9:
                    return FontSize.Small;
                case 10:
                    return FontSize.Medium;
                case 11:
                    return FontSize.Large;
                default:
                    return FontSize.Small;
            }
        }

        private static SortType GetSortType(string sort)
        {
            int sortType;

            if (sort.Equals(""))
                sortType = 1;
            else
                sortType = Convert.ToInt32(sort);

            // Empty text is treated as 1, and any number other than 1 or 2 falls back to Asc, so
            // "2" gives Desc while "5" gives Asc.
            switch (sortType)
            {
                case 1:
                    return SortType.Asc;
                case 2:
                    return SortType.Desc;
                default:
                    return SortType.Asc;
            }

        }

        internal static FontSize GetTransFontSize()
        {
            try
            {
                if (_TransFontSize.Equals(string.Empty))
                {
                    _TransFontSize = RegEdit.GetValue(RegEdit.RegistryKey.CurrentUser, GlobalVariable.RegistrySubKey, "TransFont", FONT_SMALL, true);
                }
            }
            catch (Exception)
            {
                //Acceptable --previous installation doesn't have registry entry.
            }

            return GetFontSize(_TransFontSize);
        }

        internal static SortType GetAcctSort()
        {
            try
            {
                if (_AcctSort.Equals(string.Empty))
                {
                    _AcctSort = RegEdit.GetValue(RegEdit.RegistryKey.CurrentUser, GlobalVariable.RegistrySubKey, "AcctSort", SORT_ASC, true);
                }
            }
            catch (Exception)
            {
                //Acceptable --previous installation doesn't have registry entry.
            }

            return GetSortType(_AcctSort);
        }

        internal static SortType GetTransSort()
        {
            try
            {
                if (_TransSort.Equals(string.Empty))
                {
                    _TransSort = RegEdit.GetValue(RegEdit.RegistryKey.CurrentUser, GlobalVariable.RegistrySubKey, "TransSort", SORT_DESC, true);
                }
            }
            catch (Exception)
            {
                //Acceptable --previous installation doesn't have registry entry.
            }

            return GetSortType(_TransSort);

        }

        internal static string GetTransDateFormat()
        {
            try
            {
                if (_TransDateFormat.Equals(string.Empty))
                {
                    // "dd MMM" is passed as the default .NET date format string. If the read
                    // throws, the still-empty cache is returned.
                    _TransDateFormat = RegEdit.GetValue(RegEdit.RegistryKey.CurrentUser, GlobalVariable.RegistrySubKey, "TransDateFormat", "dd MMM", true);
                }
            }
            catch (Exception)
            {
                //Acceptable --previous installation doesn't have registry entry.
            }

            return _TransDateFormat;

        }

        internal static string GetSchdDateFormat()
        {
            try
            {
                if (_SchdDateFormat.Equals(string.Empty))
                {
                    _SchdDateFormat = RegEdit.GetValue(RegEdit.RegistryKey.CurrentUser, GlobalVariable.RegistrySubKey, "SchdDateFormat", "dd MMM", true);
                }
            }
            catch (Exception)
            {
                //Acceptable --previous installation doesn't have registry entry.
            }

            return _SchdDateFormat;

        }

        internal static string[] GetTransColWidth()
        {
            if (_TransColWidth.Equals(string.Empty))
            {
                // The default keeps the fixed date column and splits the rest 55/45, truncated by
                // the int casts. On a 240-pixel screen, 240 - 67 - 10 = 163 gives "67:89:73".
                int transWidth = SCREEN_WIDTH - DATE_COL_WIDTH - SCROLL_WIDTH;
                string defaultTransColWidth = string.Format("{0}:{1}:{2}", DATE_COL_WIDTH, (int)(transWidth * 0.55), (int)(transWidth * 0.45));

                try
                {
                    _TransColWidth = RegEdit.GetValue(RegEdit.RegistryKey.CurrentUser, GlobalVariable.RegistrySubKey, "TransColWidth", defaultTransColWidth, true);
                    string[] widths = _TransColWidth.Split(':');

                    // Only the count of colon-separated parts is checked. Fewer than three, such
                    // as "67:89", is replaced by the default; extra or non-numeric parts pass
                    // through to the caller.
                    if (widths.Length < 3)
                    {
                        _TransColWidth = defaultTransColWidth;
                    }
                }
                catch (Exception)
                {
                    _TransColWidth = defaultTransColWidth;
                }
            }

            // Split again on every call, so each caller gets a new array built from the cached
            // string.
            return _TransColWidth.Split(':');
        }

        internal static string[] GetAcctColWidth()
        {
            if (_AcctColWidth.Equals(string.Empty))
            {
                int screenWidth = SCREEN_WIDTH - SCROLL_WIDTH;
                // Half of the width minus the scroll width goes to the first and third columns,
                // and 0 to the middle one; 230 * 0.5 gives "115:0:115".
                string defaultAcctColWidth = string.Format("{0}:{1}:{2}", (int)(screenWidth * 0.5), 0, (int)(screenWidth * 0.5));

                try
                {
                    _AcctColWidth = RegEdit.GetValue(RegEdit.RegistryKey.CurrentUser, GlobalVariable.RegistrySubKey, "AcctColWidth", defaultAcctColWidth, true);
                    string[] widths = _AcctColWidth.Split(':');

                    if (widths.Length < 3)
                    {
                        _AcctColWidth = defaultAcctColWidth;
                    }
                }
                catch (Exception)
                {
                    _AcctColWidth = defaultAcctColWidth;
                }
            }

            return _AcctColWidth.Split(':');
        }

        internal static string[] GetSchdColWidth()
        {
            if (_SchdColWidth.Equals(string.Empty))
            {
                int schdWidth = SCREEN_WIDTH - DATE_COL_WIDTH - SCROLL_WIDTH;
                // Four columns: the date column, a zero-width second column, then 55% and 45% of
                // the remaining width, which is "67:0:89:73" on a 240-pixel screen. Stored values
                // with fewer than four parts are replaced.
                string defaultSchdColWidth = string.Format("{0}:{1}:{2}:{3}", DATE_COL_WIDTH, 0, (int)(schdWidth * 0.55), (int)(schdWidth * 0.45));

                try
                {
                    _SchdColWidth = RegEdit.GetValue(RegEdit.RegistryKey.CurrentUser, GlobalVariable.RegistrySubKey, "SchdColWidth", defaultSchdColWidth, true);
                    string[] widths = _SchdColWidth.Split(':');

                    if (widths.Length < 4)
                    {
                        _SchdColWidth = defaultSchdColWidth;
                    }
                }
                catch (Exception)
                {
                    _SchdColWidth = defaultSchdColWidth;
                }
            }

            return _SchdColWidth.Split(':');
        }

        internal static string[] GetReportTransColWidth()
        {
            if (_ReportTransColWidth.Equals(string.Empty))
            {
                int reportWidth = SCREEN_WIDTH - SCROLL_WIDTH;
                // Splits the width minus scroll into 22%, 0, 40% and 38%; 230 gives 50.6, 92 and
                // 87.4, truncated to "50:0:92:87".
                string defaultRptColWidth = string.Format("{0}:{1}:{2}:{3}", (int)(reportWidth * 0.22), 0, (int)(reportWidth * 0.40), (int)(reportWidth * 0.38));

                try
                {
                    _ReportTransColWidth = RegEdit.GetValue(RegEdit.RegistryKey.CurrentUser, GlobalVariable.RegistrySubKey, "ReportTransColWidth", defaultRptColWidth, true);
                    string[] widths = _ReportTransColWidth.Split(':');

                    if (widths.Length < 4)
                    {
                        _ReportTransColWidth = defaultRptColWidth;
                    }
                }
                catch (Exception)
                {
                    _ReportTransColWidth = defaultRptColWidth;
                }
            }

            return _ReportTransColWidth.Split(':');
        }

        internal static string[] GetReportColWidth()
        {
            if (_ReportColWidth.Equals(string.Empty))
            {
                int screenWidth = SCREEN_WIDTH - SCROLL_WIDTH;
                // Two columns at 65% and 35%: 149.5 and 80.5 truncate to "149:80", which adds up
                // to 229 rather than 230.
                string defaultReportColWidth = string.Format("{0}:{1}", (int)(screenWidth * 0.65), (int)(screenWidth * 0.35));

                try
                {
                    _ReportColWidth = RegEdit.GetValue(RegEdit.RegistryKey.CurrentUser, GlobalVariable.RegistrySubKey, "ReportColWidth", defaultReportColWidth, true);
                    string[] widths = _ReportColWidth.Split(':');

                    if (widths.Length < 2)
                    {
                        _ReportColWidth = defaultReportColWidth;
                    }
                }
                catch (Exception)
                {
                    _ReportColWidth = defaultReportColWidth;
                }
            }

            return _ReportColWidth.Split(':');
        }

       
        /// <summary>
        /// Not cached: FileLock is read on every call. Any failure returns string.Empty, which
        /// frmMain.ReadRegistry treats as no desktop lock.
        /// </summary>
        internal static string GetFileLock()
        {
            try
            {
                string value = RegEdit.GetValue(RegEdit.RegistryKey.CurrentUser, GlobalVariable.RegistrySubKey, "FileLock", string.Empty, true);
                return value;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Not cached; Program.DBPath is passed as the default. On failure it returns string.Empty,
        /// so File.Exists in frmMain.IsDBExist finds no file.
        /// </summary>
        internal static string GetDBPath()
        {
            try
            {
                string value = RegEdit.GetValue(RegEdit.RegistryKey.CurrentUser, GlobalVariable.RegistrySubKey, "CurrentDB", Program.DBPath, true);
                return value;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        #endregion

        #region Writing into registry

        /// <summary>
        /// Updates no cache, since GetDBPath reads the registry each time. Write failures are
        /// ignored.
        /// </summary>
        internal static void SetDBPath(string dbPath)
        {
            try
            {
                RegEdit.SetValue(RegEdit.RegistryKey.CurrentUser, GlobalVariable.RegistrySubKey, "CurrentDB", dbPath);
            }
            catch (Exception)
            {
            }
        }
        
        internal static void SetFileLock(string lockStr)
        {
            try
            {
                RegEdit.SetValue(RegEdit.RegistryKey.CurrentUser, GlobalVariable.RegistrySubKey, "FileLock", lockStr);
            }
            catch (Exception)
            {
            }
        }

        internal static void SetTransSort(SortType sortType)
        {
            try
            {
                RegEdit.SetValue(RegEdit.RegistryKey.CurrentUser, GlobalVariable.RegistrySubKey, "TransSort", ((int)sortType).ToString());
                // The cache changes only after SetValue returns. If the write throws, the cache
                // keeps its old value and the exception is swallowed.
                _TransSort = ((int)sortType).ToString();
            }
            catch (Exception)
            {
            }
        }

        internal static void SetAcctSort(SortType sortType)
        {
            try
            {
                RegEdit.SetValue(RegEdit.RegistryKey.CurrentUser, GlobalVariable.RegistrySubKey, "AcctSort", ((int)sortType).ToString());
                _AcctSort = ((int)sortType).ToString();
            }
            catch (Exception)
            {
            }
        }

        internal static void SetShowClearedBalance(bool show)
        {
            try
            {
                // Writes "1" or "0", the same text IsShowClearedBalance compares against.
                RegEdit.SetValue(RegEdit.RegistryKey.CurrentUser, GlobalVariable.RegistrySubKey, "ShowClearedBalance", show?"1":"0");
                _ShowClearedBalance = show ? "1" : "0";
            }
            catch (Exception)
            {
            }
        }

        internal static void SetFilter(bool setfilter)
        {
            try
            {
                RegEdit.SetValue(RegEdit.RegistryKey.CurrentUser, GlobalVariable.RegistrySubKey, "TransFilter", setfilter ? "1" : "0");
                _TransFilter = setfilter ? "1" : "0";
            }
            catch (Exception)
            {
            }
        }

        #endregion

    }
}
