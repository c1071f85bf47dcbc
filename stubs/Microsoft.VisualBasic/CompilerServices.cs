// Stand-in for the VB runtime (Microsoft.VisualBasic.dll) that Debian's Mono lacks:
// the helpers that converted VB code calls (Microsoft.VisualBasic.CompilerServices), only the members the project calls.
using System;
using System.Globalization;
using System.Reflection;

namespace Microsoft.VisualBasic.CompilerServices
{
    public static class ProjectData
    {
        [ThreadStatic]
        private static Exception s_error;

        public static void SetProjectError(Exception ex)
        {
            s_error = ex;
        }

        public static void ClearProjectError()
        {
            s_error = null;
        }
    }

    public static class Conversions
    {
        public static string ToString(char Value)
        {
            return Value.ToString();
        }

        public static string ToString(int Value)
        {
            return Value.ToString(CultureInfo.CurrentCulture);
        }

        public static string ToString(object Value)
        {
            return Value == null ? null : Convert.ToString(Value, CultureInfo.CurrentCulture);
        }

        public static decimal ToDecimal(string Value)
        {
            return decimal.Parse(Value, NumberStyles.Any, CultureInfo.CurrentCulture);
        }

        // Nothing is 0; text is read as a number and rounded to even, as VB does.
        public static int ToInteger(object Value)
        {
            return Value is string ? checked((int)Math.Round(ToDouble(Value))) : Convert.ToInt32(Value, CultureInfo.CurrentCulture);
        }

        public static double ToDouble(object Value)
        {
            return Value is string text ? double.Parse(text, NumberStyles.Any, CultureInfo.CurrentCulture) : Convert.ToDouble(Value, CultureInfo.CurrentCulture);
        }
    }

    public static class Operators
    {
        // Nothing equals "".
        public static int CompareString(string Left, string Right, bool TextCompare)
        {
            int result = TextCompare
                ? string.Compare(Left ?? "", Right ?? "", StringComparison.CurrentCultureIgnoreCase)
                : string.CompareOrdinal(Left ?? "", Right ?? "");
            return Math.Sign(result);
        }
    }

    // Calls a member by its name at run time; names match case-insensitively, as in VB.
    public static class NewLateBinding
    {
        private const BindingFlags Lookup = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;

        public static object LateCall(object Instance, Type Type, string MemberName, object[] Arguments, string[] ArgumentNames, Type[] TypeArguments, bool[] CopyBack, bool IgnoreReturn)
        {
            return Instance.GetType().InvokeMember(MemberName, Lookup | BindingFlags.InvokeMethod, null, Instance, Arguments);
        }

        public static object LateGet(object Instance, Type Type, string MemberName, object[] Arguments, string[] ArgumentNames, Type[] TypeArguments, bool[] CopyBack)
        {
            return Instance.GetType().InvokeMember(MemberName, Lookup | BindingFlags.GetProperty | BindingFlags.GetField | BindingFlags.InvokeMethod, null, Instance, Arguments);
        }

        // Reads the default member, such as a list's Item.
        public static object LateIndexGet(object Instance, object[] Arguments, string[] ArgumentNames)
        {
            return Instance.GetType().InvokeMember("", Lookup | BindingFlags.GetProperty, null, Instance, Arguments);
        }
    }

    public static class Versioned
    {
        public static bool IsNumeric(object Expression)
        {
            if (Expression is string text)
            {
                return double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out _);
            }
            return Expression is decimal || Expression != null && Expression.GetType().IsPrimitive && !(Expression is char) && !(Expression is bool);
        }
    }
}
