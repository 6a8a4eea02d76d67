/*
 * Two holder types, each pairing a DateTime with a payload: one holds collateral data, the other
 * exposure data.
 */
using TalvoFen.Classes;
using System;

namespace MATS.Classes
{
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
