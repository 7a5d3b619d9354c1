using System;
using Mibelix.Banco.Print.Drawing;
using Mibelix.Banco.Print.Objects;

namespace Mibelix.Banco.Print
{
    /// <summary>
    /// Splits a text that is taller than a page.
    /// </summary>
    internal class StringHelper
    {
        internal class FittingString
        {
            internal string content;
            internal string remaining;
        }

        /// <summary>
        /// content is the longest start of the text, ending at a word boundary, that fits into
        /// maxHeight in the text's style over the page width; remaining is the rest. At least
        /// one word goes into content, so the rest is always shorter.
        /// </summary>
        internal FittingString makeFittingString(DrawPage page, TextObject text, int maxHeight)
        {
            string s = text.Text ?? "";
            int lo = 1, hi = s.Length, best = 0;
            while (lo <= hi)
            {
                int mid = (lo + hi) / 2;
                if (Measure(page, text, s.Substring(0, mid)) <= maxHeight)
                {
                    best = mid;
                    lo = mid + 1;
                }
                else
                    hi = mid - 1;
            }

            // back to the last blank or line break within the part that fits
            int cut = best < s.Length ? s.LastIndexOfAny(new char[] { ' ', '\n' }, Math.Max(best - 1, 0)) + 1 : best;
            if (cut <= 0)
            {
                int next = s.IndexOfAny(new char[] { ' ', '\n' });
                cut = next < 0 ? s.Length : next + 1;
            }

            FittingString result = new FittingString();
            result.content = s.Substring(0, cut).TrimEnd();
            result.remaining = s.Substring(cut).TrimStart();
            return result;
        }

        private static int Measure(DrawPage page, TextObject text, string part)
        {
            return page.MeasureText(new TextObject(text.Style, part));
        }
    }
}
