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
   /// Reads the per-user settings file and merges in any built-in custom preferences the file
   /// lacks, so settings added after the file was saved still get values.
   /// </summary>
   public class UserSettingsLoader
   {
      #region Methods

      public void Load()
      {
         try
         {
            string userSettingsPath = Application.StartupPath + "\\logs\\UserProfileSettings" + AppControlBox.CurrentUserName + ".ini";

            if (File.Exists(userSettingsPath))
            {
               // An empty file makes DeserializeObject return null, and the next lines would then
               // fail on a null reference.
               AppControlBox.userSavedSettings = JsonConvert.DeserializeObject<UserSavedSettings>(File.ReadAllText(userSettingsPath));

               Dictionary<object, object> customPrefs = new Dictionary<object, object>();

               LoadCustomPreferences(customPrefs);

               foreach (KeyValuePair<object, object> pair in customPrefs)
               {
                  // Only missing keys are added, so values the user saved always win over the
                  // built-in defaults.
                  if (!AppControlBox.userSavedSettings.CustomPreferences.ContainsKey(pair.Key))
                  {
                     AppControlBox.CustomPreferences.Add(pair.Key, pair.Value);
                  }
               }
            }
         }
         catch (Exception)
         {
            // Rethrows with the original stack trace, so callers must handle I/O and JSON errors
            // from this overload.
            throw;
         }
      }

      /// <summary>
      /// Restores saved settings, or builds defaults from the profile when the file is missing or
      /// deserializes to null. Any failure is logged and not rethrown, so the settings may be left
      /// partly filled.
      /// </summary>
      public void Load(UserProfileSettings userProfileSettings)
      {
         try
         {
            string userSettingsPath = Application.StartupPath + "\\settings\\UserProfileSettings" + AppControlBox.CurrentUserName + ".ini";

            if (File.Exists(userSettingsPath))
            {
               AppControlBox.userSavedSettings = JsonConvert.DeserializeObject<UserSavedSettings>(File.ReadAllText(userSettingsPath));

               // A zero-length or whitespace-only file deserializes to null and is treated like a
               // missing file.
               if (AppControlBox.userSavedSettings == null)
               {
                  LoadDefaultSettings(userProfileSettings);
               }
               else
               {
                  #region Custom Preferences

                  if (AppControlBox.userSavedSettings.CustomPreferences == null)
                  {
                     AppControlBox.userSavedSettings.CustomPreferences = new Dictionary<object, object>();
                  }
                  else
                  {
                     // From here both names refer to the same dictionary, so the adds below also
                     // land in the saved settings.
                     AppControlBox.CustomPreferences = AppControlBox.userSavedSettings.CustomPreferences;
                  }

                  Dictionary<object, object> customPrefs = new Dictionary<object, object>();

                  LoadCustomPreferences(customPrefs);

                  foreach (KeyValuePair<object, object> pair in customPrefs)
                  {
                     // Saved values take priority; only keys the file lacks get their built-in
                     // value.
                     if (!AppControlBox.userSavedSettings.CustomPreferences.ContainsKey(pair.Key))
                     {
                        AppControlBox.CustomPreferences.Add(pair.Key, pair.Value);
                     }
                  }

                  #endregion Custom Preferences

                  #region Color Settings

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
                     // The order is fixed: row, selected row, up value, down value. A saved list
                     // with fewer than four entries throws here, and the catch below logs it.
                     AppConstants.RowColor = AppControlBox.userSavedSettings.ColorSettings[0];
                     AppConstants.RowSelectedColor = AppControlBox.userSavedSettings.ColorSettings[1];
                     AppConstants.UpValueColor = AppControlBox.userSavedSettings.ColorSettings[2];
                     AppConstants.DownValueColor = AppControlBox.userSavedSettings.ColorSettings[3];
                  }
                  // Files holding only five fonts get the sixth slot (Tahoma 9) that
                  // LoadDefaultSettings always creates, so code indexing slot 5 keeps working.
                  if (AppControlBox.userSavedSettings.FontWindowSettings != null && AppControlBox.userSavedSettings.FontWindowSettings.Count == 5)
                  {
                     AppControlBox.userSavedSettings.FontWindowSettings.Add(new Font("Tahoma", 9, FontStyle.Regular));
                  }

                  #endregion Color Settings
               }
            }
            else
            {
               LoadDefaultSettings(userProfileSettings);
            }
         }
         catch (Exception exc)
         {
            AppControlBox.LogError("Load", exc.ToString());
         }
      }

      /// <summary>
      /// Builds a fresh settings object from the profile. Every collection the profile leaves null
      /// is replaced with an empty or default one, except FormWindowSettings and the three watch
      /// lists, which are copied as they are.
      /// </summary>
      private void LoadDefaultSettings(UserProfileSettings userProfileSettings)
      {
         try
         {
            AppControlBox.userSavedSettings = new UserSavedSettings();

            #region Custom Preferences

            if (userProfileSettings.CustomPreferences == null)
            {
               AppControlBox.userSavedSettings.CustomPreferences = new Dictionary<object, object>();
               LoadCustomPreferences(AppControlBox.userSavedSettings.CustomPreferences);
            }
            else
            {
               // The profile's dictionary is used directly, not copied, so the defaults added
               // below also change the profile's dictionary.
               AppControlBox.userSavedSettings.CustomPreferences = userProfileSettings.CustomPreferences;

               Dictionary<object, object> customPrefs = new Dictionary<object, object>();

               // Load newest UserSettings version options
               LoadCustomPreferences(customPrefs);

               foreach (KeyValuePair<object, object> pair in customPrefs)
               {
                  if (!AppControlBox.userSavedSettings.CustomPreferences.ContainsKey(pair.Key))
                  {
                     AppControlBox.userSavedSettings.CustomPreferences.Add(pair.Key, pair.Value);
                  }
               }
            }

            // Keeps the global preferences and the saved settings pointing at one dictionary, so
            // changes to either are saved.
            AppControlBox.CustomPreferences = AppControlBox.userSavedSettings.CustomPreferences;

            #endregion Custom Preferences

            #region DataGridViewColumnSettings

            if (userProfileSettings.DataGridViewColumnSettings != null)
            {
               AppControlBox.userSavedSettings.DataGridViewColumnSettings = userProfileSettings.DataGridViewColumnSettings;
            }
            else
            {
               AppControlBox.userSavedSettings.DataGridViewColumnSettings = new Dictionary<string, string>(); ;
            }

            #endregion DataGridViewColumnSettings

            #region Font Settings
            // Six slots whose positions matter: 0 to 3 can be replaced from the profile below,
            // while 4 and 5 always keep these defaults.
            AppControlBox.userSavedSettings.FontWindowSettings = new List<Font>();
            AppControlBox.userSavedSettings.FontWindowSettings.Add(new Font("Tahoma", 8, FontStyle.Bold));
            AppControlBox.userSavedSettings.FontWindowSettings.Add(new Font("Tahoma", 10, FontStyle.Regular));
            AppControlBox.userSavedSettings.FontWindowSettings.Add(new Font("Tahoma", 10, FontStyle.Regular));
            AppControlBox.userSavedSettings.FontWindowSettings.Add(new Font("Tahoma", 10, FontStyle.Regular));
            AppControlBox.userSavedSettings.FontWindowSettings.Add(new Font("Tahoma", 10, FontStyle.Regular));
            AppControlBox.userSavedSettings.FontWindowSettings.Add(new Font("Tahoma", 9, FontStyle.Regular));

            // ColorSettings
            AppControlBox.userSavedSettings.ColorSettings = new List<Color>();
            // Same four-slot order the loader reads back by index: row, selected row, up value,
            // down value.
            AppControlBox.userSavedSettings.ColorSettings.Add(AppConstants.RowColor);
            AppControlBox.userSavedSettings.ColorSettings.Add(AppConstants.RowSelectedColor);
            AppControlBox.userSavedSettings.ColorSettings.Add(AppConstants.UpValueColor);
            AppControlBox.userSavedSettings.ColorSettings.Add(AppConstants.DownValueColor);

            // update Font Settings if there are premade fonts; higher priority
            if (userProfileSettings.FontPSXIndices != null)
            {
               // Profile fonts override the defaults just added; a null profile font keeps the
               // Tahoma default for that slot.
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

            #endregion Font Settings

            #region FormWindowSettings

            // When the profile has none, FormWindowSettings keeps whatever a new UserSavedSettings
            // holds.
            if (userProfileSettings.FormWindowSettings != null)
            {
               AppControlBox.userSavedSettings.FormWindowSettings = userProfileSettings.FormWindowSettings;
            }

            #endregion FormWindowSettings

            #region RSSFeedSources

            if (userProfileSettings.RssFeedSources != null)
            {
               AppControlBox.userSavedSettings.ListRSSSources = userProfileSettings.RssFeedSources;
            }
            else
            {
               // With no profile sources, the feed list starts with one built-in entry.
               AppControlBox.userSavedSettings.ListRSSSources = new Dictionary<string, char>();
               AppControlBox.userSavedSettings.ListRSSSources.Add("HTTP://FEEDS.FEEDBURNER.COM/METTISGLOBALNEWS", 'S');
            }

            #endregion RSSFeedSources

            #region Symbol Lists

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

            // Copied even when null, so consumers of SymLstP1 to SymLstP3 must handle null.
            AppControlBox.userSavedSettings.SymLstP1 = userProfileSettings.ProfileWatchOneSymbolList;
            AppControlBox.userSavedSettings.SymLstP2 = userProfileSettings.ProfileWatchTwoSymbolList;
            AppControlBox.userSavedSettings.SymLstP3 = userProfileSettings.ProfileWatchThreeSymbolList;
            #endregion Symbol Lists
         }
         catch (Exception exc)
         {
            AppControlBox.LogError("LoadDefaultSettings", exc.ToString());
         }
      }

      /// <summary>
      /// Fills in the built-in preference set. Dictionary.Add throws on a duplicate key, so callers
      /// pass a new, empty dictionary and merge it themselves. Values mix bool, string and int, so
      /// readers must cast each key to the type given here, e.g. "OSPrice" is the string "0.01",
      /// not a number.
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
         dictionary.Add("ExposureWatchWindow", "Legacy");
      }
      #endregion Methods
   }
}
