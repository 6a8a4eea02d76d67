/*
 * Deserializes a JSON message into a SectorList and publishes it through OnParsed. ParseMessage
 * feeds UpdateData, which wraps the object in SectorsInfoEventArgs and runs the handlers before
 * returning.
 */
using TalvoFen.Classes;
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexSectorList
    {
        public delegate void SectorsInfoEventHandler(object sender, SectorsInfoEventArgs e);
        public event SectorsInfoEventHandler OnParsed;
        public void ParseMessage(string text)
        {
            SectorList sectorList = JsonConvert.DeserializeObject<SectorList>(text);
            UpdateData(sectorList);
        }

        private void UpdateData(SectorList sectorList)
        {
            var args = new SectorsInfoEventArgs(sectorList);
            // There is no null-conditional here, so calling ParseMessage before any handler is
            // attached to OnParsed throws.
            OnParsed.Invoke(this, args);
        }

        public class SectorsInfoEventArgs : EventArgs
        {
            public SectorsInfoEventArgs(SectorList sectorList)
            {
                ParsedData = sectorList;
            }

            public SectorList ParsedData { get; private set; }
        }
    }
}
