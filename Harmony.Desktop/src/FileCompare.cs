/*
 * Equality comparer that treats two FileInfo objects as the same file when bare name, length and
 * last write time all match; the hash joins those same three values, so equal files hash alike.
 */
using System.Collections.Generic;
using System.IO;

namespace Harmony.Desktop
{
    public class FileCompare : IEqualityComparer<FileInfo>
    {
        public FileCompare() { }

        public bool Equals(FileInfo f1, FileInfo f2)
        {
            return (f1.Name == f2.Name && f1.Length == f2.Length && f1.LastWriteTime == f2.LastWriteTime);
        }

        public int GetHashCode(FileInfo fi)
        {
            string s = $"{fi.Name}{fi.Length}{fi.LastWriteTime}";
            return s.GetHashCode();
        }
    }
}
