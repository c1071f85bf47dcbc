namespace ccPlugin_VISI
{
    sealed class ccVisiDefines
    {
        public enum InsertProgress
        {
            WaitWait = 0,
            WaitDone = 1,
            CancelledByCallingProcess = 2,
            CancelledByUser = 3,
        }
        #region "VISI-STRINGS"
        public static readonly byte[] NullByte = new byte[] { 0, 0 }; 

        public static readonly string FileName_Visi_Plugin_Init   = "ccPluginInit.txt";
        public static readonly string FileName_Visi_Plugin_Insert = "ccPluginInsert.txt";
        public static readonly string FileName_Visi_Plugin_Result = "ccPluginResult.txt";

        public static readonly string VarName_ProcessId   = "PID";
        public static readonly string VarName_Delimiter   = "=";
        public static readonly string VarName_DllName     = "DLL_NAME";
        public static readonly string VarName_CadFile     = "CAD_FILE";
        public static readonly string VarName_AttFile     = "ATT_FILE";
        public static readonly string TempDirectory_Prefix = @"EvveTia\ccPlugin_Visi_"; // e.g    "EvveTia\ccPlugin_Visi_2016" for VISI 2016
        public static readonly string VarName_Result      = "RESULT";
        public static readonly string VarName_ErrorMsgName= "ERROR_MSG"; // used for passing an optional error message back to VISI
        #endregion
    }
}
