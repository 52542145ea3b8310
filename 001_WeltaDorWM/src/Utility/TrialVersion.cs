/*
 * Decides from encrypted data kept under a registry subkey whether the application runs licensed,
 * as an active trial or as an expired trial, and fills TrialMessage or ErrorMessage for the caller
 * to show. Validate compares the decrypted ProductKey value with a fixed ProductKey, and otherwise
 * counts days from a separate encrypted DateInstalled value. ValidateWithRPN instead works on an
 * EncryptedKey set by the caller. That key holds either the user|name|key|number text written by
 * About.RegisterProduct or a date|installdate text this class writes on first run. The methods
 * return false on errors, including a mismatched key in ValidateWithRPN, and in Validate on a
 * system date earlier than the install date, so callers check IsTrial and IsExpired as well.
 */
using System;
using System.Windows.Forms;

namespace WeltaDor.WM.Utility
{
	public class TrialVersion:ITrialVersion
	{
		private int _MaximumDaysAllowed = 0;
		private string _RegistrySubKey;
		private string _ProductKey;
		/// <summary>
		/// Starts true; only a matching license key clears it.
		/// </summary>
		private bool _IsTrial = true;
		private int _ReminingDays = 0;
		private string _TrialMessage = "";
		private string _ErrorMessage = "";
		private string _SellingWebsite;
		private string _UserName;
		private string _RPNString;
		private string _EncryptedKey = "";
		private bool _IsExpired;


		public string SellingWebsite
		{
			get{return _SellingWebsite;}
			set{_SellingWebsite = value;}
		}
		public bool IsTrial
		{
			get{return _IsTrial;}
		}

		public bool IsExpired
		{
			get{return _IsExpired;}
		}

		public string RegistrySubKey
		{
			get{return _RegistrySubKey;}
			set{_RegistrySubKey = value;}
		}
		public string ProductKey
		{
			get{return _ProductKey;}
			set{_ProductKey = value;}
		}
		public int MaximumDaysAllowed
		{
			get{return _MaximumDaysAllowed;}
			set{_MaximumDaysAllowed = value;}
		}
		public int ReminingDays
		{
			get{return _ReminingDays;}
		}
		public string TrialMessage
		{
			get{return _TrialMessage;}
		}
		public string ErrorMessage
		{
			get{return _ErrorMessage;}
		}

		public string UserName
		{
			get{return _UserName;}
			set{_UserName = value;}
		}
		public string RPNString
		{
			get{return _RPNString;}
			set{_RPNString = value;}
		}

		public string EncryptedKey
		{
			get{return _EncryptedKey;}
			set{_EncryptedKey = value;}
		}

		
	
		public TrialVersion()
		{
		}

		/// <summary>
		/// Supplies the fields Validate compares against; ValidateWithRPN instead needs RPNString
		/// from the other constructor and EncryptedKey set afterwards.
		/// </summary>
		public TrialVersion(int maximumDaysAllowed, string productKey, string registrySubKey, string sellingWebsite)
		{
			_MaximumDaysAllowed = maximumDaysAllowed;
			_ProductKey = productKey;
			_RegistrySubKey = registrySubKey;
			_SellingWebsite = sellingWebsite;
		}

		public TrialVersion(int maximumDaysAllowed, string rpnString, string userName, string registrySubKey, string sellingWebsite)
		{
			_MaximumDaysAllowed = maximumDaysAllowed;
			_RPNString = rpnString;
			_UserName = userName;
			_RegistrySubKey = registrySubKey;
			_SellingWebsite = sellingWebsite;
		}

