/*
 * Converts branch-info JSON into Classes.BranchInfo and delivers it to OnParsed. UpdateData wraps
 * the parsed object in BranchInfoEventArgs and raises the event within the ParseMessage call.
 */
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexBranchInfo
    {
        #region Public Events
        public event BranchInfoEventHandler OnParsed;

        public class BranchInfoEventArgs : EventArgs
        {
            public Classes.BranchInfo ParsedData { get; private set; }

            public BranchInfoEventArgs(Classes.BranchInfo branchInfo)
            {
                ParsedData = branchInfo;
            }
        }

        public delegate void BranchInfoEventHandler(object sender, BranchInfoEventArgs e);
        #endregion

        #region Public Function
        public void ParseMessage(string text)
        {
            // Default settings: JSON nulls become null members, and malformed input throws before
            // UpdateData.
            UpdateData(JsonConvert.DeserializeObject<Classes.BranchInfo>(text));
        }
        #endregion

        #region Private Function
        private void UpdateData(Classes.BranchInfo branchInfo)
        {
            BranchInfoEventArgs e = new BranchInfoEventArgs(branchInfo);
            // Throws when no handler is subscribed.
            OnParsed(this, e);
        }
        #endregion
    }
}
