using System;

namespace ArabicSupport
{
    /// <summary> Main class of API library the wrapps the Fix and SetTahkeel methods </summary>
	public class ArabicFixer
	{
		/// <summary>
        /// Convert an Arabic string to a correctly displayed text.
		/// The tashkeel is OFF by default, and hindu numbers are used for display.
        /// </summary>
        /// <param name="str">The Arabic characters</param>
        /// <returns>The Fixed string represents correct order of the arabic characters
        /// (using pattern matching between Single, Beginning, Middle, End of the characters, and additional characters )</returns>
        public static string Fix(string str)
		{
			return Fix(str, false, true);
		}

		/// <summary>
		/// Convert a string that may mix Arabic and Latin words to a correctly displayed text.
		/// </summary>
		/// <param name="str">The string to fix</param>
		/// <param name="rtl">If true, the whole string is fixed as Arabic; otherwise only the runs of non-Latin words are fixed</param>
		/// <returns>The fixed string</returns>
		public static string Fix(string str, bool rtl)
		{
			// rtl treats the whole string as Arabic.
			if (rtl)
			{
				return Fix(str);
			}

			// Words are checked one at a time; a run of non-Latin words is fixed together so its
			// order is kept.
			string[] parts = str.Split(new char[] { ' ' });
			string ret = string.Empty;

			string arabicPart = string.Empty;

			foreach(string s in parts)
			{
				// Checks only the middle character: it counts as Latin if it is a letter with a
				// lowercase form.
				if (s.Length > 0 && char.IsLower(s.ToLower()[s.Length/2]))
				{
					// The Arabic run before a Latin word is fixed and flushed, then the Latin word
					// is copied unchanged.
					ret += Fix(arabicPart) + s + " ";
					arabicPart = string.Empty;
				}
				else
				{
					arabicPart += s + " ";
				}
			}

			if (arabicPart != string.Empty)
			{
				ret += Fix(arabicPart);
			}

			return ret;
		}


        /// <summary>
        /// Convert an Arabic string to a correctly displayed text.
        /// </summary>
        /// <param name="str">The Arabic string</param>
		/// <param name="showTashkeel">If true, it will fix the string and display the tashkeel. However, for some reason, after supressing the tashkeelm by sending this param as false, the next time it's sent as true, the text would just be broken in it's original order</param>
		/// <param name="useHinduNumbers">Use Hindu numbers instead of Arabic/English numbers</param>
		/// <returns>The Fixed string represents correct order of the arabic characters
        /// (using pattern matching between Single, Beginning, Middle, End of the characters, and additional characters)
		/// </returns>
        public static string Fix(string str,bool showTashkeel,bool useHinduNumbers)
        {
            // These are static settings on the shared tool, so they also apply to later calls that
            // don't set them.
            ArabicFixerTool.showTashkeel = showTashkeel;
			ArabicFixerTool.useHinduNumbers = useHinduNumbers;

			if (str.Contains("\n"))
			{
				// "\r\n" and bare "\n" are made Environment.NewLine so lines split the same way on
				// every platform.
				str = str.Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
			}

			if (str.Contains(Environment.NewLine))
			{
                string[] lineSeparators = { Environment.NewLine };
                string[] lines = str.Split(lineSeparators, StringSplitOptions.None);
				if (lines.Length == 0)
					return ArabicFixerTool.FixLine(str);
				if (lines.Length == 1)
					return ArabicFixerTool.FixLine(str);
				string s = ArabicFixerTool.FixLine(lines[0]);
				int i = 1;
				if (lines.Length > 1)
				{
					while (i < lines.Length)
					{
						// Each line is fixed on its own, so characters never move across line
						// breaks.
						s = s + Environment.NewLine + ArabicFixerTool.FixLine(lines[i]);
						i++;
					}
				}
				return s;

			}
			else
				return ArabicFixerTool.FixLine(str);
		}

	}
}
