/*
 * Checks how UserSettingsLoader fills the static AppControlBox settings from a JSON settings file,
 * from a compressed server profile, or from defaults. Each test sets BrokerCode and
 * CurrentUserName first: the user name picks the settings file, and in these tests broker code 526
 * is the one that takes the compressed UserCompleteProfile. Saved settings are merged with
 * defaults, so keys missing from the file, such as ToolBar, still appear. Files that cannot be
 * read, and profiles that cannot be decompressed, fall back to the same defaults.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using global::MATS.Classes;
using Newtonsoft.Json;
using TalvoFen.Classes;
using Xunit;

namespace Tests.MATS
{
    /// <summary>
    /// Runs in the non-parallel "UI" collection because the loader writes static AppControlBox
    /// state that other tests read.
    /// </summary>
    [Collection("UI")]
    public class UserSettingsLoaderTests
    {
        /// <summary>
        /// Builds settings JSON whose first color is the row color; it saves five fonts, and the
        /// loaded settings are expected to hold six.
        /// </summary>
        static string Saved(Color rowColor)
        {
            return JsonConvert.SerializeObject(new UserSavedSettings
            {
                CustomPreferences = new Dictionary<object, object> { { "PsxToolBarPosition", "Bottom" } },
                ColorSettings = new List<Color> { rowColor, Color.Blue, Color.Lime, Color.Maroon },
                FontWindowSettings = new List<Font> { new Font("Tahoma", 8), new Font("Tahoma", 10), new Font("Tahoma", 10), new Font("Tahoma", 10), new Font("Tahoma", 10) },
                SymbolListMarketByOrder = new Dictionary<int, string> { { 0, "REG_HBL" } }
            });
        }

        /// <summary>The user's saved settings file in the client's settings folder, which is made.</summary>
        static string SettingsFile(string user)
        {
            string folder = Path.Combine(Application.StartupPath, "settings");
            Directory.CreateDirectory(folder);
            // For user "localuser", the path is settings/UserProfileSettingslocaluser.ini under
            // the startup folder.
            return Path.Combine(folder, "UserProfileSettings" + user + ".ini");
        }

        [Fact]
        public void LocalSettingsFileIsLoadedAndMergedWithDefaults()
        {
            AppControlBox.BrokerCode = "000";
            AppControlBox.CurrentUserName = "localuser";
            AppControlBox.CustomPreferences = new Dictionary<object, object>();
            string file = SettingsFile("localuser");
            File.WriteAllText(file, Saved(Color.Gold));

            // The file is deleted right after Load, before the asserts, so a failing assert does
            // not leave it behind.
            new UserSettingsLoader().Load(new UserProfileSettings());
            File.Delete(file);

            Assert.Equal("REG_HBL", AppControlBox.userSavedSettings.SymbolListMarketByOrder[0]);
            // The saved Bottom replaces the default position, and the default ToolBar entry is
            // added beside it.
            Assert.Equal("Bottom", AppControlBox.CustomPreferences["PsxToolBarPosition"]);
            Assert.Equal(true, AppControlBox.CustomPreferences["ToolBar"]);
            Assert.Equal(Color.Gold.ToArgb(), AppConstants.RowColor.ToArgb());
            Assert.Equal(6, AppControlBox.userSavedSettings.FontWindowSettings.Count);
        }

        /// <summary>
        /// A file with no CustomPreferences gets the default dictionary from both Load overloads,
        /// and AppControlBox.CustomPreferences is the same object as the one in userSavedSettings.
        /// </summary>
        [Fact]
        public void SavedSettingsWithoutCustomPreferencesGetTheDefaultsInBothLoads()
        {
            AppControlBox.BrokerCode = "000";
            AppControlBox.CurrentUserName = "nopreferences";
            AppControlBox.CustomPreferences = null;
            string file = SettingsFile("nopreferences");
            File.WriteAllText(file, JsonConvert.SerializeObject(new UserSavedSettings { SymbolListMarketByOrder = new Dictionary<int, string> { { 0, "REG_PSO" } } }));
            try
            {
                new UserSettingsLoader().Load(new UserProfileSettings());
                Assert.Equal("Legacy", AppControlBox.userSavedSettings.CustomPreferences["ExposureWatchWindow"]);
                Assert.Same(AppControlBox.userSavedSettings.CustomPreferences, AppControlBox.CustomPreferences);

                // Resets both statics so the parameterless Load must read the file again.
                AppControlBox.userSavedSettings = new UserSavedSettings();
                AppControlBox.CustomPreferences = null;
                new UserSettingsLoader().Load();
                Assert.Equal("REG_PSO", AppControlBox.userSavedSettings.SymbolListMarketByOrder[0]);
                Assert.Equal(true, AppControlBox.userSavedSettings.CustomPreferences["ToolBar"]);
                Assert.Same(AppControlBox.userSavedSettings.CustomPreferences, AppControlBox.CustomPreferences);

                // An empty file must not make Load throw; nothing else is checked.
                File.WriteAllText(file, string.Empty);
                new UserSettingsLoader().Load();
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ServerProfileIsDecompressedForItsBrokers()
        {
            AppControlBox.BrokerCode = "526";
            AppControlBox.CurrentUserName = "nofileuser";
            AppControlBox.CustomPreferences = new Dictionary<object, object>();

            // Spaces stand in for the '+' characters in the compressed text, and the loader must
            // still read it. The server path gives the TabPage default for ExposureWatchWindow,
            // where the local path gives Legacy.
            new UserSettingsLoader().Load(new UserProfileSettings { UserCompleteProfile = TradelinksCompression.CompressedData(Saved(Color.Teal)).Replace('+', ' ') });

            Assert.Equal("REG_HBL", AppControlBox.userSavedSettings.SymbolListMarketByOrder[0]);
            Assert.Equal("TabPage", AppControlBox.CustomPreferences["ExposureWatchWindow"]);
            Assert.Equal(Color.Teal.ToArgb(), AppConstants.RowColor.ToArgb());
        }

        [Fact]
        public void WithoutSavedSettingsTheProfileGivesTheDefaults()
        {
            AppControlBox.BrokerCode = "000";
            AppControlBox.CurrentUserName = "nofileuser";

            // With no file and no complete profile, the market-by-price list comes from the
            // profile's MBPSymbolList and the other settings take their defaults.
            new UserSettingsLoader().Load(new UserProfileSettings { MBPSymbolList = new Dictionary<int, string> { { 0, "REG_OGDC" } } });

            Assert.Equal("REG_OGDC", AppControlBox.userSavedSettings.SymbolListMarketByPrice[0]);
            Assert.Empty(AppControlBox.userSavedSettings.SymbolListMarketByOrder);
            Assert.Equal("Top", AppControlBox.CustomPreferences["PsxToolBarPosition"]);
            Assert.Equal("Legacy", AppControlBox.CustomPreferences["ExposureWatchWindow"]);
            Assert.Equal(6, AppControlBox.userSavedSettings.FontWindowSettings.Count);

            // A saved file or server profile that cannot be read gives the same defaults.
            string file = SettingsFile("nofileuser");
            // Truncated JSON that cannot be parsed.
            File.WriteAllText(file, "{\"SymbolListMarketByOrder\": {0: ");
            AppControlBox.userSavedSettings = new UserSavedSettings();
            new UserSettingsLoader().Load(new UserProfileSettings { MBPSymbolList = new Dictionary<int, string> { { 0, "REG_PSO" } } });
            File.Delete(file);
            Assert.Equal("REG_PSO", AppControlBox.userSavedSettings.SymbolListMarketByPrice[0]);

            AppControlBox.BrokerCode = "526";
            AppControlBox.userSavedSettings = new UserSavedSettings();
            // With broker 526, a UserCompleteProfile that does not decompress to settings still
            // leaves the profile's MBPSymbolList in place.
            new UserSettingsLoader().Load(new UserProfileSettings { UserCompleteProfile = "bm90IGJyb3RsaQ==", MBPSymbolList = new Dictionary<int, string> { { 0, "REG_HBL" } } });
            Assert.Equal("REG_HBL", AppControlBox.userSavedSettings.SymbolListMarketByPrice[0]);
        }
    }
}
