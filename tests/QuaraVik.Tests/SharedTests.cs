/*
 * Covers shared utility code: an encryption round trip, keys derived from a name, number
 * validation codes, and connection strings built from file names.
 */
using WeltaDor.WM.Utility;
using Xunit;

namespace QuaraVik.Tests
{
    public class SharedTests
    {
        [Fact]
        public void CryptoRoundTripsLicenceData()
        {
            string data = "date|12/01/2026";
            string encrypted = Crypto.Encrypt(data);
            Assert.NotEqual(data, encrypted);
            Assert.Equal(data, Crypto.Decrypt(encrypted));
        }

        [Fact]
        public void KeyFollowsTheName()
        {
            // The same name must give the same key on every call, and a different name must give a
            // different key, both using GlobalVariable.RPNString.
            int first = Crypto.GenerateKeyFromRPN("Jane Doe", GlobalVariable.RPNString);
            Assert.True(first == Crypto.GenerateKeyFromRPN("Jane Doe", GlobalVariable.RPNString));
            Assert.False(first == Crypto.GenerateKeyFromRPN("John Roe", GlobalVariable.RPNString));
        }

        [Theory]
        [InlineData("12.50", 0)]
        [InlineData("abc", -1)]
        [InlineData("123456", -2)]
        [InlineData("1.234", 1)]
        [InlineData("-5", 2)]
        public void ValidateNumberCodes(string text, int expected)
        {
            // Each case pairs an input with the code expected for arguments 5 and 2. Only
            // well-formed 12.50 yields 0.
            Assert.Equal(expected, WeltaDor.WM.Utility.Common.ValidateNumber(text, 5, 2));
        }

        [Fact]
        public void ConnectionStringPlacesBareNamesInTheDatabaseFolder()
        {
            // A bare file name is prefixed with DatabasePath, while a path starting with a slash
            // is used unchanged.
            Assert.Equal("Data Source=" + GlobalVariable.DatabasePath + "a.dat", GlobalVariable.GetConnectionString("a.dat"));
            Assert.Equal("Data Source=/tmp/b.dat", GlobalVariable.GetConnectionString("/tmp/b.dat"));
        }
    }
}
