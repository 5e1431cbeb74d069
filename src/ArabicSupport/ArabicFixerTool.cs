using System.Text;

namespace ArabicSupport
{
    /// <summary>
    /// Shapes one line of Arabic into presentation forms (U+FE70-U+FEFF) and puts it in visual
    /// left-to-right order, keeping runs of Latin letters and digits in reading order.
    /// </summary>
    internal static class ArabicFixerTool
    {
        public static bool showTashkeel;
        public static bool useHinduNumbers;

        // Joining kind of U+0621..U+064A: 0 not shaped, 1 never joins (hamza), 2 joins only the
        // previous letter (2 forms), 3 tatweel (joins both sides, kept as is), 4 joins both sides
        // (4 forms). Forms follow each other in U+FE80.. in this order: isolated, final, initial, medial.
        private const string Kinds = "122224242444442222444444440000034444444224";
        private const string Alefs = "\u0622\u0623\u0625\u0627";
        private const string Mirrored = "()[]{}<>";
        private static readonly int[] bases = new int[Kinds.Length];

        static ArabicFixerTool()
        {
            for (int i = 0, b = 0xFE80; i < Kinds.Length; i++)
            {
                bases[i] = b;
                b += Kinds[i] == '3' ? 0 : Kinds[i] - '0';
            }
        }

        public static string FixLine(string str)
        {
            var shaped = new StringBuilder();
            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                int kind = Kind(c);
                if (IsTashkeel(c))
                {
                    if (showTashkeel)
                    {
                        shaped.Append(c);
                    }
                }
                else if (kind == 0 || kind == 3)
                {
                    shaped.Append(useHinduNumbers && c >= '0' && c <= '9' ? (char)(c - '0' + 0x0660) : c);
                }
                else
                {
                    int next = Neighbour(str, i, 1);
                    bool joinsPrev = kind >= 2 && KindAt(str, Neighbour(str, i, -1)) >= 3;
                    int alef = c == '\u0644' && next >= 0 ? Alefs.IndexOf(str[next]) : -1;
                    if (alef >= 0)
                    {
                        // Lam-alef ligature (isolated or final); marks between the two follow it.
                        shaped.Append((char)(0xFEF5 + 2 * alef + (joinsPrev ? 1 : 0)));
                        for (i++; i < next; i++)
                        {
                            if (showTashkeel)
                            {
                                shaped.Append(str[i]);
                            }
                        }
                        continue;
                    }
                    bool joinsNext = kind == 4 && KindAt(str, next) >= 2;
                    shaped.Append((char)(bases[c - 0x0621] + (joinsPrev ? (joinsNext ? 3 : 1) : (joinsNext ? 2 : 0))));
                }
            }
            return Reverse(shaped.ToString());
        }

        private static int Kind(char c)
        {
            return c >= '\u0621' && c <= '\u064A' ? Kinds[c - 0x0621] - '0' : 0;
        }

        private static int KindAt(string str, int i)
        {
            return i < 0 ? 0 : Kind(str[i]);
        }

        private static bool IsTashkeel(char c)
        {
            return (c >= '\u064B' && c <= '\u065F') || c == '\u0670';
        }

        // Index of the nearest character before (step -1) or after (step 1) that is not tashkeel, or -1.
        private static int Neighbour(string str, int i, int step)
        {
            for (i += step; i >= 0 && i < str.Length; i += step)
            {
                if (!IsTashkeel(str[i]))
                {
                    return i;
                }
            }
            return -1;
        }

        private static bool IsLeftToRight(char c)
        {
            return char.IsLetterOrDigit(c) && (c < '\u0590' || (c >= '\u0660' && c <= '\u0669'));
        }

        private static bool IsRightToLeft(char c)
        {
            return c >= '\u0590' && !IsLeftToRight(c);
        }

        // Reverses the line; a run from one Latin letter or digit to the last one reached without
        // crossing Arabic is copied unchanged, other characters are reversed and brackets mirrored.
        private static string Reverse(string str)
        {
            var result = new StringBuilder(str.Length);
            for (int i = str.Length - 1; i >= 0;)
            {
                if (IsLeftToRight(str[i]))
                {
                    int start = i;
                    for (int j = i - 1; j >= 0 && !IsRightToLeft(str[j]); j--)
                    {
                        if (IsLeftToRight(str[j]))
                        {
                            start = j;
                        }
                    }
                    result.Append(str, start, i - start + 1);
                    i = start - 1;
                }
                else
                {
                    // A letter keeps its marks after it, where a renderer draws them over it.
                    int start = i;
                    while (start > 0 && IsTashkeel(str[start]))
                    {
                        start--;
                    }
                    int m = Mirrored.IndexOf(str[i]);
                    if (m >= 0)
                    {
                        result.Append(Mirrored[m ^ 1]);
                    }
                    else
                    {
                        result.Append(str, start, i - start + 1);
                    }
                    i = start - 1;
                }
            }
            return result.ToString();
        }
    }
}
