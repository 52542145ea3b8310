#region Using Directives


#endregion

namespace WeltaDor.WM.Controls
{
	/// <summary>
	/// Enumerates the draw states of a list box item.
	/// </summary>
	public enum DrawItemState
	{
		/// <summary>
		/// The item does not have a specific state.
		/// </summary>
		None = 0,

		/// <summary>
		/// The item is selected.
		/// </summary>
		Selected = 1,

		/// <summary>
		/// The item is disabled.
		/// </summary>
		Disabled = 4,

		/// <summary>
		/// The item has the focus state.
		/// </summary>
		Focus = 16,
	}
}
