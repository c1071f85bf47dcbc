using System;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;

namespace ccPlugin_VISI
{
    [Guid("43308a69-0b55-41cc-adf8-5f7b044fd8ab")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComClass(ClassId, InterfaceId, EventsId)]
    public class Exec : Exec._Exec
    {
        // A creatable COM class must have a public parameterless
        // constructor, otherwise, the class will not be
        // registered in the COM registry and cannot be created
        // via CreateObject.
        public const string ClassId = "43308a69-0b55-41cc-adf8-5f7b044fd8ab";
        public const string InterfaceId = "AE209B94-1765-4C0C-B676-F039066D93D8";
        public const string EventsId = "19D8792A-1674-4F12-8BEC-E5A598B22E2B";

        private VISI_Helper m_helper;

        public short vcExtMenuExec(ref int MenuID)
        {
            return m_helper.MenuExec(ref MenuID);
        }

        public short vcExtStartUp(ref string Directory, string ExtensionName)
        {
            return m_helper.StartUp(ref Directory, ExtensionName);
        }

        public Exec()
        {
            m_helper = new VISI_Helper();
        }

        [ComVisible(true)]
        [Guid("ae209b94-1765-4c0c-b676-f039066d93d8")]
        public interface _Exec
        {
            [DispId(1)]
            short vcExtMenuExec(ref int MenuID);
            [DispId(2)]
            short vcExtStartUp(ref string Directory, string ExtensionName);
        }
    }
}
