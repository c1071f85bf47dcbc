using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using VisiCad = VISICAD.VISIApplication;

using Evvetia_Tools;

namespace ccPlugin_VISI
{

    public class VISI_Helper
    {
        private int m_isInitialized = 0;
        private string m_initErrorMsg = "";
        private string m_tempPath;						// Windows:	C:/Users/<user>/AppData/Temp/
        private string m_visiTempDir	 ;				// EvveTia/ccPlugin_VISI_2015/	Directory for Helper to communicate with main Evvetia15 plugin
        private string m_visiTempFile_Init	 ;				// Start VISI Helper at first and give feedback to main Plugin as soon as possible
        private string m_visiTempFile_Result ;				// Passing back a result after Init
        private string m_visiTempFile_Insert ;				// Passing back a insert request (parameters) and wait for main Plugin to insert data

        private uint m_pid = 0;
        private uint m_waitSec = 0;
        private uint m_waitAbortSecMax = 0;

        public VISI_Helper()
        {
        }

        public int Initialize()
        {
            int isOk = 0;
            string cmd = "";
            int visiVersion = 0;
            string visiVersionAsYearString = "";


            try
            {
                cmd = "GetCurrentProcessId()";
                m_pid = Convert.ToUInt32(Process.GetCurrentProcess().Id);

                cmd = "GetTempPath()";
                m_tempPath = Path.GetTempPath();
                Tools.AddSlash(ref m_tempPath);
                
                // Set's some global var, not all variabels will be initialized
                {
                    cmd = "Initialize temporary directory";
                    visiVersion = Tools.wtoi(GetVisiVersionFromCaption(Convert.ToInt32(m_pid)));
                    if (visiVersion >=2017)
                    {
                        visiVersionAsYearString = visiVersion.ToString();
                        m_visiTempDir = m_tempPath + ccVisiDefines.TempDirectory_Prefix + visiVersionAsYearString;
                        Tools.AddSlash(ref m_visiTempDir);
                        m_visiTempFile_Init = m_visiTempDir + ccVisiDefines.FileName_Visi_Plugin_Init;
                        m_visiTempFile_Insert = m_visiTempDir + ccVisiDefines.FileName_Visi_Plugin_Insert;
                        m_visiTempFile_Result = m_visiTempDir + ccVisiDefines.FileName_Visi_Plugin_Result;
                    }
                    
                }

                cmd = "CreateObject('VISICAD.VISIAPPLICATION')";
                string productVersion = "";
                string comVersion = "";
                var visiApp = (VisiCad)Microsoft.VisualBasic.Interaction.CreateObject("VISICAD.VISIAPPLICATION", "");
                cmd = "VISICAD::GetVersion (...)";
                visiApp.Version(out productVersion, out comVersion);
                
                cmd = "SplitVersion ()";
                var parts = productVersion.Split(' ');
                if (parts.Length > 0) {
                    parts = parts.ElementAt(0).Split('.');
                }
                if (parts.Length > 0)
                {
                    parts = parts.ElementAt(0).Split(',');
                }
                if (parts.Length > 0)
                {
                    visiVersionAsYearString = parts.ElementAt(0);
                    visiVersion = Tools.wtoi(visiVersionAsYearString);
                    visiVersionAsYearString = visiVersion.ToString();
                    m_visiTempDir = m_tempPath + ccVisiDefines.TempDirectory_Prefix + visiVersionAsYearString;
                    Tools.AddSlash(ref m_visiTempDir);
                    m_visiTempFile_Init = m_visiTempDir + ccVisiDefines.FileName_Visi_Plugin_Init;
                    m_visiTempFile_Insert = m_visiTempDir + ccVisiDefines.FileName_Visi_Plugin_Insert;
                    m_visiTempFile_Result = m_visiTempDir + ccVisiDefines.FileName_Visi_Plugin_Result;
                }
                else
                {
                    var ex = "Failed to get version from API: '"+ productVersion +"'";
                    throw new Exception(ex);
                }


                // Test write permission for temp directory
                cmd = m_tempPath + ":   Test write permission";
                if (Tools.TestReadWritePermission(ref m_tempPath) > 0)
                {
                    isOk = 1;
                }
            }
            catch (Exception ex)
            {
                isOk = -1;

                {
                    var errorMsg = "Failed to initialize CADClick plugin for VISI" +
                                "\r\n\r\n" + cmd +
                                "\r\nHRESULT: 0x" + Conversion.Hex(ex.HResult) + "\r\n" + ex.Message;
                    m_initErrorMsg = errorMsg;
                }

                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            }
            return isOk;
        }


