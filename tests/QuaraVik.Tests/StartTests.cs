/*
 * Covers program start-up: the trial licence kept in the current user's ProductKey registry value,
 * refusal of a wrong registration key in the About box, the login password check and the splash
 * screen's status text. Tests that touch the registry value save it first and write it back
 * afterwards.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using WeltaDor.WM.Forms;
using WeltaDor.WM.Utility;
using Xunit;

namespace QuaraVik.Tests
{
    [Collection("Database")]
    public class StartTests
    {
        [Fact]
        public void TrialStartsCountsDownAndExpires()
        {
            // The real stored key is restored in finally, so a failing assertion cannot leave the
            // machine's licence altered.
            string saved = StoredKey();
            try
            {
                // A fresh install starts the trial and stores its date.
                Store("");
                Assert.Contains(GlobalVariable.TrialDays + " day(s) remaining", Start(true));
                // The stored value is the encrypted text "date|" followed by the trial's start
                // date in short date form.
                Assert.Equal("date|" + DateTime.Today.ToShortDateString(), Crypto.Decrypt(StoredKey()));

                // Back-dating the start by 10 days should leave TrialDays − 10 days.
                Store(Crypto.Encrypt("date|" + DateTime.Today.AddDays(-10).ToShortDateString()));
                Assert.Contains((GlobalVariable.TrialDays - 10) + " day(s) remaining", Start(true));

                // Expired and not registered in the About box: the program does not start.
                Store(Crypto.Encrypt("date|" + DateTime.Today.AddDays(-GlobalVariable.TrialDays - 1).ToShortDateString()));
                Assert.Contains("expired", Start(false));
            }
            finally
            {
                Store(saved);
            }
        }

        [Fact]
        public void WrongKeyIsRefused()
        {
            string saved = StoredKey();
            using (frmAbout about = new frmAbout(true))
            {
                about.Show();
                about.Controls.Find("txtUserName", true)[0].Text = "Jane Doe";
                // Above the formula's modulus, so no name has this key.
                about.Controls.Find("txtProductKey", true)[0].Text = "99999";
                Books.Answering(Books.Find<Button>(about, "cmdRegister").PerformClick, "OK");
                Assert.False(about.IsRegistered);
            }
            // A refused registration must leave the stored key untouched.
            Assert.Equal(saved, StoredKey());
        }

        [Fact]
        public void LoginAcceptsOnlyTheStoredPassword()
        {
            using (frmLogin login = new frmLogin())
            {
                login.Username = GlobalVariable.DefaultUserName;
                login.Password = "secret";
                login.Show();
                Button ok = (Button)login.Controls.Find("cmdOK", true)[0];
                // "Secret" differs only in case from the stored password. The dialog result stays
                // None, so the comparison is case-sensitive.
                login.Controls.Find("txtPassword", true)[0].Text = "Secret";
                Books.Answering(ok.PerformClick, "OK");
                Assert.Equal(DialogResult.None, login.DialogResult);
                login.Controls.Find("txtPassword", true)[0].Text = "secret";
                // A plain click suffices here, since the correct password is expected to close the
                // form with OK.
                ok.PerformClick();
                Assert.Equal(DialogResult.OK, login.DialogResult);
            }
        }

        [Fact]
        public void SplashTakesItsStatusAsSoonAsItStarts()
        {
            using (Form main = new Form())
            {
                main.Show();
                // SetStatus is called right after Start, and the check that follows expects the
                // message to be on the instance already.
                Splash.Start(main, GlobalVariable.ApplicationName, "1.0");
                Splash.SetStatus("Initializing...", 18);
                Assert.Equal("Initializing...", Splash.SplashInstance.ProgressMessage);
                Splash.Stop(false);
                // Books.Until waits for disposal rather than assuming it has happened by the time
                // Stop returns.
                Books.Until(() => Splash.SplashInstance.IsDisposed);
                Assert.True(Splash.SplashInstance.IsDisposed);
            }
        }

        /// <summary>
        /// Runs the start's licence check as Program.Main does and returns the About box's message.
        /// </summary>
        private static string Start(bool expectedToStart)
        {
            bool started = false;
            string message = null;
            // The callback reads lblMessage from the form that appears and closes it; if no such
            // form appears, message stays null.
            Books.Answering(() => started = Program.ValidateProduct(false), "OK", f =>
            {
                message = Books.Find<Label>(f, "lblMessage").Text;
                f.Close();
            });
            Assert.Equal(expectedToStart, started);
            return message;
        }

        private static string StoredKey()
        {
            return Common.GetRegistryValue(Registry.CurrentUser, GlobalVariable.RegistrySubKey, "ProductKey", string.Empty, false);
        }

        private static void Store(string value)
        {
            Common.SetRegistryValue(Registry.CurrentUser, GlobalVariable.RegistrySubKey, "ProductKey", value, true);
        }
    }
}
