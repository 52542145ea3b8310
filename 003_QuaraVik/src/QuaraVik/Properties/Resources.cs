using System.Drawing;

namespace QuaraVik.Properties
{
    /// <summary>
    /// Toolbar and status bar images. The artwork is not part of the sources, so each is a blank
    /// 16 x 16 placeholder image.
    /// </summary>
    internal class Resources
    {
        internal static Bitmap New16 { get { return Blank(); } }
        internal static Bitmap Edit16 { get { return Blank(); } }
        internal static Bitmap Delete16 { get { return Blank(); } }
        internal static Bitmap Refresh16 { get { return Blank(); } }
        internal static Bitmap Txn16 { get { return Blank(); } }
        internal static Bitmap Purge16 { get { return Blank(); } }
        internal static Bitmap Schedules16 { get { return Blank(); } }
        internal static Bitmap DeviceConnected16 { get { return Blank(); } }
        internal static Bitmap DeviceDisconnected16 { get { return Blank(); } }

        private static Bitmap Blank()
        {
            return new Bitmap(16, 16);
        }
    }
}
