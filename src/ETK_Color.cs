/*
 * Shared palette of fixed RGB colors for control faces, exposed as static fields so forms can read
 * them without an instance.
 */
using System.Drawing;

namespace ETK_Demo
{
    class ETK_Color
    {
        public static Color FaceBlueColor = Color.FromArgb(0, 153, 255);
        public static Color FaceLightGrayColor = Color.FromArgb(250, 250, 250);
        public static Color FaceGrayStartColor = Color.FromArgb(241, 244, 245);
        public static Color FaceGrayEndColor = Color.FromArgb(200, 215, 220);
        public static Color FaceGrayColor = Color.FromArgb(225, 225, 225);
    }
}
