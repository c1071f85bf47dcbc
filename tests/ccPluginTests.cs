using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ccPlugin_VISI;
using Evvetia_Tools;
using Xunit;

// ccPlugin_VISI as VISI runs it: create Exec, vcExtStartUp, vcExtMenuExec. The test plays the calling
// catalogue program's side of the handshake in the temp folder of the VISI year it reports.
public class ccPluginTests : IDisposable
{
    private static readonly string Folder = Path.Combine(Path.GetTempPath(), "EvveTia", "ccPlugin_Visi_2031");
    private static readonly string InitFile = Path.Combine(Folder, "ccPluginInit.txt");
    private static readonly string InsertFile = Path.Combine(Folder, "ccPluginInsert.txt");
    private static readonly string ResultFile = Path.Combine(Folder, "ccPluginResult.txt");
    private static readonly string InsertLibrary = Path.Combine(Path.GetDirectoryName(typeof(Exec).Assembly.Location), "libccPluginInsert.so");

    public ccPluginTests()
    {
        VISICAD.VISIApplicationClass.ProductVersion = "2031.0.1234";
        Dispose();
        Directory.CreateDirectory(Folder);
    }

    public void Dispose()
    {
        if (Directory.Exists(Folder))
        {
            Directory.Delete(Folder, true);
        }
    }

    private static string[] MenuExec(int menuId)
    {
        Exec._Exec extension = new Exec();
        string directory = Path.GetDirectoryName(typeof(Exec).Assembly.Location);
        Assert.Equal(1, extension.vcExtStartUp(ref directory, "ccPlugin_VISI"));
        return Boxes.ShownBy(() => Assert.Equal(1, extension.vcExtMenuExec(ref menuId))).ToArray();
    }

    // Once the plugin has written its init file, offer the insert with this library.
    private static Task<string> AnswerWith(string library)
    {
        return Task.Run(() =>
        {
            while (!File.Exists(InitFile) || File.Exists(InitFile + ".tmp"))
            {
                Thread.Sleep(100);
            }
            File.WriteAllText(InsertFile + ".tmp", "DLL_NAME=" + library + "\r\nCAD_FILE=part.x_t\r\nATT_FILE=part.att\r\n");
            File.Move(InsertFile + ".tmp", InsertFile);
            return File.ReadAllText(InitFile);
        });
    }

    [Fact]
    public async Task InsertRunsTheCallersLibraryAndWritesItsResult()
    {
        Task<string> init = AnswerWith(InsertLibrary);
        Assert.Empty(MenuExec(1));
        Assert.Equal("PID=" + Process.GetCurrentProcess().Id + "\r\nRESULT=1\r\n", await init);
        Assert.Equal("RESULT=1\r\n", File.ReadAllText(ResultFile));
    }

    [Fact]
    public void NoAnswerWithinTheWaitAsksAndCancelWritesMinusOne()
    {
        string[] boxes = MenuExec(1);
        Assert.StartsWith("The calling process does not respond", Assert.Single(boxes));
        Assert.Equal("RESULT=-1\r\n", File.ReadAllText(ResultFile));
    }

    [Fact]
    public void LibraryNotFoundWritesResultZero()
    {
        string missing = InsertLibrary + ".missing";
        AnswerWith(missing);
        Assert.Equal(new[] { "Failed to load library: \r\n'" + missing + "'" }, MenuExec(1));
        Assert.Equal("RESULT=0\r\n", File.ReadAllText(ResultFile));
    }

    [Fact]
    public void NoFolderWritesNothing()
    {
        Dispose();
        Assert.Equal(new[] { "No data to insert" }, MenuExec(1));
        Assert.False(Directory.Exists(Folder));
    }

    [Fact]
    public void InitFileAlreadyThereWritesNothing()
    {
        File.WriteAllText(InitFile, "PID=1");
        Assert.Equal(new[] { "Another insert is in progress" }, MenuExec(1));
        Assert.Equal("PID=1", File.ReadAllText(InitFile));
        Assert.False(File.Exists(ResultFile));
    }

    [Fact]
    public void UnknownMenuIdWritesNothing()
    {
        Assert.Equal(new[] { "Unknown command: '2'" }, MenuExec(2));
        Assert.Empty(Directory.GetFiles(Folder));
    }

    [Fact]
    public void ReadVisiPluginFileInsertKeepsAnEqualsSignInsideAValue()
    {
        var helper = new VISI_Helper();
        string directory = "";
        helper.StartUp(ref directory, "ccPlugin_VISI");
        Assert.Equal(1, helper.Initialize());
        File.WriteAllText(InsertFile, "DLL_NAME=/lib/a=b.so\r\nCAD_FILE=c=d.x_t\r\nATT_FILE=e.att\r\n");
        string dllName = "", cadFile = "", attFile = "";
        helper.ReadVisiPluginFile_Insert(ref dllName, ref cadFile, ref attFile);
        Assert.Equal(new[] { "/lib/a=b.so", "c=d.x_t", "e.att" }, new[] { dllName, cadFile, attFile });
    }

    [Theory]
    [InlineData("utf-16BE")]
    [InlineData("utf-16")]
    [InlineData("utf-8")]
    [InlineData("us-ascii")]
    public void ReadFileDetectsTheByteOrderMark(string encodingName)
    {
        Encoding encoding = Encoding.GetEncoding(encodingName);
        string file = Path.Combine(Folder, "read.txt");
        File.WriteAllBytes(file, encoding.GetPreamble().Concat(encoding.GetBytes("RESULT=1\r\n")).ToArray());
        Assert.Equal("RESULT=1\r\n", Tools.ReadFile(ref file));
    }

    [Fact]
    public void WtoiReadsTheLeadingDigits()
    {
        Assert.Equal(2017, Tools.wtoi(" 2017.0.1234 "));
        Assert.Equal(0, Tools.wtoi("VISI"));
        Assert.Equal(0, Tools.wtoi(""));
    }

    [Fact]
    public void GetHwndFromPIDFindsTheMainWindowOfThisProcess()
    {
        Assert.NotEqual(IntPtr.Zero, Tools.GetHwndFromPID(Process.GetCurrentProcess().Id));
    }

    [Fact]
    public void ValidateNameFileReplacesWhatAFileNameCannotHold()
    {
        string name = "12/10/2026 18:16:51 a\\b*?\"<>|";
        Assert.Equal("12_10_2026 18_16_51 a_b______", Tools.ValidateName_File(ref name));
    }
}
