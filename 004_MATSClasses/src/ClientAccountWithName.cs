/*
 * Keeps a process-wide map from client code to client name, filled from the client account list
 * API. The static constructor wires WebApiData replies into the DranevexClientAccountList parser.
 * GetClientInfoDetails starts the request. The reply and the parsed result are each handled on a
 * Task.Run thread, and the parsed result adds entries under a lock on the map. GetClientName reads
 * under the same lock and returns an empty string for any code not yet loaded.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace MATS.Classes
{
    public static class ClientAccountWithName
    {
        static TalvoFen.Parser.DranevexClientAccountList clientAccountList = null;
        static WebApiData clientAccountListAPI = null;
        /// <summary>
        /// Shared by the loader tasks and GetClientName; every read and write locks this same
        /// object.
        /// </summary>
        static Dictionary<string, string> clientNameList = null;

        static ClientAccountWithName()
        {
            try
            {
                clientNameList = new Dictionary<string, string>();

                clientAccountListAPI = new WebApiData();
                clientAccountListAPI.OnReceivedData += new WebApiData.ReceiveMessageEventHandler(ClientAccountListAPI_OnReceivedData);
                clientAccountList = new TalvoFen.Parser.DranevexClientAccountList();
                clientAccountList.OnParsed += new TalvoFen.Parser.DranevexClientAccountList.ClientAccountListEventHandler(ClientAccountList_OnParsed);
            }
            catch (Exception ex)
            {
                AddFailureMessage("C1-001", ex);
            }
        }

        /// <summary>
        /// Returns before the data arrives; names become available only after the parse handler's
        /// task finishes.
        /// </summary>
        public static void GetClientInfoDetails()
        {
            try
            {
                clientAccountListAPI.GetWebResponse(new string[] { AppControlBox.URLClientAccountList, "POST", "0"}, 0, "");
            }
            catch (Exception ex)
            {
                AddFailureMessage("M0-001", ex);
            }
        }

        /// <summary>
        /// A missing code, or a lookup made before loading has finished, returns string.Empty. A
        /// null code makes ContainsKey throw; that is reported as M0-002 and still returns empty.
        /// </summary>
        public static string GetClientName(string clientCode)
        {
            string retValue = string.Empty;
            try
            {
                lock (clientNameList)
                {
                    if (clientNameList.ContainsKey(clientCode))
                    {
                        return clientNameList[clientCode];
                    }
                }
            }
            catch (Exception ex)
            {
                AddFailureMessage("M0-002", ex);
            }
            return retValue;
        }

        /// <summary>
        /// Shows the text in the message window without writing to the error log.
        /// </summary>
        private static void AddFailureMessage(string text)
        {
            AppControlBox.WindowMessageWindow.AddActivityMessage("ClientAccountWithName[" + text + "]"
                                    , AppConstants.RMMessageB
                                    , AppConstants.RMMessageF
                                    , true, false);
        }

        /// <summary>
        /// Logs the full exception and shows only its Message, both tagged with the method name.
        /// </summary>
        private static void AddFailureMessage(string methodName, Exception ex)
        {
            AppControlBox.LogError("ClientAccountWithName[" + methodName + "]", ex.ToString());
            AppControlBox.WindowMessageWindow.AddActivityMessage("ClientAccountWithName[" + methodName + "] " + ex.Message
                                    , AppConstants.RMMessageB
                                    , AppConstants.RMMessageF
                                    , true, false);
        }

        #region Event Handlers

        private static void ClientAccountListAPI_OnReceivedData(object sender, WebApiData.ReceiveMessageEventArgs e)
        {
            try
            {
                // Parsing is moved to a thread-pool task, so this handler returns at once. Errors
                // inside the task are reported as E1-001T rather than reaching the outer catch.
                System.Threading.Tasks.Task.Run(() =>
                {
                    try
                    {
                        if (e.Completed)
                        {
                            clientAccountList.ParseMessage(e.Data);
                        }
                        else
                        {
                            AddFailureMessage("Failed to load data.");
                        }
                    }
                    catch (Exception ex)
                    {
                        AddFailureMessage("E1-001T", ex);
                    }
                });
            }
            catch (Exception ex)
            {
                AddFailureMessage("E1-001", ex);
            }
        }

        private static void ClientAccountList_OnParsed(object sender, TalvoFen.Parser.DranevexClientAccountList.ClientAccountListEventArgs e)
        {
            try
            {
                System.Threading.Tasks.Task.Run(() =>
                {
                    try
                    {
                        lock (clientNameList)
                        {
                            // Dictionary.Add throws on a duplicate client code. The loop then
                            // stops with E1-002T: entries added earlier in this reply stay, and
                            // later ones are skipped. A second load therefore fails on its first
                            // already-known code.
                            foreach (TalvoFen.Classes.ClientAccountListData acc in e.ParsedData.adata)
                            {
                                clientNameList.Add(acc.ClientCode, acc.ClientName);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        AddFailureMessage("E1-002T", ex);
                    }
                });
            }
            catch (Exception ex)
            {
                AddFailureMessage("E1-002", ex);
            }
        }
        #endregion
    }

}
