/*
 * Plain data holders for backup settings, restore requests and volume shadow lookups, with public
 * fields and no methods. Every list field starts as an empty list, so code can append to a newly
 * built object without a null check. The classes in the restore-and-migration region carry the
 * Serializable attribute, which .NET runtime serialization formatters require. RestoreData lacks
 * that attribute, though its fields and defaults match RestoreData_v11 one for one.
 */
using System;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Windows;
using System.Web;

namespace CalmeFen
{
    public class BackupConfSet
    {
        public string backuptype;
        public string backupdest;
        public string restloc;
        public bool retentionenabled;
        public int retentioninpolicies;
        public int retentionindays;
        public string includefilelist;
        public string excludefilelist;
        public string excludesystemfilelist;
        public string backupschedule;
        public bool backupatstartup;
        public bool backuponshutdown;
        public bool vsspersistent;
        public bool vsswriterenabled;
        public bool guid4volshadowcopy;
        public DateTime nextconsistency;
        /// <summary>
        /// new DateTime() is DateTime.MinValue, so an unset check time compares earlier than any
        /// real time.
        /// </summary>
        public DateTime lastCCKCheck = new DateTime();
        public bool uni_backupenabled;
    }

    /// <summary>
    /// Holds the same backup settings as BackupConfSet plus a schedule name and an enabled flag. It
    /// has no restore location, consistency-check times or uni_backupenabled.
    /// </summary>
    public class BackupConfSetTemplate
    {
        public string schname;
        public bool isscheduleenabled;
        public string backuptype;
        public string backupdest;
        public bool retentionenabled;
        public int retentioninpolicies;
        public int retentionindays;
        public string includefilelist;
        public string excludefilelist;
        public string excludesystemfilelist;
        public string backupschedule;
        public bool backupatstartup;
        public bool backuponshutdown;
        public bool vsspersistent;
        public bool vsswriterenabled;
        public bool guid4volshadowcopy;
    }

    public class RestoreData
    {
        public bool restreplace;
        public string restdest;
        public string restsrc;
        public List<string> filelist = new List<string>();
        public List<int> filetype = new List<int>();
        /// <summary>
        /// Folders are RemovedItem objects here, as in RestoreData_v9 and later; RestoreData_v8
        /// keeps them as plain strings.
        /// </summary>
        public List<RemovedItem> folderlist = new List<RemovedItem>();
        public List<RemovedItem> extradetails = new List<RemovedItem>();
        public bool Partialrestore;
        public string ManagePreferences;
        public long Restoreversion = 0;
        public int RestoreJobID;
        /// <summary>
        /// Starts true, so a restore counts as successful unless code sets this to false.
        /// </summary>
        public bool bSuccessful = true;
    }

    public class RestoreFromTemp
    {
        public string restdest;
        public string restsrc;
        public List<RemovedItem> extradetails = new List<RemovedItem>();
        public bool Partialrestore;
    }

    public class VolumeLookup
    {
        public string VolName;
        public string shadowid;
        public bool mounted;
        public List<string> mountedlist = new List<string>();
    }

    #region restore-and-migration
    [Serializable]
    public class RestoreData_v8
    {
        public bool restreplace;
        public string restdest;
        public string restsrc;
        public List<string> filelist = new List<string>();
        public List<int> filetype = new List<int>();
        /// <summary>
        /// Plain strings here, where the later restore classes use RemovedItem for folderlist.
        /// </summary>
        public List<String> folderlist = new List<string>();
    }

    [Serializable]
    public class RestoreData_v9
    {
        public bool restreplace;
        public string restdest;
        public string restsrc;
        public List<string> filelist = new List<String>();
        public List<int> filetype = new List<int>();
        public List<RemovedItem> folderlist = new List<RemovedItem>();
        public List<RemovedItem> extradetails = new List<RemovedItem>();
        public bool Partialrestore;
        public string ManagePreferences;
    }

    [Serializable]
    public class RestoreData_v10 : RestoreData_v9
    {
        /// <summary>
        /// Inherits every field of RestoreData_v9 and adds only this version number, so a v10
        /// object can be passed wherever a v9 is expected.
        /// </summary>
        public long Restoreversion = 0;
    }

    /// <summary>
    /// Repeats the v10 fields and adds RestoreJobID and bSuccessful, but does not inherit from
    /// RestoreData_v9, so it cannot be assigned to a v9 variable.
    /// </summary>
    [Serializable]
    public class RestoreData_v11
    {
        public bool restreplace;
        public string restdest;
        public string restsrc;
        public List<string> filelist = new List<String>();
        public List<int> filetype = new List<int>();
        public List<RemovedItem> folderlist = new List<RemovedItem>();
        public List<RemovedItem> extradetails = new List<RemovedItem>();
        public bool Partialrestore;
        public string ManagePreferences;
        public long Restoreversion = 0;
        public int RestoreJobID;
        public bool bSuccessful = true;
    }
    #endregion
} // end of namespace
