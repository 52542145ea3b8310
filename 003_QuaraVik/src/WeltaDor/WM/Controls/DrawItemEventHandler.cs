#region Using Directives

using System.Windows.Forms;

#endregion

namespace WeltaDor.WM.Controls
{
	/// <summary>
	/// Represents the method that handles the DrawItem event of a <see cref="System.Windows.Forms.ListBox"/> or <see cref="System.Windows.Forms.ComboBox"/>.
	/// </summary>
	public delegate void DrawItemEventHandler(object sender, DrawItemEventArgs e);
}
