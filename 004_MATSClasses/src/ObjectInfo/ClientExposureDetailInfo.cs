namespace MATS.Classes.ObjectInfo
{
    /// <summary>
    /// Selects exposure by client, market, request type and symbol.
    /// </summary>
    public class ClientExposureDetailInfo
    {
        public string ClientCode;
        public string MarketCode;
        public string RequestType;
        public string SymbolCode;
    }
}
