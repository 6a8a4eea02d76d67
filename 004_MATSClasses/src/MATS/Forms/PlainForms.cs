/*
 * Plain windows that set only a form name and a title. In every one the name equals the class
 * name, so the main window can tell them apart by name even where titles repeat. Constructor
 * arguments are accepted but do not change what the window shows.
 */
using System;
using System.Windows.Forms;

namespace MATS.Forms
{
    // Windows that the client constructs or declares but whose contents are not in the source:
    // each is a plain window with its name and title.

    public class FrmExposureWatchTC : Form
    {
        /// <summary>
        /// Shares the title "Exposure Watch" with FrmExposureWatch and FrmExposureWatchTabWise;
        /// only the form name tells the three apart.
        /// </summary>
        public FrmExposureWatchTC()
        {
            Name = "FrmExposureWatchTC";
            Text = "Exposure Watch";
        }
    }

    public class FrmPreferences : Form
    {
        /// <summary>
        /// Name and title only.
        /// </summary>
        public FrmPreferences()
        {
            Name = "FrmPreferences";
            Text = "Preferences";
        }
    }

    public class FrmForgotPinCode : Form
    {
        public FrmForgotPinCode()
        {
            Name = "FrmForgotPinCode";
            Text = "Forgot Pin Code";
        }
    }

    public class FrmSymbolBrowse : Form
    {
        /// <summary>
        /// A plain window titled "Symbol Browse".
        /// </summary>
        public FrmSymbolBrowse()
        {
            Name = "FrmSymbolBrowse";
            Text = "Symbol Browse";
        }
    }

    public class FrmSectorPerformance : Form
    {
        public FrmSectorPerformance()
        {
            Name = "FrmSectorPerformance";
            Text = "Sector Performance";
        }
    }

    public class FrmTopPerformers : Form
    {
        public FrmTopPerformers()
        {
            Name = "FrmTopPerformers";
            Text = "Top Performers";
        }
    }

    public class FrmNetPosition : Form
    {
        /// <summary>
        /// A plain window titled "Net Position".
        /// </summary>
        public FrmNetPosition()
        {
            Name = "FrmNetPosition";
            Text = "Net Position";
        }
    }

    public class FrmWaterFallTicker : Form
    {
        /// <summary>
        /// A plain window titled "Water Fall Ticker".
        /// </summary>
        public FrmWaterFallTicker()
        {
            Name = "FrmWaterFallTicker";
            Text = "Water Fall Ticker";
        }
    }

    public class FrmDetailedQuote : Form
    {
        public FrmDetailedQuote()
        {
            Name = "FrmDetailedQuote";
            Text = "Detailed Quote";
        }
    }

    public class FrmClientAccountList : Form
    {
        public FrmClientAccountList()
        {
            Name = "FrmClientAccountList";
            Text = "Client Account List";
        }
    }

    public class FrmNetAssetValue : Form
    {
        public FrmNetAssetValue()
        {
            Name = "FrmNetAssetValue";
            Text = "Net Asset Value";
        }
    }

    public class FrmPriceSummary : Form
    {
        public FrmPriceSummary()
        {
            Name = "FrmPriceSummary";
            Text = "Price Summary";
        }
    }

    public class FrmGainersLosers : Form
    {
        /// <summary>
        /// The title uses " / " between the two words.
        /// </summary>
        public FrmGainersLosers()
        {
            Name = "FrmGainersLosers";
            Text = "Gainers / Losers";
        }
    }

    public class FrmSquareUpSymbols : Form
    {
        public FrmSquareUpSymbols()
        {
            Name = "FrmSquareUpSymbols";
            Text = "Square Up Symbols";
        }
    }

    public class FrmAnnualStatements : Form
    {
        public FrmAnnualStatements()
        {
            Name = "FrmAnnualStatements";
            Text = "Annual Statements";
        }
    }

    public class FrmQuarterlyStatements : Form
    {
        public FrmQuarterlyStatements()
        {
            Name = "FrmQuarterlyStatements";
            Text = "Quarterly Statements";
        }
    }

    public class FrmCashWithdrawalRequest : Form
    {
        public FrmCashWithdrawalRequest()
        {
            Name = "FrmCashWithdrawalRequest";
            Text = "Cash Withdrawal Request";
        }
    }

