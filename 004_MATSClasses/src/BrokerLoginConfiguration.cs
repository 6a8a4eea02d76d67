/*
 * Builds a list of login endpoints, each a domain or address with a port, when an instance is
 * created, based on AppControlBox.BrokerCode. Only the code "091" adds entries; for any other code
 * the list stays empty. Callers then read either the entry count or the list itself.
 */
using System.Collections.Generic;

namespace MATS.Classes
{
    public class BrokerLoginConfiguration
    {
        public class BrokerLoginConfigurationInfo
        {
            public string Domain { get; set; }
            public string PortNo { get; set; }
        }
        List<BrokerLoginConfigurationInfo> listBrokerLoginConfiguration = null;
        public BrokerLoginConfiguration()
        {
            listBrokerLoginConfiguration = new List<BrokerLoginConfigurationInfo>();
            // No default case exists, so an unmatched broker code gives an empty list and
            // GetListCount returns 0.
            switch (AppControlBox.BrokerCode)
            {
                case "091":
                    AddInfo("trade.broker-one.example", "14084");
                    AddInfo("203.0.113.42", "14084");
                    break;
            }
        }

        /// <summary>
        /// Entries keep the order they were added in, so the first AddInfo call becomes element 0.
        /// </summary>
        private void AddInfo(string ipAddress, string portNo)
        {
            BrokerLoginConfigurationInfo objInfo = new BrokerLoginConfigurationInfo();
            objInfo.Domain = ipAddress;
            objInfo.PortNo = portNo;
            listBrokerLoginConfiguration.Add(objInfo);
        }

        public int GetListCount()
        {
            return listBrokerLoginConfiguration.Count;
        }

        /// <summary>
        /// Returns the instance's own list rather than a copy, so a caller that adds or removes
        /// items changes what later calls see.
        /// </summary>
        public List<BrokerLoginConfigurationInfo> GetList()
        {
            return listBrokerLoginConfiguration;
        }
    }
}
