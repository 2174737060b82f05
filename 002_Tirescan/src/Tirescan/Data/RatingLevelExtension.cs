/*
 * Counts both Ok and Info as acceptable levels; any other level, including Unknown, is not.
 */
namespace Tirescan.Data
{
    public static class RatingLevelExtension
    {
        public static bool IsOk(this ERatingLevel ratingLevel) => ratingLevel == ERatingLevel.Ok || ratingLevel == ERatingLevel.Info;
    }
}
