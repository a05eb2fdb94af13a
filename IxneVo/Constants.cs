/*
 * Holds fixed endpoint strings: a page URI and an API base for admin and for student, where each
 * URI adds the same path segment to its matching base.
 */
namespace IxneVo
{
    public static class Constants
    {
        public const string AdminUri = "https://v3.school-portal.example/x9fuxcMOB";
        public const string AdminApi = "https://v3.school-portal.example";
        public const string StudentUri = "https://dc.school-portal.example/x9fuxcMOB";
        public const string StudentApi = "https://dc.school-portal.example";
    }
}
