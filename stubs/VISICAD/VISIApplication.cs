// Stand-in for VISI CAD's COM type library VISICAD (VISI is the host program): its application object.
namespace VISICAD
{
    public interface VISIApplication
    {
        void Version(out string productVersion, out string comVersion);
    }
}
