namespace InstallTool.My
{
    // The VB project's My namespace: My.Application and My.Computer.
    internal static class MyProject
    {
        internal static Microsoft.VisualBasic.ApplicationServices.ApplicationBase Application { get; } = new Microsoft.VisualBasic.ApplicationServices.ApplicationBase();

        internal static Microsoft.VisualBasic.Devices.Computer Computer { get; } = new Microsoft.VisualBasic.Devices.Computer();
    }
}
