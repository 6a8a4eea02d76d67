/*
 * Deserializes a JSON message into a UserPreferences object and raises OnParsed with it in
 * UserPreferencesEventArgs, synchronously on the caller's thread. A handler must be attached
 * first, because the raise has no null check.
 */
using TalvoFen.Classes;
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexUserPreferences
    {
        public delegate void UserPreferencesEventHandler(object sender, UserPreferencesEventArgs e);

        public event UserPreferencesEventHandler OnParsed;

        public class UserPreferencesEventArgs : EventArgs
        {
            public UserPreferencesEventArgs(UserPreferences userPreferences)
            {
                ParsedData = userPreferences;
            }

            public UserPreferences ParsedData { get; private set; }
        }

        public void ParseMessage(string text)
        {
            // Default settings apply, so JSON nulls are assigned as they are. If the whole text is
            // the literal null, handlers receive a null ParsedData.
            var userPreferences = JsonConvert.DeserializeObject<UserPreferences>(text);
            UpdateData(userPreferences);
        }

        private void UpdateData(UserPreferences userPreferences)
        {
            var args = new UserPreferencesEventArgs(userPreferences);
            OnParsed.Invoke(this, args);
        }
    }
}