        public int WriteVisiPluginFile_Init( int result)
        {
            string txt = "";
            txt = ccVisiDefines.VarName_ProcessId + ccVisiDefines.VarName_Delimiter + m_pid.ToString() + "\r\n";
            txt = txt + ccVisiDefines.VarName_Result + ccVisiDefines.VarName_Delimiter + result.ToString() + "\r\n";
            return Tools.WriteFileUnicodeBE(ref m_visiTempFile_Init,ref txt);
        }

        public int WriteVisiPluginFile_Result( int result)
        {
            string txt = "";
            txt = ccVisiDefines.VarName_Result + ccVisiDefines.VarName_Delimiter + result.ToString() + "\r\n";
            return Tools.WriteFileUnicodeBE(ref m_visiTempFile_Result, ref txt);
        }

        public int ReadVisiPluginFile_Insert(ref string dllName, ref string cadFile, ref string attFile)
        {
            int ret = 0;
            string[] lines = Tools.ReadFile(ref m_visiTempFile_Insert).Split('\n');	

            string str = "";
            for (int i = 0; i <= lines.Count() - 1; i++)
            {
                string line = lines.ElementAt(i);
                line = line.TrimEnd('\r');
                var parts = line.Split(ccVisiDefines.VarName_Delimiter.ToCharArray());
                if (parts.Length > 0) {
                    if (string.Compare(parts.ElementAt(0), ccVisiDefines.VarName_DllName, false) == 0)
                    {
                        str = line.Substring(ccVisiDefines.VarName_DllName.Length + ccVisiDefines.VarName_Delimiter.Length);
                        dllName = str;
                    } else if (string.Compare(parts.ElementAt(0), ccVisiDefines.VarName_CadFile, false) == 0)
                    {
                        str = line.Substring(ccVisiDefines.VarName_CadFile.Length + ccVisiDefines.VarName_Delimiter.Length);
                        cadFile = str;
                    } else if (string.Compare(parts.ElementAt(0), ccVisiDefines.VarName_AttFile, false) == 0)
                    {
                        str = line.Substring(ccVisiDefines.VarName_AttFile.Length + ccVisiDefines.VarName_Delimiter.Length);
                        attFile = str;
                    }
                }

            }
            

            return ret;
        }


        public short StartUp(ref string Directory, string ExtensionName)
        {
            short ret = 1;  // ACTREG_OK
            


            m_isInitialized = -1;

            m_tempPath  = "";
            m_visiTempDir	 ="";					// EvveTia/ccPlugin_VISI_2015/	Directory for Helper to communicate with main Evvetia15 plugin
            m_visiTempFile_Init	 ="";				// Start VISI Helper at first and give feedback to main Plugin as soon as possible
            m_visiTempFile_Insert	 ="";				// Passing back a insert request (parameters) and wait for main Plugin to insert data
            m_visiTempFile_Result	 ="";				// Passing back a result after Init
            m_initErrorMsg = "";
            m_waitSec = 1;      // Wait cycle = 1sec							
            m_waitAbortSecMax = 5;     // Maximum wait cycles for waiting to get results from main plugin before user feedback





            return ret;
        }

