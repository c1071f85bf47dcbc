using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace InstallTool
{
	internal static class Program
	{
		// args[0]: the VISI folder; the customization goes into <VISI folder>\<InstallName>.
		[STAThread]
		public static void Main(string[] args)
		{
			string FileFolder = null, Name = null, VISIVersion = null, RegAsm = null;
			if (args.Length == 0)
			{
				MessageBox.Show(My.Resources.LangResource.VISIFolderMissing);
				return;
			}
			if (!Check_DotNetVersion() || !LoadIni(ref FileFolder, ref Name, ref VISIVersion))
			{
				return;
			}
			string InstallFolder = args[0] + @"\" + Name;
			if (!CopyFolder(FileFolder, InstallFolder))
			{
				return;
			}
			// Without a .NET Framework folder FindRegAsm finds none, and Reg.bat runs without a regasm beside it.
			FindRegAsm(ref RegAsm);
			if (RegAsm != null && !CopyRegAsm(RegAsm, InstallFolder))
			{
				return;
			}
			RunRegAsm(InstallFolder);
			CreateMenu(InstallFolder);
			CreateMenuPV(InstallFolder);
		}

		public static bool Check_DotNetVersion()
		{
			using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\"))
			{
				if (Conversions.ToInteger(localKey.GetValue("Release")) >= 378389)
				{
					return true;
				}
				else
				{
					MessageBox.Show(My.Resources.LangResource.DotNet45Missing);
					return false;
				}
			}
		}

        public static void RunRegAsm(string InstallPath)
        {
            ProcessStartInfo start = new ProcessStartInfo();
            start.UseShellExecute = true;
            start.FileName = InstallPath + @"\Reg.bat";
            start.WindowStyle = ProcessWindowStyle.Normal;
            start.Verb = "runas";
            start.Arguments = "> install.log";

            Process.Start(start);
        }
		public static void FindRegAsm(ref string PathToExe)
		{
			string SyDir;
			string[] fileNames;
			List<List<string>> FileCheck = new List<List<string>>();
			FileCheck.Add(new List<string>());
			FileCheck.Add(new List<string>());

			if (Environment.Is64BitOperatingSystem)
			{
				SyDir = @"c:\Windows\Microsoft.NET\Framework64\";
			}
			else
			{
				SyDir = @"c:\Windows\Microsoft.NET\Framework\";
			}

			if (!Directory.Exists(SyDir))
			{
				PathToExe = null;
				return;
			}

			fileNames = Directory.GetFileSystemEntries(SyDir, "*", SearchOption.AllDirectories);

			foreach (var fileName in fileNames)
			{
				FileVersionInfo ff;
				string FilFind = Path.GetFileName(fileName);
				if (string.Compare("regasm.exe", FilFind, true) == 0)
				{
					ff = FileVersionInfo.GetVersionInfo(fileName);
					FileCheck[0].Add(fileName);
					FileCheck[1].Add(Conversions.ToString(ff.FileVersion[0]));
				}
			}

			int HighestVersion = Conversions.ToInteger(FileCheck[1].Max());
			int selectedIndex = FileCheck[1].IndexOf(Conversions.ToString(HighestVersion));
			PathToExe = FileCheck[0][selectedIndex];
		}

		public static bool LoadIni(ref string FileFolder, ref string Name, ref string VISIVersion)
		{
			FileFolder = null;
			Name = null;
			VISIVersion = null;

			string iniFile = My.MyProject.Application.Info.DirectoryPath + @"\install.ini";
			if (!(File.Exists(iniFile)))
			{
				MessageBox.Show(My.Resources.LangResource.IniNotFound);
				return false;
			}

			int IndexInstFolder = default, IndexName = default, IndexVISIVer = default;
			string[] f = File.ReadAllLines(iniFile);
			int i = f.Length;
			int Ctr = 1;
			while (Ctr <= i)
			{
                if (f[Ctr-1].StartsWith("InstallPath") == true)
                {
                    IndexInstFolder = Ctr - 1;
                }
                Ctr = checked(Ctr + 1);
			}

            Ctr = 1;
            while (Ctr <= i)
            {
                if (f[Ctr-1].StartsWith("InstallName") == true)
                {
                    IndexName = Ctr - 1;
                }
                Ctr = checked(Ctr + 1);
            }

            Ctr = 1;
            while (Ctr <= i)
            {
                if (f[Ctr-1].StartsWith("VISIVersion") == true)
                {
                    IndexVISIVer = Ctr - 1;
                }
                Ctr = checked(Ctr + 1);
            }

            int PosStart = 0;
            int PosEnd = 0;
			Ctr = 1;
			while (Ctr <= f[IndexVISIVer].Length)
			{
				if (Operators.CompareString(Conversions.ToString(f[IndexVISIVer][Ctr-1]), "\"", false) == 0)
				{
					if (PosStart == 0)
					{
						PosStart = checked(Ctr + 1);
					}
					else
					{
						PosEnd = checked(Ctr + 1);
					}
				}

                Ctr = checked(Ctr + 1);
			}

			VISIVersion = Strings.Mid(f[IndexVISIVer],PosStart,checked(PosEnd - PosStart -1));


			PosStart = 0;
			PosEnd = 0;

			Ctr = 1;
			while (Ctr <= f[IndexInstFolder].Length)
			{
				if (Operators.CompareString(Conversions.ToString(f[IndexInstFolder][Ctr - 1]), "\"", false) == 0)
				{
					if (PosStart == 0)
					{
						PosStart = checked(Ctr + 1);
					}
					else
					{
						PosEnd = checked(Ctr + 1);
					}
				}

				Ctr = checked(Ctr + 1);
			}
			FileFolder = Strings.Mid(f[IndexInstFolder], PosStart, checked(PosEnd - PosStart -1));


			PosStart = 0;
			PosEnd = 0;
			Ctr = 1;
			while (Ctr <= f[IndexName].Length)
			{
				if (Operators.CompareString(Conversions.ToString(f[IndexName][Ctr - 1]), "\"", false) == 0)
				{
					if (PosStart == 0)
					{
						PosStart = checked(Ctr + 1);
					}
					else
					{
						PosEnd = checked(Ctr + 1);
					}
				}

				Ctr = checked(Ctr + 1);
			}
			Name = Strings.Mid(f[IndexName], PosStart, checked(PosEnd - PosStart - 1));

            if (Operators.CompareString(FileFolder, null, false) != 0)
            {
                FileFolder = My.MyProject.Application.Info.DirectoryPath + @"\" + FileFolder;
                return true;
            }

            return false;
		}

		public static bool CopyFolder(string SourceFolder, string DestinationFolder)
		{
			if (!Directory.Exists(SourceFolder))
			{
				return false;
			}

			if (!Directory.Exists(DestinationFolder))
			{
				Directory.CreateDirectory(DestinationFolder);
			}

			try
			{
				My.MyProject.Computer.FileSystem.CopyDirectory(SourceFolder, DestinationFolder, true);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
				return false;
			}
			return true;
		}

		public static bool CopyRegAsm(string SourceFile, string DestinationFolder)
		{
			DestinationFolder = DestinationFolder + @"\Regasm.exe";
			if (!File.Exists(SourceFile))
			{
				return false;
			}

			try
			{
				My.MyProject.Computer.FileSystem.CopyFile(SourceFile, DestinationFolder, true);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
				return false;
			}
			return true;
		}

		public static bool CreateMenu(string InstallFolderVISI)
		{

            bool functionReturnValue = default;
			string menuFile;
			string[] fMenu;
            List<string> MenuList = new List<string>();

			menuFile = My.MyProject.Application.Info.DirectoryPath + @"\menu.ini";
			if (!File.Exists(menuFile))
			{
				return false;
			}

			fMenu = File.ReadAllLines(menuFile,Encoding.UTF8);

			object listObject = MenuList;
			LookForMenu(InstallFolderVISI,ref listObject, false);
			MenuList = (List<string>)listObject;
            AddMenu(MenuList, fMenu);
            return functionReturnValue;
		}

		public static bool CreateMenuPV(string InstallFolderVISI)
		{

            bool functionReturnValue = default;
			string menuFile;
			string[] fMenu;
            List<string> MenuList = new List<string>();

            menuFile = My.MyProject.Application.Info.DirectoryPath + @"\menu_pv.ini";

			if (!File.Exists(menuFile))
			{
				return false;
			}

			fMenu = File.ReadAllLines(menuFile,Encoding.UTF8);

            object listObject = MenuList;
            LookForMenu(InstallFolderVISI,ref listObject, true);
            MenuList = (List<string>)listObject;
            AddMenu(MenuList, fMenu);
            return functionReturnValue;
		}

        public static void LookForMenu(string Folder, ref object List, bool plotview = false)
        {
            int IndexUOUP = default, UseOSUserProfile = default;
            if (Operators.CompareString(Conversions.ToString(Folder[Folder.Length-1]), @"\", false) == 0 | Operators.CompareString(Conversions.ToString(Folder[Folder.Length-1]), "/", false) == 0)
            {
                Folder = Strings.Left(Folder, checked(Folder.Length - 1));
            }
            while (Operators.CompareString(Conversions.ToString(Folder[Folder.Length-1]), @"\", false) != 0)
            {
                Folder = Strings.Left(Folder, checked(Folder.Length - 1));
            }

            string ini = Folder + @"init.cfg";

            if (!File.Exists(ini))
            {
                MessageBox.Show(My.Resources.LangResource.IniNotFound);
                return;
            }
            string[] f = File.ReadAllLines(ini);
            int i = f.Length;
            int Ctr = 1;
            while (Ctr <= i)
            {
                if (f[Ctr-1].StartsWith("^UseOSUserProfile") == true)
                {
                    UseOSUserProfile = Ctr - 1;
                }
                Ctr = checked(Ctr + 1);
            }

            string UsePath = null;
            string st = null;
            int PosStart = 0;
            int PosEnd = 0;

            Ctr = 1;
            while (Ctr <= f[UseOSUserProfile].Length)
            {
                if (Operators.CompareString(Conversions.ToString(f[UseOSUserProfile][Ctr - 1]), "=", false) == 0 && PosStart == 0)
                {
                    PosStart = Ctr;
                }
                Ctr = checked(Ctr + 1);
            }
            if (Strings.Mid(f[UseOSUserProfile], checked(PosStart + 1), 3).Contains("0"))
            {
                st = Conversions.ToString(0);
            }
            else
            {
                st = Conversions.ToString(1);
            }

            if (Conversions.ToDouble(st) == 0)
            {
                i = f.Length;
                Ctr = 1;
                while (Ctr <= i)
                {
                    if (f[Ctr-1].StartsWith("$USERPROFILESFOLDER") == true)
                    {
                        IndexUOUP = Ctr - 1;
                    }
                    Ctr = checked(Ctr + 1);
                }

                PosStart = 0;
                PosEnd = 0;
                Ctr = 1;
                while (Ctr <= f[IndexUOUP].Length)
                {
                    if (Operators.CompareString(Conversions.ToString(f[IndexUOUP][Ctr - 1]), "=", false) == 0 | Operators.CompareString(Conversions.ToString(f[IndexUOUP][Ctr - 1]), ";", false) == 0)
                    {
                        if (PosStart == 0)
                        {
                            PosStart = checked(Ctr + 1);
                        }
                        else
                        {
                            PosEnd = checked(Ctr - 1);
                        }
                    }
                    Ctr = checked(Ctr + 1);
                }

                UsePath = Strings.Mid(f[IndexUOUP], checked(PosStart + 1), checked(PosEnd - PosStart));
                UsePath = UsePath + @"\";

            }
            else
            {
                string Version;
                int FilStart = 0;
                int FilEnd = 0;
                int VerAct = 0;
                Ctr = 1;
                while (Ctr <= Folder.Length)
                {
                    if (Operators.CompareString(Conversions.ToString(Folder[Ctr - 1]), @"\", false) == 0)
                    {
                        if (VerAct == 0)
                        {
                            FilStart = checked(Ctr + 1);
                            VerAct = 1;
                        }
                        else
                        {
                            FilEnd = checked(Ctr - 1);
                            VerAct = 0;
                        }
                    }
                    Ctr = checked(Ctr + 1);
                }

                if (FilStart > FilEnd)
                {
                    Version = Strings.Mid(Folder, checked(FilEnd + 2), checked(FilStart - FilEnd - 3));
                }
                else
                {
                    Version = Strings.Mid(Folder, FilStart, checked(FilEnd - FilStart + 1));
                }

                UsePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Vero Software\" + Version + @"\";
            }

            string[] fileNames;
            fileNames = Directory.GetFileSystemEntries(UsePath, "*", SearchOption.AllDirectories);
            foreach (var fileName in fileNames)
            {
                string FilFind = Path.GetFileName(fileName);
                if (plotview == false)
                {
                    if (string.Compare(@"ext3d.mnu", FilFind, true) == 0 && fileName.Contains(@"\Ger\") && !(fileName.Contains("Rollback")))
                    {
                        NewLateBinding.LateCall(List, null, "Add", new object[] { fileName }, null, null, null, true);
                    }
                }
                else if (string.Compare("plotview.mnu", FilFind, true) == 0 && fileName.Contains(@"\Ger\") && !(fileName.Contains("Rollback")))

                {
                    NewLateBinding.LateCall(List, null, "Add", new object[] { fileName }, null, null, null, true);
                }
            }
        }

        public static void AddMenu(object List, string[] menu)
        {
            var loopTo = Conversions.ToInteger(NewLateBinding.LateGet(List, null, "count", new object[] { }, null, null, null)) - 1;
            for (int z = 0; z <= loopTo; z++)
            {
                StreamWriter sw = new StreamWriter(Conversions.ToString(NewLateBinding.LateIndexGet(List, new object[] { z }, null)), true, Encoding.Default);

                sw.WriteLine();
                int i = Enumerable.Count(menu) - 1;
                for (int stri = 0; stri <= i; stri++)
                    sw.WriteLine(menu[stri]);
                sw.Flush();
                sw.Close();
            }
        }
    }
}
