/*
 * Declares an empty static class in the ValriZo namespace, with no members.
 */
namespace ValriZo
{
    public static class TweenObjectManager
    {
    }
}
