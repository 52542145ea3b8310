#region Using Directives


#endregion

namespace WeltaDor.WM.Controls
{
	/// <summary>
	/// Specifies the source of images for the image picker.
	/// </summary>
	public enum ImagePickerSource
	{
		/// <summary>
		/// The source is an <see cref="System.Windows.Forms.ImageList"/>
		/// </summary>
		ImageList,

		/// <summary>
		/// The source is a folder path.
		/// </summary>
		FolderPath,
	}
}
