// Stand-in for VISI CAD's COM type library VISICAD (VISI is the host program): its application object.
using System.Runtime.InteropServices;

namespace VISICAD
{
    public interface VISIApplication
    {
        void Version(out string productVersion, out string comVersion);
    }

    [ProgId("VISICAD.VISIApplication")]
    public class VISIApplicationClass : VISIApplication
    {
        // The product version that the VISI stand-in reports, such as "2017.0.1234".
        public static string ProductVersion = "";

        public void Version(out string productVersion, out string comVersion)
        {
            productVersion = ProductVersion;
            comVersion = typeof(VISIApplicationClass).Assembly.GetName().Version.ToString();
        }
    }
}
