/*
 * Lists the guidance modes; Unknown comes first, so it is the default value.
 */
namespace Raven.Gardevel
{
    public enum GuidanceMode
    {
        Unknown,
        APlus,
        StraightAB,
        FixedContour,
        LastPass,
        TouchPass,
        Pivot,
        MultiLine,
        ActiveLine
    }
}
