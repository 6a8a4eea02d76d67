/*
 * Declares a contract with two operations, each turning a list of transaction statement records
 * plus form headers into one string.
 */
using TalvoFen.Classes;
using BrowserTest.Models.TransactionDetailModels;
using System.Collections.Generic;

namespace BrowserTest.Classes
{
    public interface IHtmlGenerator
    {
        string GenerateHtmlTransactionStatus(List<TransactionStatementData> transactionDetailToCreate, FormHeaders frmHeaders);
        /// <summary>
        /// Takes the same parameter types as the method above, so one list and header object can
        /// feed either call.
        /// </summary>
        string GenerateHtmlTransactionSummary(List<TransactionStatementData> transactionSummaryToCreate, FormHeaders frmHeaders);
    }
}
