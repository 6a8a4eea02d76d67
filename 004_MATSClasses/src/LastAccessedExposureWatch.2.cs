using TalvoFen.Classes;
using System;

namespace MATS.Classes
{
    /// <summary>
    /// Pairs a cached exposure snapshot with the time it was taken, so a caller can judge how stale
    /// it is.
    /// </summary>
    public class LastAccessedExposureWatch
    {
        public DateTime LastTime;
        public ClientExposureCollaterals ClientData;
    }
    public class LastAccessedExposureWatchData
    {
        public DateTime LastTime;
        public ExposureWatchExposureData ClientData;
    }
}
