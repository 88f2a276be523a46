using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace CalmeFen
{
    /// <summary>
    /// Paths, profile (INI) files, trace and log files, and system details shared by the forms.
    /// </summary>
    public class Util
    {
        #region Fields
        private string LOCALPATH = string.Empty;
        private string FILEPATHNAME = string.Empty;
        #endregion

        #region Constructor
        /// <summary>
        /// strLocalPath is the folder under which IBCOMMON lives; strFilePathName is the program's
        /// folder.
        /// </summary>
        public Util(string strLocalPath, string strFilePathName)
        {
            LOCALPATH = strLocalPath;
            FILEPATHNAME = strFilePathName;
        }
        #endregion

        #region Static Functions
        /// <summary>
        /// The product name from the loaded resources.
        /// </summary>
        public static string ProductName
        {
            get { return Utility.ResourceDictionary.Resources.GetResource("BriveDorElmeRa"); }
        }

        /// <summary>
        /// The product's folder in the user's local application data, ending with the platform's
        /// separator, so that callers append IBCOMMON to it directly.
        /// </summary>
        public static string GetLocalPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ProductName) + Path.DirectorySeparatorChar;
        }

        public static void GetLocalandAppDataPath(ref string strLocalPath, ref string strAppDataPath)
        {
            strLocalPath = GetLocalPath();
            strAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + ProductName + "\\";
        }

        /// <summary>
        /// Writes strText to strFolder\strFileName in the given encoding, creating the folder.
        /// bAppend adds to the file instead of replacing it, unless nMaxSize is above 0 and the
        /// file has grown past nMaxSize bytes; bNewLine ends the text with a line break.
        /// </summary>
        public static bool File_WriteAppend(string strFolder, string strFileName, string strText, bool bAppend, bool bNewLine, int nMaxSize, Encoding objEncoding)
        {
            try
            {
                string strPath = strFolder + "\\" + strFileName;
                Directory.CreateDirectory(strFolder);
                if (bAppend && nMaxSize > 0 && File.Exists(strPath) && new FileInfo(strPath).Length > nMaxSize)
                {
                    bAppend = false;
                }
                using (StreamWriter sw = new StreamWriter(strPath, bAppend, objEncoding))
                {
                    sw.Write(bNewLine ? strText + Environment.NewLine : strText);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns strValue as an Int32 text, or "0" when it is not one.
        /// </summary>
        public static string ConvertToType(string strType, string strValue)
        {
            int nValue = 0;
            if (strType == "Int32" && int.TryParse(strValue.Trim(), out nValue))
            {
                return nValue.ToString();
            }
            return "0";
        }

        /// <summary>
        /// Reverses the per-user data protection of a base64 password; "" when it cannot.
        /// </summary>
        public static string DecryptPwd(string strEncrypted)
        {
            try
            {
                byte[] bPlain = ProtectedData.Unprotect(Convert.FromBase64String(strEncrypted.Trim()), null, DataProtectionScope.CurrentUser);
                return Encoding.UTF8.GetString(bPlain);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The date the program's assembly was built.
        /// </summary>
        public static string GetReleaseDate()
        {
            return File.GetLastWriteTime(Assembly.GetExecutingAssembly().Location).ToString("yyyy-MM-dd");
        }

        public static string GetAppVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        /// <summary>
        /// Reads a registry value; null when the key or value is missing.
        /// </summary>
        public static object ReadFromRegistry(string strHive, string strKey, string strValueName)
        {
            try
            {
                return Registry.GetValue(strHive + "\\" + strKey, strValueName, null);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The Windows version by the names the report switches on: XP, 2003, Vista, 7 and 8;
        /// "" for any other system.
        /// </summary>
        public static string GetOSVersion()
        {
            OperatingSystem objOS = Environment.OSVersion;
            if (objOS.Platform != PlatformID.Win32NT)
            {
                return string.Empty;
            }
            string strVersion = objOS.Version.Major + "." + objOS.Version.Minor;
            switch (strVersion)
            {
                case "5.1": return "XP";
                case "5.2": return "2003";
                case "6.0": return "Vista";
                case "6.1": return "7";
                case "6.2":
                case "6.3": return "8";
                default: return string.Empty;
            }
        }

        public static int getOSArchitecture()
        {
            return Environment.Is64BitOperatingSystem ? 64 : 32;
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// Appends a time-stamped line to IBCOMMON\TraceFile.txt under the local path.
        /// </summary>
        public void Write_Trace(string strMessage)
        {
            File_WriteAppend(LOCALPATH + Utility.ResourceDictionary.Resources.GetResource("IBCOMMON"), "TraceFile.txt", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " : " + strMessage, true, true, 0, Encoding.Unicode);
        }

        /// <summary>
        /// Reads key in [strSection] of the INI file strFolder + strIniFile into strValue; it is
        /// left as it is when the file, section or key is missing.
        /// </summary>
        public bool ReadUserProfile(string strFolder, string strIniFile, string strSection, string strKey, ref string strValue)
        {
            try
            {
                string strPath = strFolder + strIniFile;
                if (!File.Exists(strPath))
                {
                    return false;
                }
                bool bInSection = false;
                foreach (string strLine in File.ReadAllLines(strPath))
                {
                    string strTrimmed = strLine.Trim();
                    if (strTrimmed.StartsWith("["))
                    {
                        bInSection = string.Equals(strTrimmed, "[" + strSection + "]", StringComparison.OrdinalIgnoreCase);
                    }
                    else if (bInSection && strTrimmed.Contains("=") && string.Equals(strTrimmed.Substring(0, strTrimmed.IndexOf('=')).Trim(), strKey, StringComparison.OrdinalIgnoreCase))
                    {
                        strValue = strTrimmed.Substring(strTrimmed.IndexOf('=') + 1);
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                Write_Trace("Error in Util.ReadUserProfile: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Sets key=value in [strSection] of the INI file strFolder + strIniFile, adding the
        /// section, the key or the file when missing.
        /// </summary>
        public bool WriteUserProfile(string strFolder, string strIniFile, string strSection, string strKey, string strValue)
        {
            try
            {
                string strPath = strFolder + strIniFile;
                List<string> lstLines = File.Exists(strPath) ? new List<string>(File.ReadAllLines(strPath)) : new List<string>();
                int nSection = lstLines.FindIndex(l => string.Equals(l.Trim(), "[" + strSection + "]", StringComparison.OrdinalIgnoreCase));
                if (nSection < 0)
                {
                    lstLines.Add("[" + strSection + "]");
                    nSection = lstLines.Count - 1;
                }
                int nInsert = nSection + 1;
                for (int i = nSection + 1; i < lstLines.Count && !lstLines[i].Trim().StartsWith("["); i++)
                {
                    string strTrimmed = lstLines[i].Trim();
                    if (strTrimmed.Contains("=") && string.Equals(strTrimmed.Substring(0, strTrimmed.IndexOf('=')).Trim(), strKey, StringComparison.OrdinalIgnoreCase))
                    {
                        lstLines.RemoveAt(i);
                        nInsert = i;
                        break;
                    }
                    if (strTrimmed != "")
                    {
                        nInsert = i + 1;
                    }
                }
                lstLines.Insert(nInsert, strKey + "=" + strValue);
                Directory.CreateDirectory(strFolder);
                File.WriteAllLines(strPath, lstLines.ToArray(), new UTF8Encoding(false));
                return true;
            }
            catch (Exception ex)
            {
                Write_Trace("Error in Util.WriteUserProfile: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Reads the whole text of strFolder + strFileName into strText.
        /// </summary>
        public bool Read_File(string strFolder, string strFileName, ref string strText)
        {
            try
            {
                if (!File.Exists(strFolder + strFileName))
                {
                    return false;
                }
                strText = File.ReadAllText(strFolder + strFileName);
                return true;
            }
            catch (Exception ex)
            {
                Write_Trace("Error in Util.Read_File: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns the last nMaxBytes bytes of a log, from its first whole line (the text after
        /// the first chDelimiter) when it was cut. nEncoding 2 reads it as Unicode, any other
        /// value as the system's code page.
        /// </summary>
        public string ReadLogFile(string strPath, char chDelimiter, int nMaxBytes, int nEncoding)
        {
            try
            {
                Encoding objEncoding = nEncoding == 2 ? Encoding.Unicode : Encoding.Default;
                using (FileStream fs = new FileStream(strPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    long lStart = Math.Max(0, fs.Length - nMaxBytes);
                    if (nEncoding == 2)
                    {
                        lStart += lStart % 2;
                    }
                    fs.Seek(lStart, SeekOrigin.Begin);
                    byte[] bBuffer = new byte[fs.Length - lStart];
                    int nRead = fs.Read(bBuffer, 0, bBuffer.Length);
                    string strText = objEncoding.GetString(bBuffer, 0, nRead).TrimStart('\uFEFF');
                    if (lStart > 0 && strText.IndexOf(chDelimiter) >= 0)
                    {
                        strText = strText.Substring(strText.IndexOf(chDelimiter) + 1);
                    }
                    return strText;
                }
            }
            catch (Exception ex)
            {
                Write_Trace("Error in Util.ReadLogFile: " + ex.Message);
                return string.Empty;
            }
        }
        #endregion
    }
}
