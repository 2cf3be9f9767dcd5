/*
 * File helpers over System.IO.File. getBuffer gives null instead of throwing when the file is
 * absent, removeFile does nothing for an absent file, and writeBuffer creates the file or
 * overwrites all of it.
 */
using System.IO;

namespace utillity
{
    public static class StreamIO
    {
        //-------------------------------------------------------------------
        public static bool isExistFile(string _path)
        {
            return File.Exists(_path);
        }

        //-------------------------------------------------------------------
        public static byte[] getBuffer(string _path)
        {
            // The existence check and the read are separate steps, so a file deleted in between
            // still makes ReadAllBytes throw.
            return File.Exists(_path) ? File.ReadAllBytes(_path) : null;
        }

        //-------------------------------------------------------------------
        public static void removeFile(string _path)
        {
            if (File.Exists(_path))
            {
                File.Delete(_path);
            }
        }

        //-------------------------------------------------------------------
        public static void writeBuffer(string _path, byte[] _buffer)
        {
            File.WriteAllBytes(_path, _buffer);
        }
    }
}
