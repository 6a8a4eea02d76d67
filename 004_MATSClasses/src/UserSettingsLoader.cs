/*
 * Loads the current user's saved preferences into the shared AppControlBox.userSavedSettings and
 * AppControlBox.CustomPreferences, and keeps the AppConstants row and value colours in step with
 * them. The JSON comes either from a per-user file in the startup folder's settings directory or,
 * for broker codes "084" and "526", from a compressed string in
 * UserProfileSettings.UserCompleteProfile. When neither gives settings, LoadDefaultSettings builds
 * them from the profile's own fields and fixed defaults. After a successful read or build, the
 * global and saved CustomPreferences are one dictionary instance, topped up from
 * LoadCustomPreferences with any keys it lacks, so values the user already has are kept. The
 * parameterless Load only reads the file and merges preferences, and it rethrows errors; the
 * overload also restores colours and fonts, and it logs errors instead.
 */
using TalvoFen.Classes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MATS.Classes
{
    /// <summary>
    /// Keeps no fields of its own. Everything it changes is a static member of AppControlBox or
    /// AppConstants, or the dictionary or profile passed in. CurrentUserName and BrokerCode must
    /// therefore be set before any call.
    /// </summary>
    public class UserSettingsLoader
    {
        /// <summary>
        /// Does nothing when the user's file is absent. Unlike the overload, it leaves colours,
        /// fonts and the other saved settings as deserialized.
        /// </summary>
        public void Load()
        {
            try
            {
                // The file holds JSON despite its .ini extension. For user "trader1" the path is
                // StartupPath + "\settings\UserProfileSettingstrader1.ini".
                string userSettingsPath = Application.StartupPath + "\\settings\\UserProfileSettings" + AppControlBox.CurrentUserName + ".ini";

                if (File.Exists(userSettingsPath))
                {
                    // An empty file makes DeserializeObject return null; it then counts as missing.
                    // The global preferences are the saved ones, so the defaults below land there.
                    AppControlBox.userSavedSettings = JsonConvert.DeserializeObject<UserSavedSettings>(File.ReadAllText(userSettingsPath)) ?? AppControlBox.userSavedSettings;
                    // Sets the saved dictionary first, creating an empty one if it is null, and
                    // then points the global at that same instance. This is what lets the loop
                    // below add defaults through the global and still see them in the saved
                    // settings.
                    AppControlBox.CustomPreferences = AppControlBox.userSavedSettings.CustomPreferences = AppControlBox.userSavedSettings.CustomPreferences ?? new Dictionary<object, object>();

                    // A fresh dictionary is needed because LoadCustomPreferences uses Add, which
                    // throws on a key that is already present.
                    Dictionary<object, object> customPrefs = new Dictionary<object, object>();

                    LoadCustomPreferences(customPrefs);

                    foreach (KeyValuePair<object, object> pair in customPrefs)
                    {
                        // Only missing keys are added. If the file holds just {"ShowDQW": true},
                        // ShowDQW stays true and the other 13 default keys are added, which gives
                        // 14 keys in all.
                        if (!AppControlBox.userSavedSettings.CustomPreferences.ContainsKey(pair.Key))
                        {
                            AppControlBox.CustomPreferences.Add(pair.Key, pair.Value);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Rethrows with the original stack trace, so callers of this overload must handle
                // a bad file themselves.
                throw;
            }
        }

        /// <summary>
        /// Chooses the source of the JSON by broker code and then applies the same post-processing
        /// on each path. Any path that ends with nothing usable falls back to LoadDefaultSettings,
        /// which takes its values from userProfileSettings.
        /// </summary>
        public void Load(UserProfileSettings userProfileSettings)
        {
            try
            {
                // Only these two codes may read a server-supplied profile string. Every other code
                // goes straight to the per-user file.
                if (AppControlBox.BrokerCode.Equals("084") || AppControlBox.BrokerCode.Equals("526"))
                {
                    // A blank profile string makes these brokers behave like the else branch
                    // below. They read the local file, or fall back to defaults when it is absent.
                    if (string.IsNullOrWhiteSpace(userProfileSettings.UserCompleteProfile))
                    {
                        string linksMatsSettingsPath = Application.StartupPath + "\\settings\\UserProfileSettings" + AppControlBox.CurrentUserName + ".ini";

                        if (File.Exists(linksMatsSettingsPath))
                        {
                            // An empty file deserializes to null, which the next check routes to
                            // defaults.
                            AppControlBox.userSavedSettings = JsonConvert.DeserializeObject<UserSavedSettings>(File.ReadAllText(linksMatsSettingsPath));

                            if (AppControlBox.userSavedSettings == null)
                            {
                                LoadDefaultSettings(userProfileSettings);
                            }
                            else
                            {
                                if (AppControlBox.userSavedSettings.CustomPreferences == null)
                                {
                                    AppControlBox.CustomPreferences = AppControlBox.userSavedSettings.CustomPreferences = new Dictionary<object, object>();
                                }
                                else
                                {
                                    AppControlBox.CustomPreferences = AppControlBox.userSavedSettings.CustomPreferences;
                                }
                                // From here, in both branches, the global dictionary and the saved
                                // dictionary are the same instance, so defaults added through the
                                // global below also land in the saved settings.

                                Dictionary<object, object> CustomPreferenceDefaultSetttings = new Dictionary<object, object>();
                                // The same merge as in the parameterless Load: saved values win,
                                // and only absent default keys are added.
                                LoadCustomPreferences(CustomPreferenceDefaultSetttings);
                                foreach (KeyValuePair<object, object> kvp in CustomPreferenceDefaultSetttings)
                                {
                                    if (!AppControlBox.userSavedSettings.CustomPreferences.ContainsKey(kvp.Key))
                                    {
                                        AppControlBox.CustomPreferences.Add(kvp.Key, kvp.Value);
                                    }
                                }

                                // When no colours were saved, the current AppConstants values are
                                // recorded in the fixed order row, selected row, up, down. That is
                                // the same order the else branch reads back by index.
                                if (AppControlBox.userSavedSettings.ColorSettings == null)
                                {
                                    AppControlBox.userSavedSettings.ColorSettings = new List<Color>();
                                    AppControlBox.userSavedSettings.ColorSettings.Add(AppConstants.RowColor);
                                    AppControlBox.userSavedSettings.ColorSettings.Add(AppConstants.RowSelectedColor);
                                    AppControlBox.userSavedSettings.ColorSettings.Add(AppConstants.UpValueColor);
                                    AppControlBox.userSavedSettings.ColorSettings.Add(AppConstants.DownValueColor);
                                }
                                else
                                {
                                    // Assumes at least four saved colours. A shorter list throws
                                    // ArgumentOutOfRangeException, which the catch below logs
                                    // without loading defaults, and any colours copied before it
                                    // stay applied.
                                    AppConstants.RowColor = AppControlBox.userSavedSettings.ColorSettings[0];
                                    AppConstants.RowSelectedColor = AppControlBox.userSavedSettings.ColorSettings[1];
                                    AppConstants.UpValueColor = AppControlBox.userSavedSettings.ColorSettings[2];
                                    AppConstants.DownValueColor = AppControlBox.userSavedSettings.ColorSettings[3];
                                }

                                // LoadDefaultSettings builds six fonts. A saved list of exactly
                                // five gets the sixth, Tahoma 9 regular, appended, while lists of
                                // any other length, such as 4 or 6, are left unchanged.
                                if (AppControlBox.userSavedSettings.FontWindowSettings != null)
                                {
                                    if (AppControlBox.userSavedSettings.FontWindowSettings.Count == 5)
                                    {
                                        AppControlBox.userSavedSettings.FontWindowSettings.Add(new Font("Tahoma", 9, FontStyle.Regular));
                                    }
                                }
                            }
                        }
                        else
                        {
                            LoadDefaultSettings(userProfileSettings);
                        }
                    }
                    else
                    {
                        // Every space in the profile string is turned into '+' before
                        // decompression. A string that cannot be decompressed can surface as
                        // FormatException or InvalidDataException, which the catch routes to
                        // defaults.
                        string custom_Cyletro_UserProfile_SettingsInJson = TradelinksCompression.DecompressedData(userProfileSettings.UserCompleteProfile.Replace(' ', '+'));
                        // The decompressed text is the same JSON shape as the local file, so the
                        // steps below match the file branch step by step.
                        AppControlBox.userSavedSettings = JsonConvert.DeserializeObject<UserSavedSettings>(custom_Cyletro_UserProfile_SettingsInJson);

                        if (AppControlBox.userSavedSettings == null)
                        {
                            LoadDefaultSettings(userProfileSettings);
                        }
                        else
                        {
                            // Makes the saved and global preference dictionaries one instance, as
                            // in the file branch.
                            if (AppControlBox.userSavedSettings.CustomPreferences == null)
                            {
                                AppControlBox.CustomPreferences = AppControlBox.userSavedSettings.CustomPreferences = new Dictionary<object, object>();
                            }
                            else
                            {
                                AppControlBox.CustomPreferences = AppControlBox.userSavedSettings.CustomPreferences;
                            }

                            Dictionary<object, object> CustomPreferenceDefaultSetttings = new Dictionary<object, object>();
                            LoadCustomPreferences(CustomPreferenceDefaultSetttings);
                            foreach (KeyValuePair<object, object> kvp in CustomPreferenceDefaultSetttings)
                            {
                                if (!AppControlBox.userSavedSettings.CustomPreferences.ContainsKey(kvp.Key))
                                {
                                    AppControlBox.CustomPreferences.Add(kvp.Key, kvp.Value);
                                }
                            }

                            // Same colour handling as the file branch: record the current
                            // constants when no colours were saved, otherwise apply the first four
                            // saved colours.
                            if (AppControlBox.userSavedSettings.ColorSettings == null)
                            {
                                AppControlBox.userSavedSettings.ColorSettings = new List<Color>();
                                AppControlBox.userSavedSettings.ColorSettings.Add(AppConstants.RowColor);
                                AppControlBox.userSavedSettings.ColorSettings.Add(AppConstants.RowSelectedColor);
                                AppControlBox.userSavedSettings.ColorSettings.Add(AppConstants.UpValueColor);
                                AppControlBox.userSavedSettings.ColorSettings.Add(AppConstants.DownValueColor);
                            }
                            else
                            {
                                AppConstants.RowColor = AppControlBox.userSavedSettings.ColorSettings[0];
                                AppConstants.RowSelectedColor = AppControlBox.userSavedSettings.ColorSettings[1];
                                AppConstants.UpValueColor = AppControlBox.userSavedSettings.ColorSettings[2];
                                AppConstants.DownValueColor = AppControlBox.userSavedSettings.ColorSettings[3];
                            }

                            // Same five-to-six font top-up as the file branch.
                            if (AppControlBox.userSavedSettings.FontWindowSettings != null)
                            {
                                if (AppControlBox.userSavedSettings.FontWindowSettings.Count == 5)
                                {
                                    AppControlBox.userSavedSettings.FontWindowSettings.Add(new Font("Tahoma", 9, FontStyle.Regular));
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The path for every broker code other than "084" and "526"; the server
                    // profile string is never consulted here.
                    string linksMatsSettingsPath = Application.StartupPath + "\\settings\\UserProfileSettings" + AppControlBox.CurrentUserName + ".ini";

                    if (File.Exists(linksMatsSettingsPath))
                    {
                        // Reading, the null check, the preference merge, the colours and the fonts
                        // all follow the same steps as the "084"/"526" file branch.
                        AppControlBox.userSavedSettings = JsonConvert.DeserializeObject<UserSavedSettings>(File.ReadAllText(linksMatsSettingsPath));

                        if (AppControlBox.userSavedSettings == null)
                        {
                            LoadDefaultSettings(userProfileSettings);
                        }
                        else
                        {
                            if (AppControlBox.userSavedSettings.CustomPreferences == null)
                            {
                                AppControlBox.CustomPreferences = AppControlBox.userSavedSettings.CustomPreferences = new Dictionary<object, object>();
                            }
                            else
                            {
                                AppControlBox.CustomPreferences = AppControlBox.userSavedSettings.CustomPreferences;
                            }

                            Dictionary<object, object> CustomPreferenceDefaultSetttings = new Dictionary<object, object>();
                            LoadCustomPreferences(CustomPreferenceDefaultSetttings);
                            foreach (KeyValuePair<object, object> kvp in CustomPreferenceDefaultSetttings)
                            {
                                if (!AppControlBox.userSavedSettings.CustomPreferences.ContainsKey(kvp.Key))
                                {
                                    AppControlBox.CustomPreferences.Add(kvp.Key, kvp.Value);
                                }
                            }

                            if (AppControlBox.userSavedSettings.ColorSettings == null)
                            {
                                AppControlBox.userSavedSettings.ColorSettings = new List<Color>();
                                AppControlBox.userSavedSettings.ColorSettings.Add(AppConstants.RowColor);
                                AppControlBox.userSavedSettings.ColorSettings.Add(AppConstants.RowSelectedColor);
                                AppControlBox.userSavedSettings.ColorSettings.Add(AppConstants.UpValueColor);
                                AppControlBox.userSavedSettings.ColorSettings.Add(AppConstants.DownValueColor);
                            }
                            else
                            {
                                AppConstants.RowColor = AppControlBox.userSavedSettings.ColorSettings[0];
                                AppConstants.RowSelectedColor = AppControlBox.userSavedSettings.ColorSettings[1];
                                AppConstants.UpValueColor = AppControlBox.userSavedSettings.ColorSettings[2];
                                AppConstants.DownValueColor = AppControlBox.userSavedSettings.ColorSettings[3];
                            }

                            if (AppControlBox.userSavedSettings.FontWindowSettings != null)
                            {
                                if (AppControlBox.userSavedSettings.FontWindowSettings.Count == 5)
                                {
                                    AppControlBox.userSavedSettings.FontWindowSettings.Add(new Font("Tahoma", 9, FontStyle.Regular));
                                }
                            }
                        }
                    }
                    else
                    {
                        // With no file for this user, every setting comes from the profile fields
                        // and built-in defaults.
                        LoadDefaultSettings(userProfileSettings);
                    }
                }

            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown. Saved JSON or a server profile that cannot
                // be read counts as missing; after any other failure userSavedSettings keeps
                // whatever state it had reached.
                AppControlBox.LogError("Load", ex.ToString());
                // Only these three exception types count as unreadable input. Any other type, such
                // as an index error from short colour lists, is logged only.
                if (ex is JsonException || ex is FormatException || ex is InvalidDataException)
                    LoadDefaultSettings(userProfileSettings);
            }
        }

        /// <summary>
        /// Replaces userSavedSettings with a new object and fills it from userProfileSettings, with
        /// fixed values for anything the profile leaves null. Errors are logged and swallowed, so a
        /// failure partway leaves a partly filled object in AppControlBox.userSavedSettings.
        /// </summary>
        private void LoadDefaultSettings(UserProfileSettings userProfileSettings)
        {
            try
            {
                AppControlBox.userSavedSettings = new UserSavedSettings();

                // With no profile preferences, the defaults go straight into a new empty
                // dictionary, which is safe because Add cannot meet an existing key.
                if (userProfileSettings.CustomPreferences == null)
                {
                    AppControlBox.userSavedSettings.CustomPreferences = new Dictionary<object, object>();
                    LoadCustomPreferences(AppControlBox.userSavedSettings.CustomPreferences);
                }
                else
                {
                    // The profile's own dictionary instance is adopted. Defaults added below
                    // therefore also appear in userProfileSettings.CustomPreferences.
                    AppControlBox.userSavedSettings.CustomPreferences = userProfileSettings.CustomPreferences;

                    Dictionary<object, object> CustomPreferenceDefaultSetttings = new Dictionary<object, object>();
                    LoadCustomPreferences(CustomPreferenceDefaultSetttings);
                    foreach (KeyValuePair<object, object> kvp in CustomPreferenceDefaultSetttings)
                    {
                        if (!AppControlBox.userSavedSettings.CustomPreferences.ContainsKey(kvp.Key))
                        {
                            AppControlBox.userSavedSettings.CustomPreferences.Add(kvp.Key, kvp.Value);
                        }
                    }
                }

                // Gives the global the same instance as the saved settings, matching what both
                // Load methods leave behind.
                AppControlBox.CustomPreferences = AppControlBox.userSavedSettings.CustomPreferences;

                // A null profile value becomes an empty dictionary, so later code finds a
                // dictionary here rather than null.
                if (userProfileSettings.DataGridViewColumnSettings != null)
                {
                    AppControlBox.userSavedSettings.DataGridViewColumnSettings = userProfileSettings.DataGridViewColumnSettings;
                }
                else
                {
                    AppControlBox.userSavedSettings.DataGridViewColumnSettings = new Dictionary<string, string>();
                }

                // Six window fonts: index 0 is Tahoma 8 bold, indexes 1 to 4 are Tahoma 10
                // regular, and index 5 is Tahoma 9 regular. The overload's five-to-six top-up adds
                // this same last font.
                AppControlBox.userSavedSettings.FontWindowSettings = new List<Font>();
                AppControlBox.userSavedSettings.FontWindowSettings.Add(new Font("Tahoma", 8, FontStyle.Bold));
                AppControlBox.userSavedSettings.FontWindowSettings.Add(new Font("Tahoma", 10, FontStyle.Regular));
                AppControlBox.userSavedSettings.FontWindowSettings.Add(new Font("Tahoma", 10, FontStyle.Regular));
                AppControlBox.userSavedSettings.FontWindowSettings.Add(new Font("Tahoma", 10, FontStyle.Regular));
                AppControlBox.userSavedSettings.FontWindowSettings.Add(new Font("Tahoma", 10, FontStyle.Regular));
                AppControlBox.userSavedSettings.FontWindowSettings.Add(new Font("Tahoma", 9, FontStyle.Regular));

                // Captures the current AppConstants colours in row, selected row, up, down order,
                // the order the Load overload reads back by index 0 to 3.
                AppControlBox.userSavedSettings.ColorSettings = new List<Color>();
                AppControlBox.userSavedSettings.ColorSettings.Add(AppConstants.RowColor);
                AppControlBox.userSavedSettings.ColorSettings.Add(AppConstants.RowSelectedColor);
                AppControlBox.userSavedSettings.ColorSettings.Add(AppConstants.UpValueColor);
                AppControlBox.userSavedSettings.ColorSettings.Add(AppConstants.DownValueColor);

                // Profile fonts may override only indexes 0 to 3; indexes 4 and 5 always keep the
                // defaults built above.
                if (userProfileSettings.FontPSXIndices != null)
                {
                    AppControlBox.userSavedSettings.FontWindowSettings[0] = userProfileSettings.FontPSXIndices;
                }

                if (userProfileSettings.FontMarketWatch != null)
                {
                    AppControlBox.userSavedSettings.FontWindowSettings[1] = userProfileSettings.FontMarketWatch;
                }

                if (userProfileSettings.FontWindowMessage != null)
                {
                    AppControlBox.userSavedSettings.FontWindowSettings[2] = userProfileSettings.FontWindowMessage;
                }

                if (userProfileSettings.FontWindowMarketDepth != null)
                {
                    AppControlBox.userSavedSettings.FontWindowSettings[3] = userProfileSettings.FontWindowMarketDepth;
                }

                // Unlike the neighbouring settings, this one gets no fallback, so it keeps
                // whatever value a new UserSavedSettings has.
                if (userProfileSettings.FormWindowSettings != null)
                {
                    AppControlBox.userSavedSettings.FormWindowSettings = userProfileSettings.FormWindowSettings;
                }

                // Without profile sources the list starts with a single feed URL tagged 'S'.
                if (userProfileSettings.RssFeedSources != null)
                {
                    AppControlBox.userSavedSettings.ListRSSSources = userProfileSettings.RssFeedSources;
                }
                else
                {
                    AppControlBox.userSavedSettings.ListRSSSources = new Dictionary<string, char>();
                    AppControlBox.userSavedSettings.ListRSSSources.Add("HTTP://FEEDS.FEEDBURNER.COM/METTISGLOBALNEWS", 'S');
                }

                // Both symbol lists fall back to an empty dictionary instead of null.
                if (userProfileSettings.MBOSymbolList != null)
                {
                    AppControlBox.userSavedSettings.SymbolListMarketByOrder = userProfileSettings.MBOSymbolList;
                }
                else
                {
                    AppControlBox.userSavedSettings.SymbolListMarketByOrder = new Dictionary<int, string>();
                }

                if (userProfileSettings.MBPSymbolList != null)
                {
                    AppControlBox.userSavedSettings.SymbolListMarketByPrice = userProfileSettings.MBPSymbolList;
                }
                else
                {
                    AppControlBox.userSavedSettings.SymbolListMarketByPrice = new Dictionary<int, string>();
                }

                // Copied as they are, so a null in the profile stays null in the saved settings.
                AppControlBox.userSavedSettings.SymLstP1 = userProfileSettings.ProfileWatchOneSymbolList;
                AppControlBox.userSavedSettings.SymLstP2 = userProfileSettings.ProfileWatchTwoSymbolList;
                AppControlBox.userSavedSettings.SymLstP3 = userProfileSettings.ProfileWatchThreeSymbolList;
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("LoadDefaultSettings", ex.ToString());
            }
        }

        /// <summary>
        /// Fills the given dictionary with the 14 default preference keys, whose values mix bool,
        /// string and int. Because it uses Add, the dictionary must not already hold any of these
        /// keys, and every caller passes an empty one.
        /// </summary>
        private void LoadCustomPreferences(Dictionary<object, object> dictionary)
        {
            dictionary.Add("Indices", true);
            dictionary.Add("StatusBar", true);
            dictionary.Add("ToolBar", true);
            dictionary.Add("OSDefaultVolume", "0");
            dictionary.Add("OSPrice", "0.01");
            dictionary.Add("OSVolume", "3");
            dictionary.Add("TickerSettingsSpeed", 2);
            dictionary.Add("ShowCLA", true);
            dictionary.Add("ShowDQW", false);
            dictionary.Add("ShowLAW", true);
            dictionary.Add("PrefferedAccount", string.Empty);
            dictionary.Add("PsxToolBarPosition", "Top");

            // Codes "091" and "526" default this key to "TabPage"; all other codes get "Legacy".
            if (AppControlBox.BrokerCode.Equals("091") || AppControlBox.BrokerCode.Equals("526"))
            {
                dictionary.Add("ExposureWatchWindow", "TabPage");
            }
            else
            {
                dictionary.Add("ExposureWatchWindow", "Legacy");
            }

            // Only code "410" defaults OtherTraderMessages to true.
            if (AppControlBox.BrokerCode.Equals("410"))
            {
                dictionary.Add("OtherTraderMessages", true);
            }
            else
            {
                dictionary.Add("OtherTraderMessages", false);
            }
        }
    }
}
