// Stand-in for the VB runtime (Microsoft.VisualBasic.dll) that Debian's Mono lacks:
// what a VB project's My.Computer and My.Application stand on, only the members the project calls.
using System;
using System.IO;
using System.Reflection;

namespace Microsoft.VisualBasic.MyServices
{
    public class FileSystemProxy
    {
        // Copies the folder's whole tree into destinationDirectoryName, creating what is missing.
        public void CopyDirectory(string sourceDirectoryName, string destinationDirectoryName, bool overwrite)
        {
            Directory.CreateDirectory(destinationDirectoryName);
            foreach (string file in Directory.GetFiles(sourceDirectoryName))
            {
                CopyFile(file, Path.Combine(destinationDirectoryName, Path.GetFileName(file)), overwrite);
            }
            foreach (string folder in Directory.GetDirectories(sourceDirectoryName))
            {
                CopyDirectory(folder, Path.Combine(destinationDirectoryName, Path.GetFileName(folder)), overwrite);
            }
        }

        public void CopyFile(string sourceFileName, string destinationFileName, bool overwrite)
        {
            File.Copy(sourceFileName, destinationFileName, overwrite);
        }
    }
}

namespace Microsoft.VisualBasic.Devices
{
    public class Computer
    {
        public MyServices.FileSystemProxy FileSystem { get; } = new MyServices.FileSystemProxy();
    }
}

namespace Microsoft.VisualBasic.ApplicationServices
{
    public class AssemblyInfo
    {
        private readonly Assembly m_assembly;

        public AssemblyInfo(Assembly currentAssembly)
        {
            m_assembly = currentAssembly;
        }

        public string DirectoryPath
        {
            get { return Path.GetDirectoryName(m_assembly.Location); }
        }
    }

    public class ApplicationBase
    {
        // The program's own assembly: the one the process started with.
        public AssemblyInfo Info
        {
            get { return new AssemblyInfo(Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly()); }
        }
    }
}
