using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Evvetia_Tools
{
    internal static class Tools
    {
        private const int GW_HWNDFIRST = 0;

        private const int GW_HWNDLAST = 1;

        private const int GW_HWNDNEXT = 2;

        private const int GW_HWNDPREV = 3;

        private const int GW_OWNER = 4;

        private const int GW_CHILD = 5;

        private const int GWL_HINSTANCE = -6;

        private const int GWL_STYLE = -16;

        private const int GWL_EXSTYLE = -20;

        private const uint WS_EX_TOOLWINDOW = 128u;

        private const uint WS_EX_APPWINDOW = 262144u;

        private const int GA_PARENT = 1;

        private const int GA_ROOT = 2;

        private const int GA_ROOTOWNER = 3;

        public delegate int Integer_Winapi_Integer(int x);

        [DllImport("kernel32", ExactSpelling = true, EntryPoint = "LoadLibraryA", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern IntPtr LoadLibrary([MarshalAs(UnmanagedType.VBByRefStr)] ref string dllName);

        [DllImport("kernel32", ExactSpelling = true, EntryPoint = "FreeLibrary", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int FreeLibrary(IntPtr hModule);

        [DllImport("kernel32", ExactSpelling = true, EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern IntPtr GetProcAddress(IntPtr hModule, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpProcName);

        [DllImport("user32.dll", ExactSpelling = true, EntryPoint = "FindWindowW", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern IntPtr FindWindow([MarshalAs(UnmanagedType.LPWStr)] string lpClassName, [MarshalAs(UnmanagedType.LPWStr)] string lpWindowName);

        [DllImport("user32.dll", ExactSpelling = true, EntryPoint = "IsWindowVisible", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool IsWindowVisible(IntPtr hWnd);

        [DllImport("user32.dll", ExactSpelling = true, EntryPoint = "GetParent", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern IntPtr GetParent(IntPtr hWnd);

        [DllImport("user32.dll", ExactSpelling = true, EntryPoint = "GetWindow", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern IntPtr GetWindow(IntPtr hwnd, long wCmd);

        [DllImport("user32.dll", ExactSpelling = true, EntryPoint = "GetWindowLongW", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern IntPtr GetWindowLongPtr(IntPtr hwnd, long nIndex);

        [DllImport("user32.dll", ExactSpelling = true, EntryPoint = "GetAncestor", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern IntPtr GetAncestor(IntPtr hwnd, uint gaFlags);

        [DllImport("user32.dll", ExactSpelling = true, EntryPoint = "GetWindowThreadProcessId", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern uint GetWindowThreadProcessId(IntPtr hwnd, ref uint lpdwProcessId);

        [DllImport("user32", ExactSpelling = true, EntryPoint = "GetWindowTextLength", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int GetWindowTextLength(IntPtr hwnd);

        [DllImport("user32", ExactSpelling = true, EntryPoint = "GetWindowTextA", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int GetWindowText(IntPtr hwnd, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpString, int cch);

        [DllImport("user32", ExactSpelling = true, EntryPoint = "SetWindowTextW", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern long SetWindowText([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpString);

        public static byte[] GetByteOrderMarkLE()
        {
            return GetByteOrderMark(false);
        }

        public static byte[] GetByteOrderMarkBE()
        {
            return GetByteOrderMark(true);
        }

        public static byte[] GetByteOrderMark(bool bigEndian)
        {
            return new UnicodeEncoding(bigEndian, byteOrderMark: true, throwOnInvalidBytes: true).GetPreamble();
        }

        public static byte[] GetBytesAsUnicodeBE(string str)
        {
            return GetBytesAsUnicode(str, bigEndian: true);
        }

        public static byte[] GetBytesAsUnicodeLE(string str)
        {
            return GetBytesAsUnicode(str, bigEndian: false);
        }

        public static byte[] GetBytesAsUnicode(string str, bool bigEndian)
        {
            return new UnicodeEncoding(bigEndian, byteOrderMark: true, throwOnInvalidBytes: true).GetBytes(str);
        }

        public static void AddSlash(ref string str)
        {
            int length = str.Length;
            if (length == 0)
            {
                str += "\\";
            }
            else if (str.ElementAt(length - 1) != '\\')
            {
                str += "\\";
            }
        }

        public static int TestReadWritePermission(ref string filePath)
        {
            int result = 0;
            if (Directory.Exists(filePath))
            {
                string str = filePath;
                AddSlash(ref str);
                string value = DateAndTime.Now.ToString();
                str = str + ValidateName_File(ref value) + ".txt";
                string content = "ABC\r\nABC_123\r\n";
                string text = "";
                WriteFileUnicodeBE(ref str, ref content);
                text = ReadFile(ref str);
                File.Delete(str);
                if (content == text)
                {
                    result = 1;
                }
                else
                {
                    string message = "String written \r\n'" + content + "'\r\n does not match string read\r\n'" + text + "'";
                    throw new Exception(message);
                }
            }
            return result;
        }

        public static string ValidateName_File(ref string fileName)
        {
            string text = "";
            int index = 0;
            int length = fileName.Length;
            char c = '\0';
            int lastIndex = length - 1;
            index = 0;
            while (index <= lastIndex)
            {
                c = fileName.ElementAt(index);
                switch (c)
                {
                    case ':':
                    case '*':
                    case '?':
                    case '"':
                    case '<':
                    case '>':
                    case '|':
                    case '/':
                    case '\\':
                        c = '_';
                        break;
                }
                text += c;
                index++;
            }
            return text;
        }

        public static int WriteFileUnicodeBE(ref string fileName, ref string content)
        {
            return WriteFileUnicode(ref fileName, ref content, bigEndian: true);
        }

        public static int WriteFileUnicodeLE(ref string fileName, ref string content)
        {
            return WriteFileUnicode(ref fileName, ref content, bigEndian: false);
        }

        public static int WriteFileUnicode(ref string fileName, ref string content, bool bigEndian)
        {
            int num = 0;
            if (fileName.Length > 0)
            {
                string directory;
                try
                {
                    directory = Path.GetDirectoryName(Path.GetFullPath(fileName));
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    directory = "";
                    ProjectData.ClearProjectError();
                }
                if (Directory.Exists(directory))
                {
                    string tempFileName = fileName + ".tmp";
                    FileStream fileStream = new FileStream(tempFileName, FileMode.Create, FileAccess.Write);
                    byte[] bytes;
                    byte[] bytesAsUnicode;
                    if (bigEndian)
                    {
                        bytes = GetByteOrderMarkBE();
                        bytesAsUnicode = GetBytesAsUnicodeBE(content);
                    }
                    else
                    {
                        bytes = GetByteOrderMarkLE();
                        bytesAsUnicode = GetBytesAsUnicodeLE(content);
                    }
                    try
                    {
                        fileStream.Write(bytes, 0, bytes.Length);
                        fileStream.Write(bytesAsUnicode, 0, bytesAsUnicode.Length);
                    }
                    finally
                    {
                        fileStream.Close();
                    }
                    File.Copy(tempFileName, fileName, overwrite: true);
                    File.Delete(tempFileName);
                    num = 1;
                }
            }
            return num;
        }

        public static long GetFileSize(ref string fileName)
        {
            long result = 0L;
            try
            {
                FileStream fp = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                result = GetFileSize(ref fp);
                fp.Close();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                result = 0L;
                ProjectData.ClearProjectError();
            }
            return result;
        }

        public static string ReadFile(ref string fileName)
        {
            string result = "";
            long fileSize = GetFileSize(ref fileName);
            if (fileSize > 0)
            {
                byte[] array = new byte[checked((int)fileSize + 1)];
                FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                fileStream.Read(array, 0, array.Length);
                fileStream.Close();
                bool littleEndian = false;
                bool bigEndian = false;
                bool utf8 = false;
                byte firstByte = array.ElementAt(0);
                if (firstByte == 254)
                {
                    if (array.Length >= 2 && array.ElementAt(1) == 255)
                    {
                        bigEndian = true;
                    }
                }
                else if (firstByte == 255)
                {
                    if (array.Length >= 2 && array.ElementAt(1) == 254)
                    {
                        littleEndian = true;
                    }
                }
                else if (firstByte == 239 && array.Length >= 3 && array.ElementAt(1) == 187 && array.ElementAt(2) == 191)
                {
                    utf8 = true;
                }
                if (bigEndian || littleEndian)
                {
                    result = new UnicodeEncoding(bigEndian, byteOrderMark: false).GetString(array, 2, checked(array.Length - 2 - 1));
                }
                else if (utf8)
                {
                    result = new UTF8Encoding(encoderShouldEmitUTF8Identifier: false, throwOnInvalidBytes: true).GetString(array, 3, checked(array.Length - 3 - 1));
                }
                else
                {
                    result = new ASCIIEncoding().GetString(array, 0, checked(array.Length - 1));
                }
            }
            return result;
        }

        public static long GetFileSize(ref FileStream fp)
        {
            long result = 0L;
            try
            {
                long position = fp.Position;
                fp.Seek(0L, SeekOrigin.End);
                result = fp.Position;
                fp.Seek(position, SeekOrigin.Begin);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                result = 0L;
                Interaction.MsgBox(ex.Message);
                ProjectData.ClearProjectError();
            }
            return result;
        }

        public static int wtoi(string str)
        {
            int result = 0;
            str = str.Trim();
            int length = str.Length;
            char c = '\0';
            string text = "";
            bool nonDigit = false;
            bool negative = length > 0 && str.ElementAt(0) == '-';
            int index = negative ? 1 : 0;
            while (index < length & !nonDigit)
            {
                c = str.ElementAt(index);
                if (c >= '0' & c <= '9')
                {
                    text += c;
                    index++;
                    continue;
                }
                nonDigit = true;
                break;
            }
            if (text.CompareTo("") != 0)
            {
                result = decimal.ToInt32(Conversions.ToDecimal((negative ? "-" : "") + text));
            }
            return result;
        }

        public static IntPtr GetHwndFromPID(long PID)
        {
            IntPtr result = IntPtr.Zero;
            IntPtr hwnd;
            for (hwnd = FindWindow(null, null); hwnd != IntPtr.Zero & result == IntPtr.Zero; hwnd = GetWindow(hwnd, GW_HWNDNEXT))
            {
                if (!IsWindowVisible(hwnd) || GetParent(hwnd) != IntPtr.Zero)
                {
                    continue;
                }
                bool noOwner = GetWindow(hwnd, GW_OWNER) == IntPtr.Zero;
                long exStyle = (long)GetWindowLongPtr(hwnd, GWL_EXSTYLE);
                if (((exStyle & WS_EX_TOOLWINDOW) == 0L && noOwner) || ((exStyle & WS_EX_APPWINDOW) != 0L && !noOwner))
                {
                    uint processId = unchecked((uint)PID);
                    GetWindowThreadProcessId(hwnd, ref processId);
                    if (processId == PID && GetAncestor(hwnd, GA_ROOT) == hwnd)
                    {
                        result = hwnd;
                    }
                }
            }
            return result;
        }
    }
}
