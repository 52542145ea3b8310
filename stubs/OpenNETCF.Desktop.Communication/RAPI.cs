// Stand-in for OpenNETCF.Desktop.Communication (the ActiveSync connection to a Windows Mobile
// device). A device is a folder on this machine named by the QUARAVIK_DEVICE environment variable.
namespace OpenNETCF.Desktop.Communication
{
}
