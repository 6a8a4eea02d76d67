/*
 * Holds the strings t and d, and turns d, a '|'-separated list of name=value tags, into a new
 * BusinessRejectMessage by passing each pair to SetFieldValues.
 */
using System;

namespace TalvoFen.Classes
{
    public class NewBusinessRejectMessage
    {
        public string t { get; set; }
        public string d { get; set; }

        public BusinessRejectMessage SetOrderMessage()
        {
            // RemoveEmptyEntries drops the blanks left by leading, trailing or doubled pipes, so
            // "a=1|b=2|" yields two tags. A null d throws here.
            string[] allTags = this.d.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            BusinessRejectMessage newBusinessRejectMessage = new BusinessRejectMessage();

            foreach (var aTag in allTags)
            {
                // A tag with no '=' gives a one-element array, and fv[1] then throws
                // IndexOutOfRangeException. A value that itself contains '=' is cut off at that
                // sign.
                var fv = aTag.Split('=');
                SetFieldValues(newBusinessRejectMessage, fv[0], fv[1]);
            }

            return newBusinessRejectMessage;
        }



        private void SetFieldValues(BusinessRejectMessage businessRejectMessage, string tagNo, string tagValue)
        {
            
        }
    }
}
