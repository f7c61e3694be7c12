/*
 * Independent string and decimal helpers: hex decoding, email format and domain checks, converting
 * text to HTML paragraphs, splitting into clean lists, filtering characters and currency
 * formatting. DualCursor only serves the hex decoding loop.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace BRITEVEX.PC.Blazor.Extensions;

public static class StringExtensions
{
    public static byte[] FromHexToByteArray(this string self)
    {
        static byte HexDigitToByte(char digit)
        {
            switch(digit)
            {
                case >= 'a' and <= 'f':
                    return (byte)(digit - 'a' + 10);
                case >= 'A' and <= 'F':
                    return (byte)(digit - 'A' + 10);
                case >= '0' and <= '9':
                    return (byte)(digit - '0');
                default:
                    throw new ArgumentException("Supported characters are [0-9a-fA-F]");
            }
        }

        var len = self.Length;
        // An odd digit count rounds up, so "ABC" needs 2 bytes; an empty string throws when
        // self[0] is read below.
        var array = new byte[(len + 1) / 2];

        // initial is 1 for odd lengths, so the lone leading digit forms the first byte by itself
        // and pairs start at index 1.
        var initial = len & 1;
        // For even lengths this value is overwritten by the first loop pass, which writes to index
        // 0.
        array[0] = HexDigitToByte(self[0]);
        for (DualCursor cur = new() { cursorA = initial, cursorB = initial }; cur.cursorA < len; cur.cursorA += 2, cur.cursorB++)
        {
            // High digit shifted into the top four bits. For "ABC" array[0] is 0x0A, then
            // cursorA=1 reads 'B','C' into array[1] as 0xBC.
            array[cur.cursorB] = (byte)((HexDigitToByte(self[cur.cursorA]) << 4) | HexDigitToByte(self[cur.cursorA + 1]));
        }

        return array;
    }
    public static bool IsValidEmailFormat(this string text)
    {
        // The top-level part after the last dot is limited to 1 to 63 characters, as a DNS label.
        return Regex.IsMatch(text, "^[^@\\s]{1,64}@[^@\\s]{1,253}\\.[^@\\s]{1,63}$");
    }

    public static string ToHtmlDocument(this string text)
    {
        // Alternation tries "\r" before "\r\n", so a CRLF becomes two boundaries with an empty
        // "<p></p>" between them.
        text = Regex.Replace(text, "(\n|\r|\r\n)", "</p><p>", RegexOptions.Multiline);
        // Drops the empty paragraphs left by CRLF pairs or blank lines.
        text = text.Replace("<p></p>", string.Empty);

        return "<html><body>" + text + "</body></html>";
    }

    public static string GetEmailDomain(this string email)
    {
        if (!string.IsNullOrEmpty(email))
        {
            // The '@' must be neither first nor last. Split takes the text after the first '@', so
            // "a@b@c" returns "b".
            if (email.Contains('@') && email.IndexOf('@') + 1 < email.Length && email.IndexOf('@') > 0)
            {
                return email.Split('@')[1];
            }
            else
            {
                return "";
            }
        }
        else
        {
            return "";
        }
    }

    public static IList<string> ToCleanList(this string value, string delimitor)
    {
        // Example: " a, ,b " with "," gives ["a","b"]; a null value gives an empty list.
        return (value ?? string.Empty).Split(delimitor).Where(s => !string.IsNullOrWhiteSpace(s)).Select(s => s.Trim()).ToList();
    }

    public static string RemoveNonalphanumericCharacters(this string value)
    {
        Regex rgx = new Regex("[^a-zA-Z0-9]");
        return rgx.Replace(value, string.Empty);
    }

    public static string IfNullOrWhitespace(this string value, string alternateText)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            return alternateText;
        }

        return value;
    }

    public static string RemoveWhiteSpaceToLower(this string value)
    {
        // Only spaces become hyphens; other whitespace is kept, and ToLower uses the current
        // culture.
        return value.ToLower().Replace(' ', '-');
    }

    public static string FormatCurrency(this decimal? d)
    {
        // A null amount is formatted as zero.
        return d.GetValueOrDefault().FormatCurrency();
    }

    public static string FormatCurrency(this decimal d)
    {
        return FormatProvided(d, "{0:C2}");
    }

    public static string FormatProvided(this decimal d, string format)
    {
        return string.Format(format, d, CultureInfo.CurrentCulture);
    }

    /// <summary>
    /// cursorA is the read index into the hex string and cursorB the write index into the byte
    /// array.
    /// </summary>
    private struct DualCursor
    {
        public int cursorA;
        public int cursorB;
    };
}
