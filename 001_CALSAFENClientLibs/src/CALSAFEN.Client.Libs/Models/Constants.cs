/*
 * Shared date-time format string: four-digit year, 24-hour clock.
 */
namespace CALSAFEN.Client.Libs.Models
{
    public class Constants
    {
        public const string YYYYMMDDHHmmss = "yyyy-MM-dd HH:mm:ss";
    }
}
