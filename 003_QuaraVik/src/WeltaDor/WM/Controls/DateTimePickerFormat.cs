#region Using Directives

using System.Windows.Forms;

#endregion

namespace WeltaDor.WM.Controls
{
	/// <summary>
	/// An enum to specify the format of a <see cref="System.Windows.Forms.DateTimePicker"/>. 
	/// </summary>
	public enum DateTimePickerFormat
	{
		/// <summary>
		/// The long date format.
		/// </summary>
		Long,

		/// <summary>
		/// The short date fromat.
		/// </summary>
		Short,
	}
}
