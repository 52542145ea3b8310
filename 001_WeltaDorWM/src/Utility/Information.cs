namespace WeltaDor.WM
{
	/// <summary>
	/// The maker's contact and copyright lines shown by the About box, the splash and error messages.
	/// </summary>
	public class Information
	{
		public const string CompanyEmail = "support@weltador.example";
		public const string CopyrightInfo = "Copyright © WeltaDor. All rights reserved.";
	}
}
