/*
 * Deserializes a JSON message into a SectorPerformance object and passes it to OnParsed
 * subscribers inside SectorPerformanceDataEventArgs. A handler must be attached first, since the
 * event is invoked without a null check.
 */
using TalvoFen.Classes;
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexSectorPerformance
    {
        public delegate void SectorPerformanceEventHandler(object sender, SectorPerformanceDataEventArgs e);
        public event SectorPerformanceEventHandler OnParsed;
        public void ParseMessage(string text)
        {
            // IgnoreAndPopulate fills members missing from the JSON with their DefaultValue
            // attribute value. NullValueHandling.Ignore skips JSON nulls, so those members keep
            // their initial values.
            var settings = new JsonSerializerSettings()
            {
                DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate,
                NullValueHandling = NullValueHandling.Ignore
            };
            var sectorPerformance = JsonConvert.DeserializeObject<SectorPerformance>(text, settings);
            UpdateData(sectorPerformance);
        }

        private void UpdateData(SectorPerformance sectorPerformance)
        {
            var args = new SectorPerformanceDataEventArgs(sectorPerformance);
            OnParsed.Invoke(this, args);
        }


        public class SectorPerformanceDataEventArgs : EventArgs
        {
            public SectorPerformanceDataEventArgs(SectorPerformance sectorPerformance)
            {
                ParsedData = sectorPerformance;
            }

            public SectorPerformance ParsedData { get; private set; }
        }

    }
}
