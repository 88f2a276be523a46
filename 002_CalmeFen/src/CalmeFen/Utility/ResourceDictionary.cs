using System;
using System.Collections.Generic;

namespace CalmeFen.Utility
{
    /// <summary>
    /// Settings of each application, read from the AppResourceSettings text resource: a
    /// "[id]" line opens an application's set, and each "key=value" line under it is one setting.
    /// </summary>
    public class ResourceDictionary
    {
        public static class Resources
        {
            private static Dictionary<string, string> dicResources = new Dictionary<string, string>();

            /// <summary>
            /// Replaces the loaded settings with the set of application nAppId.
            /// </summary>
            public static void LoadResources(int nAppId)
            {
                Dictionary<string, string> dicLoaded = new Dictionary<string, string>();
                bool bInSet = false;

                foreach (string strLine in Properties.Resources.AppResourceSettings.Split('\r', '\n'))
                {
                    string strTrimmed = strLine.Trim();
                    if (strTrimmed.StartsWith("[") && strTrimmed.EndsWith("]"))
                    {
                        bInSet = strTrimmed == "[" + nAppId + "]";
                    }
                    else if (bInSet && strTrimmed.Contains("="))
                    {
                        int nPos = strTrimmed.IndexOf('=');
                        dicLoaded[strTrimmed.Substring(0, nPos).Trim()] = strTrimmed.Substring(nPos + 1).Trim();
                    }
                }
                dicResources = dicLoaded;
            }

            /// <summary>
            /// Returns the loaded setting, or "" when the key is not in the set.
            /// </summary>
            public static string GetResource(string strKey)
            {
                string strValue;
                return dicResources.TryGetValue(strKey, out strValue) ? strValue : string.Empty;
            }
        }
    }
}