    public class FrmShortcutKeys : Form
    {
        public FrmShortcutKeys()
        {
            Name = "FrmShortcutKeys";
            Text = "Shortcut Keys";
        }
    }

    public class FrmAutoCancelOrders : Form
    {
        /// <summary>
        /// Titled "Auto Cancelled Orders", a slightly different wording from the class name.
        /// </summary>
        public FrmAutoCancelOrders()
        {
            Name = "FrmAutoCancelOrders";
            Text = "Auto Cancelled Orders";
        }
    }

    public class FrmOrderKats : Form
    {
        /// <summary>
        /// Its title "Order" is the same as the starting title of FrmOrder, so the form name is
        /// what tells them apart.
        /// </summary>
        public FrmOrderKats()
        {
            Name = "FrmOrderKats";
            Text = "Order";
        }
    }

    public class FrmNDMSummary : Form
    {
        public FrmNDMSummary()
        {
            Name = "FrmNDMSummary";
            Text = "Negotiated Deal Summary";
        }
    }

    public class FrmTradeRectificationModification : Form
    {
        /// <summary>
        /// Titled "Trade Rectification"; the name keeps the longer class name.
        /// </summary>
        public FrmTradeRectificationModification()
        {
            Name = "FrmTradeRectificationModification";
            Text = "Trade Rectification";
        }
    }

    public class FrmExposureWatch : Form
    {
        /// <summary>
        /// One of the three windows titled "Exposure Watch".
        /// </summary>
        public FrmExposureWatch()
        {
            Name = "FrmExposureWatch";
            Text = "Exposure Watch";
        }
    }

    public class FrmExposureWatchTabWise : Form
    {
        /// <summary>
        /// The tab-wise variant, again titled "Exposure Watch".
        /// </summary>
        public FrmExposureWatchTabWise()
        {
            Name = "FrmExposureWatchTabWise";
            Text = "Exposure Watch";
        }
    }

    public class FrmConsolidatedSummary : Form
    {
        public FrmConsolidatedSummary()
        {
            Name = "FrmConsolidatedSummary";
            Text = "Consolidated Summary";
        }
    }

    public class FrmParam : Form
    {
        /// <summary>
        /// Titled "Parameters" while the name stays "FrmParam".
        /// </summary>
        public FrmParam()
        {
            Name = "FrmParam";
            Text = "Parameters";
        }
    }

    public class FrmScripGraph : Form
    {
        public FrmScripGraph()
        {
            Name = "FrmScripGraph";
            Text = "Scrip Graph";
        }
    }

    public class FrmAbout : Form
    {
        public FrmAbout()
        {
            Name = "FrmAbout";
            Text = "About";
        }
    }

    public class FrmConsolidatedLogs : Form
    {
        public FrmConsolidatedLogs()
        {
            Name = "FrmConsolidatedLogs";
            Text = "Consolidated Logs";
        }
    }

    public class FrmChangePassword : Form
    {
        /// <summary>
        /// Built from the login form, but only its name and title are set here.
        /// </summary>
        public FrmChangePassword(FrmLoginForm loginForm)
        {
            Name = "FrmChangePassword";
            Text = "Change Password";
        }
    }

    public class FrmChangePinCode : Form
    {
        /// <summary>
        /// The flag is accepted, but the window sets only its name and title.
        /// </summary>
        public FrmChangePinCode(bool isFirstChange)
        {
            Name = "FrmChangePinCode";
            Text = "Change Pin Code";
        }
    }

    public class FrmTransactionStatement : Form
    {
        /// <summary>
        /// Takes the server date and time, but only sets the window's name and title.
        /// </summary>
        public FrmTransactionStatement(DateTime serverDateTime)
        {
            Name = "FrmTransactionStatement";
            Text = "Transaction Statement";
        }
    }

    public class FrmCashWithdrawalStatement : Form
    {
        /// <summary>
        /// Same constructor shape as the transaction statement: a server date and time, then name
        /// and title only.
        /// </summary>
        public FrmCashWithdrawalStatement(DateTime serverDateTime)
        {
            Name = "FrmCashWithdrawalStatement";
            Text = "Cash Withdrawal Statement";
        }
    }

    public class FrmReports : Form
    {
        /// <summary>
        /// Also built from the server date and time, with only name and title set.
        /// </summary>
        public FrmReports(DateTime serverDateTime)
        {
            Name = "FrmReports";
            Text = "Reports";
        }
    }

}
