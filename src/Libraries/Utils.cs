using System;

namespace REMSView.Libraries;

/// <summary>
/// Small static helpers for checking text and laying out reports.
/// </summary>
public class Utils
{
    /** Check for "printable" ascii characters **/
    public static bool checkPrintableAsciiCharacters(char[] chars)
    {
        for (int i = 0; i < chars.Length; i++)
        {
            // Printable ASCII is 32 (space) to 126 ('~'). Anything else, non-ASCII letters
            // included, fails.
            if (chars[i] < 32 || chars[i] > 126) // anything outside of these; it "IS NOT PRINTABLE"
                return false;
        }
        return true;
    }

    /** Check for "printable" ascii characters return true if printable; false otherwise **/
    public static bool checkPrintableAsciiCharacters(String str)
    {
        // Throws when str is null.
        return checkPrintableAsciiCharacters(str.ToCharArray());
    }

    /**
     * Checks for empty or null data.
     *
     * @param str
     *            A String input
     * @return true if String s is null or an empty string.
     */
    public static bool strEmpty(String str)
    {
        return string.IsNullOrEmpty(str);
    }

    public static String rightJust(int value)
    {
        // Pads to 10 characters. A value whose text is longer than 10 gives a negative count, and
        // the string constructor then throws.
        string spaces = new string(' ', 10 - value.ToString().Length);

        return spaces + value;
    }
}
