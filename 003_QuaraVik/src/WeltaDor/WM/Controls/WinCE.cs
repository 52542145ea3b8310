/*
 * Declares the Windows CE SendInput call from coredll.dll together with a keyboard input record
 * and key constants, so keystrokes such as Tab, Shift and Enter can be pushed into the input
 * stream.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WeltaDor.WM.Controls
{
    public class WinCE
    {
        public const UInt32 INPUT_KEYBOARD = 0x00000001;
        public const UInt32 KEYEVENTF_KEYUP = 0x0002;
        public const UInt16 VK_TAB = 0x09;
        public const UInt16 VK_SHIFT = 0x10;
        public const UInt16 VK_RETURN = 0x0D;

        # region DLL
        [DllImport("coredll.dll", EntryPoint = "SendInput", SetLastError = true)]
        public static extern UInt32 SendInput(
        UInt32 cInputs,
        KEYBOARDINPUT[] inputs,
        int cbSize);
        # endregion

        # region Struct
        /// <summary>
        /// Mirrors the native INPUT record with its keyboard member; the two trailing fields pad it
        /// to the native record's full size, which the cbSize argument must match.
        /// </summary>
        public struct KEYBOARDINPUT
        {
            public UInt32 type;
            public UInt16 wVk;
            UInt16 wScan;
            public UInt32 dwFlags;
            UInt32 time;
            UInt32 dwExtraInfo;
            UInt32 unused1;
            UInt32 unused2;
        }

        # endregion
    }
}
