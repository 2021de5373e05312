/*
 * Holds an empty utility class and a three-value rounding direction enum.
 */
namespace MicroManager.ServiceLibrary
{
    public class TimeUtilities
    {
        public TimeUtilities(){}
    }

    public enum RoundingDirection { RoundUp = 0, RoundDown = 1, Round = 2 };
}
