/*
 * Four input modes with fixed numeric values zero through three.
 */
namespace WeltaDor.WM.Utility
{
    public enum InputMode
    {
        Spell = 0, T9 = 1, Numbers = 2, Text = 3
    }
}