        public short MenuExec( ref int MenuID )
        {
            short ret = 1;      // ACTREG_OK
              
           
            m_isInitialized = Initialize();

            if ( m_isInitialized <= 0 )
            {
                if (string.Compare(m_initErrorMsg, "", false) != 0 ) {
                    Microsoft.VisualBasic.Interaction.MsgBox(m_initErrorMsg, Microsoft.VisualBasic.MsgBoxStyle.Critical | Microsoft.VisualBasic.MsgBoxStyle.MsgBoxSetForeground );
                }
                if(!string.IsNullOrEmpty(m_visiTempDir)) {
                    WriteVisiPluginFile_Init( m_isInitialized );
                }
                ret = 1;
            } else {
            
                if (Directory.Exists(m_visiTempDir) == false  ) {
                    Microsoft.VisualBasic.Interaction.MsgBox("No data to insert", Microsoft.VisualBasic.MsgBoxStyle.Exclamation);
                    ret = 1;
                } else if (File.Exists(m_visiTempFile_Init) == true) {
                    Microsoft.VisualBasic.Interaction.MsgBox("Another insert is in progress", Microsoft.VisualBasic.MsgBoxStyle.Exclamation);
                    ret = 1;
                } else {

                    if ( MenuID == 1 ) {
        
                        IntPtr hLib = IntPtr.Zero;
                        try
                        {
                            if ( WriteVisiPluginFile_Init(1) > 0 ) {

                                int waitSec = 0;
                                ccVisiDefines.InsertProgress exit_mode = ccVisiDefines.InsertProgress.WaitWait;
                                while ( exit_mode == ccVisiDefines.InsertProgress.WaitWait ) {
                                    if (Directory.Exists(m_visiTempDir) == false ) {
                                        exit_mode = ccVisiDefines.InsertProgress.CancelledByCallingProcess;
                                    } else if ( File.Exists(m_visiTempFile_Insert) == true ) {
                                        exit_mode = ccVisiDefines.InsertProgress.WaitDone;
                                    } else {
                                        Thread.Sleep( (int)(m_waitSec*1000) );
                                        waitSec++;
                                        if (  waitSec >= m_waitAbortSecMax) {
                                            waitSec = 0;
                                            if ( Microsoft.VisualBasic.Interaction.MsgBox("The calling process does not respond\r\n\r\nTempDir:\r\n'" + m_visiTempDir + "'", Microsoft.VisualBasic.MsgBoxStyle.OkCancel | Microsoft.VisualBasic.MsgBoxStyle.Information) == Microsoft.VisualBasic.MsgBoxResult.Cancel ) {
                                                exit_mode = ccVisiDefines.InsertProgress.CancelledByUser;
                                            }
                                        }
                                    }
                                }
        
                                if ( exit_mode == ccVisiDefines.InsertProgress.CancelledByCallingProcess ) {
                                    ret = 1;
                                } else if ( exit_mode == ccVisiDefines.InsertProgress.CancelledByUser ) {
                                    ret = 1;
                                    WriteVisiPluginFile_Result( -1 );                                   // Tell the caller that we are aborting by user wish
                                } else {  // exit_mode == ccVisiDefines.InsertProgress.WaitDone

                                    string dllName = "";
                                    string cadFile = "";
                                    string attFile = "";
                                    ReadVisiPluginFile_Insert( ref  dllName,  ref  cadFile,  ref  attFile );
        
                                    int result1 = 0;
                                    hLib = Tools.LoadLibrary(ref dllName );
                                    if ( hLib != IntPtr.Zero ) {
                                        string funcName = "ccPluginInsert";
                                        IntPtr intptr_func = Tools.GetProcAddress(hLib, ref funcName);
                                        if ( intptr_func != IntPtr.Zero ) {
                                            int cancelFlag = -1;
                                            Tools.Integer_Winapi_Integer integer_winapi = (Tools.Integer_Winapi_Integer)Marshal.GetDelegateForFunctionPointer(intptr_func, typeof(Tools.Integer_Winapi_Integer));
                                            result1 = integer_winapi(cancelFlag);
                                        } else {
                                            Microsoft.VisualBasic.Interaction.MsgBox("Function in library : \r\n'" + dllName + "'", Microsoft.VisualBasic.MsgBoxStyle.Exclamation);
                                        }
                                        Tools.FreeLibrary(hLib);
                                        hLib = IntPtr.Zero;
                                    } else {
                                        Microsoft.VisualBasic.Interaction.MsgBox("Failed to load library: \r\n'" + dllName + "'", Microsoft.VisualBasic.MsgBoxStyle.Exclamation);
                                    }
                                    WriteVisiPluginFile_Result( result1 );
                                }
        
        
                            } else {
                                WriteVisiPluginFile_Result( -1 );
                            }
                        }
                        catch (Exception ex) {
                            {
                                if ( hLib != IntPtr.Zero ) {
                                    Tools.FreeLibrary(hLib);
                                    hLib = IntPtr.Zero;
                                }
                                {
                                    var msg = "Critical exception" + "\r\nHRESULT: 0x" + Conversion.Hex(ex.HResult) + "\r\n" + ex.Message;
                                    Microsoft.VisualBasic.Interaction.MsgBox(msg, Microsoft.VisualBasic.MsgBoxStyle.Critical);
                                }
                                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
                            }
                        }
                    } else {
                        Microsoft.VisualBasic.Interaction.MsgBox("Unknown command: '" + MenuID + "'", Microsoft.VisualBasic.MsgBoxStyle.Information);
                    }
                }
            }
              
            return ret;
        }

        public string GetVisiVersionFromCaption(int pid)
        {
            string retVersionString = "";
        
            var caption = Strings.Space(255 + 2);
            Tools.GetWindowText((Tools.GetHwndFromPID(m_pid)), ref caption, 255);
            var location = caption.IndexOf("VISI");
            if (location >= 0)
            {
                location = location + 4;
                caption = caption.Substring(location);
                caption = caption.Trim();
                location = caption.IndexOf(" ");
                if (location < 0) {
                    location = caption.IndexOf(".");
                }
                if (location < 0) {
                    location = caption.IndexOf(",");
                }
                if (location < 0) {
                    location = caption.Length;
                }
                var s = caption.Substring(0, location);
                if (Versioned.IsNumeric(s)) {
                    retVersionString = s;
                }
            }
            return retVersionString;

        }

    }  // class VISI_Helper
}
