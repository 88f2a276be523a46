using System;

namespace CalmeFen
{
    /// <summary>
    /// Element of the folder and extra-detail lists of the restore requests. No member of it is
    /// read in this program.
    /// </summary>
    [Serializable]
    public class RemovedItem
    {
    }
}
