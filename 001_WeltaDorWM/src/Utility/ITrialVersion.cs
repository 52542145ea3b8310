/*
 * Declares settable trial settings (key, registry subkey, day limit, website), read-only status
 * results, and a Validate method returning a bool.
 */
namespace WeltaDor.WM.Utility
{
    interface ITrialVersion
    {
        string ProductKey { get; set; }
        string RegistrySubKey { get; set; }
        int MaximumDaysAllowed { get; set; }
        string SellingWebsite { get; set; }

        bool IsTrial { get; }
        bool IsExpired { get; }
        int ReminingDays { get; }
        string ErrorMessage { get; }
        string TrialMessage { get; }

        bool Validate();
    }
}
