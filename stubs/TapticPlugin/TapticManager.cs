// Stand-in for the TapticPlugin haptics plugin (the phone's taptic engine): an impact is only recorded.
namespace TapticPlugin
{
    public enum ImpactFeedback
    {
        Light,
        Medium,
        Heavy
    }

    public static class TapticManager
    {
        /// <summary>The last impact made, null before any.</summary>
        public static ImpactFeedback? LastImpact = null;

        public static void Impact(ImpactFeedback style)
        {
            LastImpact = style;
        }
    }
}