		public bool Validate()
		{

			string dateInstalled = "";

			try
			{
				// A missing value reads as an empty string.
				string value = RegEdit.GetValue(RegEdit.RegistryKey.CURRENT_USER, _RegistrySubKey, "ProductKey", "", false);

				if ((!value.Equals("")) && (!value.Equals("Trial")))
				{
					//Check product key
					string data = Crypto.Decrypt(value);

					// A decrypted value that does not match falls through to the trial date check.
					if (data.Equals(_ProductKey))
					{
						_IsTrial = false;
						_IsExpired = false;
						return true;
					}
				} 

				dateInstalled = RegEdit.GetValue(RegEdit.RegistryKey.CURRENT_USER, _RegistrySubKey, "DateInstalled", "", false);

				//If trial and date does not exist then it is a new install
				if (value.Equals("Trial") && dateInstalled.Equals(""))
				{
					value = Crypto.Encrypt(DateTime.Today.ToShortDateString());
					RegEdit.SetValue(RegEdit.RegistryKey.CURRENT_USER, _RegistrySubKey, "DateInstalled", value);
					RegEdit.SetValue(RegEdit.RegistryKey.CURRENT_USER, _RegistrySubKey, "ProductKey", "");
					_TrialMessage = string.Format("You have {0} day(s) remaining in your trial period! \nPlease buy a license key from {1} and activate the application!", _MaximumDaysAllowed, _SellingWebsite);
					_IsExpired = false;
					return true;
				}
			}
			catch(Exception ex)
			{
				_ErrorMessage = string.Format("Sorry for the inconvenience! There is an error while validating the license key! Please report this to developer at {0}",Information.CompanyEmail);
				return false;
			}
			
			long remainingDays;

			try
			{
				dateInstalled = Crypto.Decrypt(dateInstalled); 

				// A system date earlier than the stored install date counts as expired and returns
				// false.
				if (DateTime.Now.Date < Convert.ToDateTime(dateInstalled))
				{
					_IsExpired = true;
					return false;
				}
				
				// Example: 30 days allowed and an install 10 days ago give 30 - 10 = 20 remaining;
				// after 30 days the result is 0, which counts as expired here.
				remainingDays = _MaximumDaysAllowed - Common.DateDiff(DateInterval.Day, Convert.ToDateTime(dateInstalled), DateTime.Now);

				// Either bound marks the trial expired, yet the method still returns true, with
				// the expiry message in TrialMessage.
				if ((remainingDays <=0) || (remainingDays > this._MaximumDaysAllowed))
				{
					_TrialMessage = string.Format("Your trial version has been expired. \nPlease buy a license key from {0} and activate the application.", _SellingWebsite);
					_IsExpired = true;
					return true;
				}
				else
				{
					_TrialMessage = string.Format("You have {0} day(s) remaining in your trial period! \nPlease buy a license key from {1} and activate the application.", remainingDays, _SellingWebsite);
				}
				

			}
			catch(Exception ex)
			{
				_ErrorMessage = string.Format("Sorry for the inconvenience! There is an error while validating the license key!! Please report this to developer at {0}", Information.CompanyEmail);
				return false;
			}
						
			return true;
		}

		/// <summary>
		/// Expects EncryptedKey to hold either "user|name|key|number" (written by
		/// About.RegisterProduct) or "date|installdate".
		/// </summary>
		public bool ValidateWithRPN()
		{
			string value;

			try
			{
				// Reads only the EncryptedKey property, so the caller must set it before calling.
				value = _EncryptedKey;

				if ((!value.Equals("")) && (!value.Equals("Trial")))
				{
					//Check user name and product key
					string data = Crypto.Decrypt(value);

					if (data.StartsWith("user|"))
					{
						string[] dataList = data.Split('|');

						// The parts are user, name, key and number, so the name is at index 1 and
						// the key at index 3.
						if (dataList.Length >= 4)
						{
							_UserName = dataList[1];

							_ProductKey = dataList[3];

							// The stored key must equal the number generated from the stored name
							// and RPNString; a mismatch or a non-numeric key throws and is
							// reported through ErrorMessage with a false return.
							if (Convert.ToInt32(_ProductKey).Equals(Crypto.GenerateKeyFromRPN(_UserName, _RPNString)))
							{
								_IsTrial = false;
								_IsExpired = false;
								_TrialMessage = string.Format("This application is licensed to {0}. Thanks for using a registered version.", _UserName);
								return true;
							}
							else
							{
								throw new Exception();
							}
						}
						else
						{
							throw new Exception();
						}
					}
					else if (data.StartsWith("date|"))
					{
						string[] dataList = data.Split('|');

						if (dataList.Length >= 2)
						{
							string dateInstalled = dataList[1];

							//Calculate remaining days
							long remainingDays = _MaximumDaysAllowed - Common.DateDiff(DateInterval.Day, Convert.ToDateTime(dateInstalled), DateTime.Today);

							if (remainingDays <0  || remainingDays > this._MaximumDaysAllowed)
							{
								_TrialMessage = string.Format("Your trial version has expired. \nPlease buy a license key from {0} and activate the application.", _SellingWebsite);
								_IsExpired = true;
							}
							else
							{
								_TrialMessage = string.Format("You have {0} day(s) remaining in your trial period! \nPlease buy a license key from {1} and activate the application.", remainingDays, _SellingWebsite);
								_IsTrial = true;
							}

							// Returns true whether or not the trial has expired.
							return true;
						}
						else
						{
							throw new Exception();
						}
					}
					else
					{
						throw new Exception();
					}
				}
				//No license data stored yet, so it is a new install: store the install date as product key
				value = Crypto.Encrypt(string.Format("date|{0}", DateTime.Today.ToShortDateString()));
				RegEdit.SetValue(RegEdit.RegistryKey.CURRENT_USER, _RegistrySubKey, "ProductKey", value);
				_EncryptedKey = value;
				_TrialMessage = string.Format("You have {0} day(s) remaining in your trial period! \nPlease buy a license key from {1} and activate the application.", _MaximumDaysAllowed, _SellingWebsite);
				_IsTrial = true;				  					 
				return true;
					
			}
			catch(Exception ex)
			{
				_ErrorMessage = string.Format("Sorry for the inconvenience! There is an error while validating the license key! Please report this to developer at {0}\nError:{1}", Information.CompanyEmail,ex.Message);
				return false;
			}
		}




	}
}
