// Stand-in for VISI CAD (the host program): VISI's part and no more. It reports the product version it is
// given, creates the extension ccPlugin_VISI.Exec, starts it up and runs the menu command.
// Usage: VISI.exe <product version, such as 2017.0.1234> <menu id>
using System;
using ccPlugin_VISI;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        VISICAD.VISIApplicationClass.ProductVersion = args[0];
        int menuId = int.Parse(args[1]);
        string directory = AppDomain.CurrentDomain.BaseDirectory;
        Exec._Exec extension = new Exec();
        Console.WriteLine("vcExtStartUp: " + extension.vcExtStartUp(ref directory, "ccPlugin_VISI"));
        Console.WriteLine("vcExtMenuExec: " + extension.vcExtMenuExec(ref menuId));
    }
}
