/*
 * Parses a signed offset text into separate positive and negative magnitudes and reduces them to
 * one integer. Create fills Add and Sub from the text, and Value picks which of the two to return.
 */
using System;

namespace OCRModules
{
    public class OffsetData
    {
        public int Add = 0;
        public int Sub = 0;
        public bool IsEmpty
        {
            get
            {
                return Add == 0 && Sub == 0;
            }
        }
        public int Value
        {
            get
            {
                // Add takes precedence. For "+6-4" Add is 6 and Sub is 4, so Value is 6. Sub
                // counts only when Add is zero, giving -Sub, so "-3" gives -3.
                if (Add == Sub)
                    return Add;
                if (Add != 0)
                    return Add;
                if (Sub != 0)
                    return -Sub;
                return 0;
            }
        }
        public static OffsetData Create(string offset)
        {
            OffsetData offsetData = new OffsetData();
            try
            {
                offset = (offset ?? "").Trim();
                if (offset.Length == 0 || offset == "0")
                    return offsetData;
                // +6-6+4-4
                int indexAdd = offset.IndexOf("+");
                int indexSub = offset.IndexOf("-");
                // A bare number with no sign fills both parts, so "5" sets Add and Sub to 5 and
                // Value returns 5. Text that cannot be parsed leaves both at zero.
                if (indexAdd < 0 && indexSub < 0)
                {
                    int.TryParse(offset, out offsetData.Add);
                    int.TryParse(offset, out offsetData.Sub);

                    return offsetData;
                }
                if (indexAdd >= 0)
                {
                    indexAdd++;
                    string add = "";
                    // Only the first '+' is read, up to the next '-' or the end of the text. The
                    // '-' part below is cut the same way, up to the next '+'.
                    int indexNext = offset.IndexOf("-", indexAdd);
                    if (indexNext < 0)
                        add = offset.Substring(indexAdd);
                    else
                        add = offset.Substring(indexAdd, indexNext - indexAdd);
                    int.TryParse(add.Trim(), out offsetData.Add);
                }
                if (indexSub >= 0)
                {
                    indexSub++;
                    string sub = "";
                    int indexNext = offset.IndexOf("+", indexSub);
                    if (indexNext < 0)
                        sub = offset.Substring(indexSub);
                    else
                        sub = offset.Substring(indexSub, indexNext - indexSub);
                    int.TryParse(sub.Trim(), out offsetData.Sub);
                }
            } 
            catch
            {

            }
            return offsetData;
        }
        public OffsetData()
        {
        }
    }
}
