/*
 * Toast and Modal are single bits, so both together give 3; the orientation enum has three plain
 * values.
 */
namespace AdColony
{
    [System.Flags]
    public enum PubServicesNotificationType
    {
        None = 0,
        Toast = 1,
        Modal = 2
    }

    public enum AdOrientationType
    {
        AdColonyOrientationPortrait,
        AdColonyOrientationLandscape,
        AdColonyOrientationAll
    }
}
