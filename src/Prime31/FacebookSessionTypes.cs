/*
 * Explicit integer values for a Facebook session's default audience and login behavior.
 */
namespace Prime31
{
    public enum FacebookSessionDefaultAudience
    {
        None = 0,
        OnlyMe = 1,
        Friends = 2,
        Everyone = 3
    }

    public enum FacebookSessionLoginBehavior
    {
        NATIVE_ONLY = 0,
        NATIVE_WITH_FALLBACK = 1,
        WEB_ONLY = 2
    }
}
