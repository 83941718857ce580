/*
 * Offers remote-config lookups: GetRemoteParam returns an empty string and logs it, and
 * GetRemoteParamBool parses that text, falling back to the caller's default.
 */
using UnityEngine;
using System;

namespace FenveFen {
    //interface for firebase remote config
    public static class FirebaseManager {
        public static event System.Action OnRemoteConfigUpdated;

        //required only for firebase "consoleless" updates
        private const string db_connect_interval_param = "FIREBASE_DB_CONNECT_INTERVAL";
        /// <summary>
        /// Two minutes, written as 2 * 60 = 120 seconds.
        /// </summary>
        private const int DEFAULT_CONNECT_LIMIT = 2 * 60;   //in seconds

        /// <summary>
        /// Stays false here, so DebugLog prints nothing unless this is changed.
        /// </summary>
        static bool debug_mode = false;


        public static void Init() {
        }

        public static string GetRemoteParam(string key) {
            string res = string.Empty;
            DebugLog("Got value for " + key + ": \"" + res + "\"");
            return res;
        }

        public static bool GetRemoteParamBool(string key, bool default_val) {
            string val = GetRemoteParam(key);
            bool res;

            // bool.TryParse accepts only "true" or "false" in any letter case, with surrounding
            // spaces allowed; any other text leaves default_val.
            if (!bool.TryParse(val, out res)) {
                res = default_val;
            }
            return res;
        }

        public static void FetchData() {
        }



        static void DebugLog(string s) {
            if (debug_mode) {
                Debug.Log("FirebaseManager: " + s);
            }
        }
    }
}
