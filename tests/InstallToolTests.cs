using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using InstallTool;
using Microsoft.Win32;
using Xunit;

// InstallTool as Main runs it. Its folder (install.ini, menu.ini, menu_pv.ini, the customization) is the one
// InstallTool.exe was built into; VISI's folder and its profile are made in a temp folder.
public class InstallToolTests : IDisposable
{
    // Named as Check_DotNetVersion names it: Mono caches a key under the name it was opened with.
    private const string DotNetKey = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\";
    private static readonly string ToolFolder = Path.GetDirectoryName(typeof(Program).Assembly.Location);
    private readonly string m_root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    private readonly string m_visi;
    private readonly string m_profile;
    private readonly string m_installed;
    private readonly string m_registered;

    public InstallToolTests()
    {
        Registry.LocalMachine.CreateSubKey(DotNetKey).SetValue("Release", 528040);
        m_visi = Path.Combine(m_root, "VISI2017");
        m_profile = Path.Combine(m_root, "profiles");
        m_installed = Path.Combine(m_visi, "CADClick");
        m_registered = Path.Combine(m_root, "registered");
        Write(Path.Combine(ToolFolder, "install.ini"), "InstallPath = \"Custom\"\r\nInstallName = \"CADClick\"\r\nVISIVersion = \"2017\"\r\n");
        Write(Path.Combine(ToolFolder, "menu.ini"), "MENU CADClick\r\n");
        Write(Path.Combine(ToolFolder, "menu_pv.ini"), "MENU CADClick PV\r\n");
        Write(Path.Combine(ToolFolder, "Custom", "ccPlugin_VISI.dll"), "plugin");
        Write(Path.Combine(ToolFolder, "Custom", "Data", "parts.txt"), "parts");
        Write(Path.Combine(ToolFolder, "Custom", "Reg.bat"), "#!/bin/sh\ntouch '" + m_registered + "'\n");
        Process.Start("chmod", "+x '" + Path.Combine(ToolFolder, "Custom", "Reg.bat") + "'").WaitForExit();
        Write(Path.Combine(m_visi, "init.cfg"), "^UseOSUserProfile = 0;\r\n$USERPROFILESFOLDER = " + m_profile + @"\Ger;" + "\r\n");
        foreach (string menu in new[] { @"Ger/ext3d.mnu", @"Ger/plotview.mnu", @"Ger/Rollback/ext3d.mnu", @"Eng/ext3d.mnu" })
        {
            Write(Path.Combine(m_profile, menu), "MENU VISI\r\n");
        }
    }

    public void Dispose()
    {
        foreach (string file in new[] { "install.ini", "menu.ini", "menu_pv.ini" })
        {
            File.Delete(Path.Combine(ToolFolder, file));
        }
        Directory.Delete(Path.Combine(ToolFolder, "Custom"), true);
        Directory.Delete(m_root, true);
    }

