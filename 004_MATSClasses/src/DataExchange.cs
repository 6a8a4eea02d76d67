/*
 * Provides a shared broadcaster that any caller can use to announce a sector, market and symbol
 * code to every handler subscribed to OnDataReceived. Callers get the object through Instance,
 * which creates it lazily under a lock, then subscribe or call NotifySymbol. Each call wraps its
 * three codes in a new DataReceivedEventArgs. Its properties are set only in its constructor, so
 * handlers can read them but not change them.
 */
#region USING_DIRECTIVES

using System;

#endregion

namespace MATS.Classes
{
    public sealed class DataExchange
    {
        #region VARIABLES

        /// <summary>
        /// Marked volatile so that a thread which sees a non-null reference outside the lock also
        /// sees a fully constructed object.
        /// </summary>
        private static volatile DataExchange instance;
        /// <summary>
        /// Lock object used only by the Instance getter.
        /// </summary>
        private static object syncRoot = new Object();

        #endregion

        #region EVENTS/DELEGATES

        public event DataReceivedEventHandler OnDataReceived;
        public delegate void DataReceivedEventHandler(object sender, DataReceivedEventArgs e);

        public class DataReceivedEventArgs : EventArgs
        {
            #region CONSTRUCTOR
            public DataReceivedEventArgs(string sectorCode, string marketCode, string symbolCode)
            {
                this.SectorCode = sectorCode;
                this.MarketCode = marketCode;
                this.SymbolCode = symbolCode;
            }
            #endregion

            #region PROPERTIES
            public string SectorCode { get; private set; }
            public string MarketCode { get; private set; }
            public string SymbolCode { get; private set; }
            #endregion
        }

        #endregion

        #region PROPERTIES
        public static DataExchange Instance
        {
            get
            {
                // The outer test skips the lock once the object exists. The inner test stops two
                // threads that both saw null from each creating an instance.
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                        {
                            instance = new DataExchange();
                        }
                    }
                }

                return instance;
            }
        }
        #endregion

        public void NotifySymbol(string sectorCode, string marketCode, string symbolCode)
        {
            // With no subscribers the event is null, so this returns early instead of throwing;
            // the handlers are read once, so one leaving meanwhile changes nothing here. Handlers
            // run on the calling thread, in subscription order.
            DataReceivedEventHandler handlers = OnDataReceived;
            if (handlers == null) return;

            DataReceivedEventArgs arg = new DataReceivedEventArgs(sectorCode, marketCode, symbolCode);

            handlers(this, arg);
        }
    }
}
