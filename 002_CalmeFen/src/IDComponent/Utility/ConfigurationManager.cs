using System;
using System.Collections.Generic;
using CalmeFen;
using CalmeFen.Utility;
using System.IO;
using System.Text;
using System.Linq;
using System.Web;

namespace IDComponent.Utility
{
    /// <summary>
    /// this class contains loads all the user profile and server profile values
    /// </summary>
    public class ConfigurationManager
    {
        #region Members
        private static ConfigurationManager instance = new ConfigurationManager();
        private Dictionary<string, string> userProfileValues;
        private Dictionary<string, string> serverProfileValues;
        private FileSystemWatcher fileWatcher;
        private string IBWINIDRIVEINI = String.Empty;
        private string IBWINSERVERINI = String.Empty;
        private string IBCOMMON = String.Empty;
        private string SCHDATAFILE = String.Empty;
        private string APPPATH = Util.GetLocalPath();
        private string m_SchedulerData = String.Empty;
        #endregion

        #region Constructor
        /// <summary>
        /// Private so only the static instance exists. Any failure in setup is swallowed, leaving
        /// an instance that may have no watcher or schedule data.
        /// </summary>
        private ConfigurationManager()
        {
            try
            {
                userProfileValues = new Dictionary<string, string>();
                serverProfileValues = new Dictionary<string, string>();
                IBWINIDRIVEINI = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
                IBWINSERVERINI = ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
                IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
                SCHDATAFILE = ResourceDictionary.Resources.GetResource("schDataFile");
                if (!(Directory.Exists(APPPATH + "\\" + IBCOMMON)))
                {
                    Directory.CreateDirectory(APPPATH + "\\" + IBCOMMON);
                }

                // Watches the common folder and its subfolders so per-user server INI changes
                // under the user-name subfolder also raise events. Path.Combine joins with the
                // platform's separator, which the watcher needs where it is not a backslash.
                fileWatcher = new FileSystemWatcher(Path.Combine(APPPATH, IBCOMMON));
                fileWatcher.IncludeSubdirectories = true;
                fileWatcher.Changed += new FileSystemEventHandler(fileWatcher_Changed);
                fileWatcher.Created += new FileSystemEventHandler(fileWatcher_Created);
                fileWatcher.Deleted += new FileSystemEventHandler(fileWatcher_Deleted);
                fileWatcher.EnableRaisingEvents = true;

                LoadScheduleData();
            }
            catch
            {
            }            
        }
        #endregion

        #region Properties
        public bool ShowDesktopNotification
        {
            get;
            set;
        }


        public static ConfigurationManager Instance
        {
            get
            {
                return instance;
            }
        }