    private static void Write(string file, string content)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, content);
    }

    private string Menu(string file)
    {
        return File.ReadAllText(Path.Combine(m_profile, file));
    }

    // Once the customization is copied, Main starts its Reg.bat without waiting for it: wait here.
    private List<string> Install()
    {
        List<string> boxes = Boxes.ShownBy(() => Program.Main(new[] { m_visi }));
        for (int wait = 0; wait < 50 && Directory.Exists(m_installed) && !File.Exists(m_registered); wait++)
        {
            Thread.Sleep(100);
        }
        return boxes;
    }

    [Fact]
    public void InstallCopiesRegistersAndAddsTheGermanMenus()
    {
        Assert.Empty(Install());

        Assert.Equal("plugin", File.ReadAllText(Path.Combine(m_installed, "ccPlugin_VISI.dll")));
        Assert.Equal("parts", File.ReadAllText(Path.Combine(m_installed, "Data", "parts.txt")));
        Assert.True(File.Exists(m_registered), "Reg.bat did not run");
        Assert.Equal("MENU VISI\r\n" + Environment.NewLine + "MENU CADClick" + Environment.NewLine, Menu(@"Ger/ext3d.mnu"));
        Assert.Equal("MENU VISI\r\n" + Environment.NewLine + "MENU CADClick PV" + Environment.NewLine, Menu(@"Ger/plotview.mnu"));
        Assert.Equal("MENU VISI\r\n", Menu(@"Ger/Rollback/ext3d.mnu"));
        Assert.Equal("MENU VISI\r\n", Menu(@"Eng/ext3d.mnu"));
    }

    [Fact]
    public void InstallIniMissingStopsBeforeCopying()
    {
        File.Delete(Path.Combine(ToolFolder, "install.ini"));
        Assert.Equal(new[] { "The ini file was not found." }, Install());
        Assert.False(Directory.Exists(m_installed));
    }

    [Fact]
    public void DotNetReleaseTooLowStopsBeforeCopying()
    {
        Registry.LocalMachine.CreateSubKey(DotNetKey).SetValue("Release", 378388);
        Assert.Equal(new[] { InstallTool.My.Resources.LangResource.DotNet45Missing }, Install());
        Assert.False(Directory.Exists(m_installed));
    }

    [Fact]
    public void SourceFolderMissingStopsBeforeTheMenus()
    {
        Write(Path.Combine(ToolFolder, "install.ini"), "InstallPath = \"Missing\"\r\nInstallName = \"CADClick\"\r\nVISIVersion = \"2017\"\r\n");
        Assert.Empty(Install());
        Assert.False(Directory.Exists(m_installed));
        Assert.Equal("MENU VISI\r\n", Menu(@"Ger/ext3d.mnu"));
    }

    [Fact]
    public void InitCfgMissingShowsIniNotFoundAndLeavesTheMenus()
    {
        File.Delete(Path.Combine(m_visi, "init.cfg"));
        Assert.Equal(new[] { "The ini file was not found.", "The ini file was not found." }, Install());
        Assert.True(File.Exists(Path.Combine(m_installed, "ccPlugin_VISI.dll")));
        Assert.Equal("MENU VISI\r\n", Menu(@"Ger/ext3d.mnu"));
    }

    [Fact]
    public void MenuIniMissingAddsOnlyThePlotviewMenu()
    {
        File.Delete(Path.Combine(ToolFolder, "menu.ini"));
        Assert.Empty(Install());
        Assert.Equal("MENU VISI\r\n", Menu(@"Ger/ext3d.mnu"));
        Assert.Contains("MENU CADClick PV", Menu(@"Ger/plotview.mnu"));
    }

    [Fact]
    public void LoadIniTakesTheValuesBetweenTheQuotes()
    {
        string folder = null, name = null, version = null;
        Assert.True(Program.LoadIni(ref folder, ref name, ref version));
        Assert.Equal(ToolFolder + @"\Custom", folder);
        Assert.Equal("CADClick", name);
        Assert.Equal("2017", version);
    }

    // Without a profile folder in init.cfg the menus are in %APPDATA%\Vero Software\<VISI folder's name>\;
    // here %APPDATA% (XDG_CONFIG_HOME) is named with "\Ger\" so that the listed paths hold it.
    [Theory]
    [InlineData(@"\VISI2017\CADClick")]
    [InlineData(@"\Program Files\VISI2017\CADClick")]
    public void LookForMenuTakesTheVisiFolderNameWithoutAProfileFolder(string installFolder)
    {
        string appData = m_root + @"\Ger\AppData";
        string visi = m_root + Path.GetDirectoryName(installFolder.Replace('\\', '/'));
        Write(Path.Combine(visi, "init.cfg"), "^UseOSUserProfile = 1;\r\n");
        Write(Path.Combine(m_root, "Ger", "AppData", "Vero Software", "VISI2017", "ext3d.mnu"), "MENU VISI\r\n");
        string oldAppData = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appData);
        object menus = new List<string>();
        try
        {
            Program.LookForMenu(m_root + installFolder, ref menus);
        }
        finally
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldAppData);
        }
        Assert.Equal(new[] { appData + @"\Vero Software\VISI2017\/ext3d.mnu" }, (List<string>)menus);
    }
}
