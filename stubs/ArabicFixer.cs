// Stand-in for the ArabicSupport asset: a small reshaper. Each Arabic letter takes its contextual
// form from Arabic Presentation Forms-B, lam and alef join into one ligature, tashkeel is kept or
// dropped, digits may become Hindu digits, and the line comes back in visual (right to left) order.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ArabicSupport
{
    public static class ArabicFixer
    {
        // The forms of U+0621 to U+064A, stored in that order from U+FE80: 1 for a letter that joins
        // nothing, 2 for one that joins only the letter before it (isolated, final), 4 for one that
        // joins both sides (isolated, final, initial, medial), 0 for none.
        const string forms = "122224242444442222444444440000004444444224";

        static int Forms(char c) => c >= '\u0621' && c <= '\u064A' ? forms[c - 0x621] - '0' : 0;

        static bool Mark(char c) => c >= '\u064B' && c <= '\u0652';

        static bool LeftToRight(char c) => c < 128 && char.IsLetterOrDigit(c) || c >= '\u0660' && c <= '\u0669';

        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
        {
            string s = showTashkeel ? str : new string(str.Where(c => !Mark(c)).ToArray());
            var line = new StringBuilder();
            for (int i = 0, skip = -1; i < s.Length; i++)
            {
                char c = s[i];
                int n = Forms(c);
                if (i == skip)
                    continue;
                if (n == 0)
                {
                    line.Append(useHinduNumbers && c >= '0' && c <= '9' ? (char)(c + 0x630) : c);
                    continue;
                }
                int p = i - 1, q = i + 1;
                while (p >= 0 && Mark(s[p]))
                    p--;
                while (q < s.Length && Mark(s[q]))
                    q++;
                bool before = n > 1 && p >= 0 && Forms(s[p]) == 4;
                bool after = n == 4 && q < s.Length && Forms(s[q]) > 1;
                int alef = q < s.Length ? "\u0622\u0623\u0625\u0627".IndexOf(s[q]) : -1;
                if (c == '\u0644' && alef >= 0)
                {
                    line.Append((char)(0xFEF5 + 2 * alef + (before ? 1 : 0)));
                    skip = q;
                    continue;
                }
                int form = before ? (after ? 3 : 1) : (after ? 2 : 0);
                line.Append((char)(0xFE80 + forms.Take(c - 0x621).Sum(d => d - '0') + form));
            }
            // Right to left, but each run of digits and Latin letters keeps its own order.
            var runs = new List<string>();
            for (int i = 0, j; i < line.Length; i = j)
            {
                for (j = i; j < line.Length && LeftToRight(line[j]); j++) { }
                j = j == i ? i + 1 : j;
                runs.Add(line.ToString(i, j - i));
            }
            runs.Reverse();
            return string.Concat(runs);
        }
    }
}
