/*
 * Colors available for lines.
 */
namespace cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects
{
    public enum LineColorType
    {
        Blue,
        Cyan,
        Purple,
        Green,
        Red,
        Pink,
        Orange,
        Yellow
    }
}
