/*
 * Holds the signed-in player's session in one static object: id, name, device token, language,
 * volumes and daily login counters. The data is read from the stored preferences the first time
 * Session is used, and each public setter saves the whole object back at once. The daily panel
 * check keeps today's count in memory only, and SetDailyPanelOpened then stores it as the last
 * login day. Seed derives a number from the device identifier.
 */
using System;

using System.Xml.Serialization;

using App.Data;

namespace App.Model
{
    public static class Session
    {
        [Serializable]
        public class SessionInternal : XmlSerializableModel
        {
            public string id;
            public UserName userName;
            public string deviceToken;
            public string loginMessage;
            public int lastLoginDayCount;
            [XmlIgnore]
            public int currentLoginDayCount;
            public Language currentLanguage = Language.Japanese;
            public float seVolume = 1.0f;
            public float bgmVolume = 1.0f;
            /// <summary>
            /// Writes the whole object, not just the changed field.
            /// </summary>
            public void Save()
            {
                var xml = Serialize();
                AppPrefs.SetSession(xml);
            }
        }

        private static SessionInternal session;
    
        /// <summary>
        /// Runs once, on first use of Session, so a saved session is available before any property
        /// is read.
        /// </summary>
        static Session() {
            string xml = AppPrefs.GetSession();
            if (string.IsNullOrEmpty(xml)) {
                session = new SessionInternal();
            } else {
                // Unreadable saved XML starts a new session, as an empty one does.
                session = XmlSerializableModel.Deserialize<SessionInternal>(xml) ?? new SessionInternal();
            }
        }

        public static void Clear()
        {
            // Removes the stored copy and starts over with defaults; nothing is written again
            // until a setter or other save runs.
            AppPrefs.DeleteSession();
            session = new SessionInternal();
        }

        public static string ID {
            get { 
                return session.id;
            }
            set { 
                session.id = value;
                session.Save();
            }
        }

        public static bool Exists {
            get {
                // A session counts as existing only once a non-empty id is set.
                return !string.IsNullOrEmpty(session.id);
            }
        }

        public static UserName UserName {
            get {
                return session.userName;
            }
            set {
                session.userName = value;
                session.Save();
            }
        }

        public static string FullName {
            get {
                // Needs a UserName to be set. English puts the first name first, "First Last";
                // other languages use "Last First".
                UserName n = session.userName;
                if (CurrentLanguage == Language.English) {
                    return n.FirstName + " " + n.LastName;
                } else {
                    return n.LastName + " " + n.FirstName;
                }
            }
        }

        public static Language CurrentLanguage {
            get {
                return session.currentLanguage;
            }
            set {
                session.currentLanguage = value;
                session.Save();
            }
        }
        
        public static string CurrentLanguageByString {
            get {
                var language = CurrentLanguage;
                // Any language other than English reports "Japanese".
                switch (language) {
                    case Language.English:
                        return "English";
                        
                    default:
                        return "Japanese";
                }
            }
        }

        public static string DeviceToken {
            get { 
                return session.deviceToken;
            }
            set { 
                session.deviceToken = value;
                session.Save();
            }
        }

        public static float SeVolume {
            get {
                return session.seVolume;
            }
            set {
                session.seVolume = value;
                session.Save();
            }
        }

        public static float BgmVolume {
            get {
                return session.bgmVolume;
            }
            set {
                session.bgmVolume = value;
                session.Save();
            }
        }

        public static int LastLoginDayCount {
            get {
                return session.lastLoginDayCount;
            }
            set {
                session.lastLoginDayCount = value;
                session.Save();
            }
        }

        public static bool CheckDailyPanelOpenable(int currentLoginDayCount)
        {
            // Example: last shown on day 5 and called with 6 gives true; once SetDailyPanelOpened
            // stores 6, another call with 6 gives false.
            bool openable = currentLoginDayCount > session.lastLoginDayCount;
            session.currentLoginDayCount = currentLoginDayCount;
            return openable;
        }

        public static void SetDailyPanelOpened()
        {
            // Only moves the stored day forward, and it goes through the LastLoginDayCount setter,
            // so the change is saved.
            if (session.currentLoginDayCount > LastLoginDayCount) {
                LastLoginDayCount = session.currentLoginDayCount;
            }
        }

        public static void Register(UserName userName, string loginMessage)
        {
            session.userName = userName;
            session.loginMessage = loginMessage;
            // Name and message are set together and saved in one write.
            session.Save();
        }

        public static bool IsFirstLogin {
            get {
                // True while a login message is stored; ClearLoginMessage empties it and saves, so
                // it reports true until then.
                return !string.IsNullOrEmpty(session.loginMessage);
            }
        }

        public static string LoginMessage {
            get {
                return session.loginMessage;
            }
        }
    
        public static void ClearLoginMessage()
        {
            session.loginMessage = string.Empty;
            session.Save ();
        }

        public static int Seed {
            get {
                int i = 0;
                string identifier = UnityEngine.SystemInfo.deviceUniqueIdentifier;
                UnityEngine.Debug.Log("Seed=" + identifier);
                if (!string.IsNullOrEmpty(identifier)) {
                    // Adds the character codes of at most the first 24 characters; for example
                    // "AB" gives 65 + 66 = 131, and an empty identifier gives 0.
                    int length = identifier.Length <= 24? identifier.Length: 24;
                    for (int n = 0; n < length; n++) {
                        i += identifier[n];
                    }
                }
                return i;
            }
        }

        #region debug
        public static SessionInternal DebugGetSession()
        {
            return session;
        }
        #endregion
    }
}
