/*
 * Command-line entry point that reads four positional arguments into AppControlBox and
 * deserializes tld.txt as either outstanding orders or a trade log. It then passes the records to
 * a grid-view sorter whose method is chosen by the sort key and the application mode. Any
 * combination that no branch matches ends without calling a sorter.
 */
using AssistantDalbelor.Classes;
using TalvoFen.Classes;
using Newtonsoft.Json;
using System;
using System.IO;

namespace AssistantDalbelor
{
    class Program
    {
        static void Main(string[] args)
        {
            // At least four arguments are required, and fewer throw IndexOutOfRangeException
            // before any file work; args[1] is stored but not read in this method.
            AppControlBox.SortBy = args[0];
            AppControlBox.SortingMode = args[1];
            AppControlBox.ApplicationMode = args[2];

            // Removes any tldSortedData.txt left from an earlier run before the new data is
            // processed.
            if (File.Exists("tldSortedData.txt"))
                File.Delete("tldSortedData.txt");

            JsonSerializerSettings JsonSerializeSettings = new JsonSerializerSettings();
            // Absent JSON members get their DefaultValue attribute values, and explicit nulls in
            // the JSON leave properties untouched.
            JsonSerializeSettings.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
            JsonSerializeSettings.NullValueHandling = NullValueHandling.Ignore;

            // The record kind is chosen by a case-sensitive match: "O" for outstanding orders, "T"
            // for the trade log.
            if (args[3].Equals("O")) {

                OutStandingOrder outStandingOrder = JsonConvert.DeserializeObject<OutStandingOrder>(System.IO.File.ReadAllText("tld.txt"), JsonSerializeSettings);
                OLSortingDataGridView dataGridView = new OLSortingDataGridView(outStandingOrder.aData);
                if (AppControlBox.ApplicationMode.Equals("0")) { //TLD-Mode
                    switch (AppControlBox.SortBy)
                    {
                        case "0":
                            dataGridView.SetTraderCodeWise();
                            break;
                        case "1":
                            dataGridView.SetSymbolCodeWise();
                            break;
                        case "2":
                            dataGridView.SetClientCodeWise();
                            break;
                    }
                }
                else if (AppControlBox.ApplicationMode.Equals("1") || AppControlBox.ApplicationMode.Equals("2")) { //KITS-Mode or TradeCast-Mode
                    switch (AppControlBox.SortBy)
                    {
                        case "1":
                            dataGridView.SetSymbolCodeWiseTradeCastOrKITS();
                            break;
                        case "2":
                            dataGridView.SetClientCodeWiseTradeCastOrKITS();
                            break;
                    }
                }
            }
            else if (args[3].Equals("T")) {

                TradeLog tradeLog = JsonConvert.DeserializeObject<TradeLog>(System.IO.File.ReadAllText("tld.txt"), JsonSerializeSettings);
                SortingDataGridView dataGridView = new SortingDataGridView(tradeLog.aData);
                switch (AppControlBox.SortBy)
                {
                    case "0":
                        dataGridView.SetTraderCodeWise();
                        break;
                    case "1":
                        dataGridView.SetSymbolCodeWise();
                        break;
                    case "2":
                        dataGridView.SetClientCodeWise();
                        break;
                }
            }
        }
    }
}
