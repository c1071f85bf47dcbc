// Stand-in for the VB runtime (Microsoft.VisualBasic.dll) that Debian's Mono lacks:
// Interaction, Conversion, Strings, DateAndTime and the types they use, only the members the project calls.
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Microsoft.VisualBasic
{
    [Flags]
    public enum MsgBoxStyle
    {
        OkOnly = 0,
        OkCancel = 1,
        Critical = 16,
        Exclamation = 48,
        Information = 64,
        MsgBoxSetForeground = 65536,
    }

    public enum MsgBoxResult
    {
        Cancel = 2,
    }

    // Marks a class that VB exposes to COM under these ids; registering it is Windows' part.
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ComClassAttribute : Attribute
    {
        public ComClassAttribute(string _ClassID, string _InterfaceID, string _EventId)
        {
        }
    }

    public static class Interaction
    {
        // The buttons (bits 0-2) and the icon (bits 4-6) have the numbers of MessageBoxButtons and MessageBoxIcon,
        // and the answer those of DialogResult.
        public static MsgBoxResult MsgBox(object Prompt, MsgBoxStyle Buttons = MsgBoxStyle.OkOnly, object Title = null)
        {
            return (MsgBoxResult)MessageBox.Show(Convert.ToString(Prompt), Convert.ToString(Title),
                (MessageBoxButtons)((int)Buttons & 7), (MessageBoxIcon)((int)Buttons & 0x70));
        }

        // Creates the public class registered under ProgId (its [ProgId], else its full name) in the loaded assemblies.
        public static object CreateObject(string ProgId, string ServerName = "")
        {
            Type type = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(assembly => assembly.GetExportedTypes())
                .FirstOrDefault(candidate => candidate.IsClass && !candidate.IsAbstract && string.Equals(
                    ((ProgIdAttribute)Attribute.GetCustomAttribute(candidate, typeof(ProgIdAttribute)))?.Value ?? candidate.FullName,
                    ProgId, StringComparison.OrdinalIgnoreCase));
            if (type == null)
            {
                throw new Exception("Cannot create ActiveX component.");
            }
            return Activator.CreateInstance(type);
        }
    }

    public static class Conversion
    {
        public static string Hex(int Number)
        {
            return Number.ToString("X");
        }
    }

    public static class Strings
    {
        public static string Space(int Number)
        {
            return new string(' ', Number);
        }

        // Start is 1-based; what lies past the end of str is left out.
        public static string Mid(string str, int Start, int Length)
        {
            if (Start < 1 || Length < 0)
            {
                throw new ArgumentException("Start must be at least 1 and Length at least 0.");
            }
            if (str == null || Start > str.Length)
            {
                return "";
            }
            return str.Substring(Start - 1, Math.Min(Length, str.Length - Start + 1));
        }

        public static string Left(string str, int Length)
        {
            if (Length < 0)
            {
                throw new ArgumentException("Length must be at least 0.");
            }
            if (str == null)
            {
                return "";
            }
            return Length >= str.Length ? str : str.Substring(0, Length);
        }
    }

    public static class DateAndTime
    {
        public static DateTime Now
        {
            get { return DateTime.Now; }
        }
    }
}
