using TalvoFen.Classes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace TalvoFen.Parser
{
    /// <summary>
    /// Turns the server's PROPERTY_NAME/PROPERTY_VALUE pairs into a UserProfileSettings: each
    /// name is a field of UserProfileSettings, a string field takes the value as it is and any
    /// other field reads it as JSON. Unknown names and blank values are skipped.
    /// </summary>
    public class DranevexUserProfileSettings
    {
        public delegate void UserProfileSettingsEventHandler(object sender, UserProfileSettingsEventArgs e);

        public event UserProfileSettingsEventHandler OnParsed;

        public class UserProfileSettingsEventArgs : EventArgs
        {
            public UserProfileSettingsEventArgs(UserProfileSettings userProfileSettings)
            {
                ParsedData = userProfileSettings;
            }

            public UserProfileSettings ParsedData { get; private set; }
        }

        public void ParseData(List<UserPreferencesData> preferences)
        {
            var userProfileSettings = new UserProfileSettings();

            foreach (var preference in preferences ?? new List<UserPreferencesData>())
            {
                FieldInfo field = typeof(UserProfileSettings).GetField(preference.PROPERTY_NAME ?? string.Empty,
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);

                if (field == null || string.IsNullOrWhiteSpace(preference.PROPERTY_VALUE))
                    continue;

                field.SetValue(userProfileSettings, field.FieldType == typeof(string) ? preference.PROPERTY_VALUE
                    : JsonConvert.DeserializeObject(preference.PROPERTY_VALUE, field.FieldType));
            }

            UpdateData(userProfileSettings);
        }

        private void UpdateData(UserProfileSettings userProfileSettings)
        {
            var args = new UserProfileSettingsEventArgs(userProfileSettings);
            OnParsed.Invoke(this, args);
        }
    }
}
