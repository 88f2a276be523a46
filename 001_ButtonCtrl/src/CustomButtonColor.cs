/*
 * Named color presets as static fields. ButtonCtrl's constructor copies the Default_ values into
 * each new button's CustomStyle, so changing a field later affects only buttons created
 * afterwards.
 */
using System.Drawing;

namespace ButtonCtrl
{
    public class CustomButtonColor
    {
        //顺序系统蓝
        public static Color Default_Normal = Color.FromArgb(0, 113, 188);
        public static Color Default_MouseHoverBorder = Color.FromArgb(234, 183, 28);
        public static Color Default_Click = Color.FromArgb(30, 62, 143);

        //经典红
        public static Color Upgrade_Normal = Color.FromArgb(243, 95, 92);
        public static Color Upgrade_MouseOverBorder = Color.FromArgb(234, 183, 28);
        public static Color Upgrade_Click = Color.FromArgb(214, 76, 73);

        public static Color ChangeBkpSet_Normal = Color.FromArgb(83, 145, 194);
    }
}
