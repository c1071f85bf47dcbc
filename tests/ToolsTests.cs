using System.IO;
using Evvetia_Tools;
using Xunit;

public class ToolsTests
{
    [Fact]
    public void ReadFileReadsBackWhatWriteFileUnicodeBEWrote()
    {
        string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        string content = "PID=42\r\nRESULT=1\r\n";
        Assert.Equal(1, Tools.WriteFileUnicodeBE(ref file, ref content));
        Assert.Equal(content, Tools.ReadFile(ref file));
        File.Delete(file);
    }
}