        public string ScheduleData
        {
            get
            {
                return m_SchedulerData;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// read the ini file
        /// </summary>
        /// <param name="inifile">ini file path</param>
        /// <returns>collection of values in the form of key value pairs</returns>
        public Dictionary<string, string> GetINIValues(string inifile)
        {
            string fileText = string.Empty;
            try
            {
                // Read as UTF-8, as Util.WriteUserProfile writes it, so non-ASCII names survive.
                using (StreamReader sr = new StreamReader(inifile, Encoding.UTF8))
                {
                    fileText = sr.ReadToEnd();
                    sr.Close();
                }
            }
            catch
            {
            }
        
            // Each non-empty line holding '=' becomes one entry: key is the text before the first
            // '=', value the rest of the line. "a=b=c" yields key "a", value "b=c". A repeated key
            // keeps its first value; a read failure leaves fileText empty and returns an empty
            // dictionary.
            Dictionary<string, string> dictionary = fileText.Split('\r', '\n').Where(keyvalue => keyvalue.Contains("=")).GroupBy(k => k.Split('=')[0]).ToDictionary(g => g.Key, g => g.First().Split(new char[] { '=' }, 2)[1]);
            return dictionary;
        }

        /// <summary>
        /// gets user profile value for a specific key
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>return value containing a specific value for the specified key</returns>
        public string GetUserProfileValue(string key)
        {
            // Reloads from disk only when empty, so an INI with no key lines is re-read on every
            // call.
            if (userProfileValues == null || userProfileValues.Count == 0)
            {
                // Builds the path with the literal folder "IBCOMMON", not the resource value used
                // for the watcher, so both must match for reloads to reach the same file.
                userProfileValues = GetINIValues(APPPATH + "\\IBCOMMON\\" + IBWINIDRIVEINI);
            }

            if (userProfileValues.ContainsKey(key))
            {
                return userProfileValues[key];
            }
            return string.Empty;
        }

        /// <summary>
        /// get server profile value
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>returns server profile value</returns>
        public string GetServerProfileValue(string key)
        {
            if (serverProfileValues == null || serverProfileValues.Count == 0)
            {
                // The user name comes through GetUserProfileValue, which loads the user profile
                // when it is not loaded yet.
                serverProfileValues = GetINIValues(APPPATH + "\\IBCOMMON\\" + GetUserProfileValue("UserName") + "\\" + IBWINSERVERINI);
            }

            if (serverProfileValues.ContainsKey(key))
            {
                return serverProfileValues[key];
            }
            return string.Empty;
        }

        #endregion

        #region Events

        private void fileWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            try
            {
                if (e.Name == IBWINIDRIVEINI)
                {
                    // Replaces the whole dictionary rather than merging, so keys removed from the
                    // file disappear.
                    userProfileValues = GetINIValues(e.FullPath);
                }
                else if (e.FullPath == Path.Combine(APPPATH, IBCOMMON, userProfileValues["UserName"], IBWINSERVERINI))
                {
                    serverProfileValues = GetINIValues(e.FullPath);
                }
                else if (e.Name == SCHDATAFILE)
                {
                    LoadScheduleData();
                }
            }
            catch
            {
            }
        }

        private void fileWatcher_Deleted(object sender, FileSystemEventArgs e)
        {
            if (e.Name == SCHDATAFILE)
            {
                LoadScheduleData();
            }
        }

        private void fileWatcher_Created(object sender, FileSystemEventArgs e)
        {
            // Creation of this job-name file sets the notice flag; comparison ignores case.
            // Nothing here clears the flag again.
            if (string.Compare(e.Name, "ibwincurjobname.txt", true) == 0)
            {
                this.ShowDesktopNotification = true;
            }
            else if (e.Name == SCHDATAFILE)
            {
                LoadScheduleData();
            }
        }

        #endregion

        #region PrivateMethods

        /// <summary>
        /// adding value to the config file
        /// </summary>
        /// <param name="key">key value</param>
        /// <param name="value">respective value which has to be added</param>
        private void AddKeyValue(string key, string value)
        {
            try
            {
                // Inserts or overwrites only in memory; nothing is written back to the INI file.
                if (userProfileValues.ContainsKey(key))
                {
                    userProfileValues[key] = value;
                }
                else
                {
                    userProfileValues.Add(key, value);
                }
            }
            catch
            {
            }
        }

        private void LoadScheduleData()
        {
            try
            {
                // APPPATH ends with the separator (Util.GetLocalPath), so IBCOMMON is appended
                // directly; SCHDATAFILE comes from the schDataFile resource.
                if (File.Exists(APPPATH + IBCOMMON + "\\" + SCHDATAFILE))
                {
                    // Schedule data is read as UTF-16 (Encoding.Unicode), unlike the INI files.
                    using (StreamReader sr = new StreamReader(APPPATH + IBCOMMON + "\\" + SCHDATAFILE, Encoding.Unicode))
                    {
                        m_SchedulerData = sr.ReadToEnd();
                        sr.Close();
                    }
                }
                else
                {
                    m_SchedulerData = string.Empty;
                }
            }
            catch
            {
            }
        }


        #endregion



    }
}
