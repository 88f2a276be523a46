/*
 * Plain data holder for one file's name, path, last-modified date, size and hash, all kept as
 * settable strings with no parsing or checks.
 */
namespace SqliteDatabase
{
    public class FileDetails
    {
        public string Name
        {
            get;
            set;
        }

        public string Path
        {
            get;
            set;
        }

        public string LastModifiedDate
        {
            get;
            set;
        }

        public string Size
        {
            get;
            set;
        }

        public string HashValue
        {
            get;
            set;
        }
    }
}
