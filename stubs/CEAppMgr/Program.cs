// Stand-in for CEAppMgr.exe, ActiveSync's device application manager, which queues the .cab files
// named in the .ini files it is given for installing on the device. There is no device to install
// on, so it appends each .ini file it was given, one a line, to CEAppMgr.log beside itself.
using System;
using System.IO;

namespace CEAppMgr
{
    static class Program
    {
        static void Main(string[] args)
        {
            File.AppendAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CEAppMgr.log"), args);
        }
    }
}
