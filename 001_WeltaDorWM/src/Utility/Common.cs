using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;

namespace WeltaDor.WM.Utility
{
	/// <summary>
	/// Shared helpers for dates, numbers, screen layout and launching files.
	/// </summary>
	public class Common
	{
		/// <summary>
		/// Counts whole intervals from date1 to date2 the way Visual Basic's DateDiff does.
		/// </summary>
		public static long DateDiff(DateInterval interval, DateTime date1, DateTime date2)
		{
			Microsoft.VisualBasic.DateInterval vbInterval = (Microsoft.VisualBasic.DateInterval)Enum.Parse(typeof(Microsoft.VisualBasic.DateInterval), interval.ToString());
			return Microsoft.VisualBasic.DateAndTime.DateDiff(vbInterval, date1, date2, Microsoft.VisualBasic.FirstDayOfWeek.Sunday, Microsoft.VisualBasic.FirstWeekOfYear.Jan1);
		}

		/// <summary>
		/// A number from min to max, both included; the same seed gives the same number.
		/// </summary>
		public static int GetRandomNumber(int min, int max, int seed)
		{
			return new Random(seed).Next(min, max + 1);
		}

		public static bool IsDate(string value)
		{
			DateTime date;
			return DateTime.TryParse(value, out date);
		}

		public static bool IsNumber(string value)
		{
			decimal number;
			return decimal.TryParse(value, NumberStyles.Number, CultureInfo.CurrentCulture, out number);
		}

		/// <summary>
		/// 0 = valid, -1 = not a number, -2 = longer than maxLength, 1 = more than decimals places,
		/// 2 = negative.
		/// </summary>
		public static int ValidateNumber(string value, int maxLength, int decimals)
		{
			if (value.Length > maxLength)
				return -2;
			if (!IsNumber(value))
				return -1;

			string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
			int index = value.IndexOf(separator);
			if (index >= 0 && value.Length - index - separator.Length > decimals)
				return 1;
			if (decimal.Parse(value, NumberStyles.Number) < 0)
				return 2;
			return 0;
		}

		public static void ExecuteApp(string path)
		{
			QuaraVik.Common.LaunchApplication(path);
		}

		/// <summary>
		/// Centres the control across its parent; its Top is left as the caller set it.
		/// </summary>
		public static void CenterControl(Control control)
		{
			if (control.Parent != null)
				control.Left = (control.Parent.ClientSize.Width - control.Width) / 2;
		}

		public static bool IsPortrait
		{
			get { return Screen.PrimaryScreen.Bounds.Height >= Screen.PrimaryScreen.Bounds.Width; }
		}
	}
}
