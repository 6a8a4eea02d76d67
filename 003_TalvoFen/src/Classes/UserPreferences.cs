/*
 * Holds a list of name and value string pairs, one per property, with a success flag, a message
 * and timing strings.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class UserPreferences
    {
        public bool success;
        public List<UserPreferencesData> aData;
        public string msg;
        public string execTime;
        public string dateTime;
    }

    public class UserPreferencesData
    {
        public string PROPERTY_NAME;
        public string PROPERTY_VALUE;
    }
}
