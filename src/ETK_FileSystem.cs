/*
 * Maps file-system type codes to upper-case display names, using each code directly as an index
 * into strFsName.
 */
namespace ETK_Demo
{
    class ETK_FileSystem
    {
        public const int Unknown    = 0x0;
        public const int FAT        = 0x1;
        public const int FAT32      = 0x2;
        public const int NTFS       = 0x3;
        public const int Extended   = 0x4;
        public const int Linux      = 0x5;
        public const int LinuxSwap  = 0x6;
        private const int Max       = 0x7;

        static string[] strFsName =
        {
            "UNKNOWN",
            "FAT",
            "FAT32",
            "NTFS",
            "EXTENDED",
            "LINUX",
            "LINUX_SWAP"
        };

        public static string ToString(int i)
        {
            // The index is reduced modulo 7, the table length, so 9 maps to 2 and returns "FAT32".
            return strFsName[i % Max];
        }
    }
}
