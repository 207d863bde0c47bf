/*
 * Values of RepeatMissions; None, listed first, is 0 and so the enum's default.
 */
namespace MyTPS
{
    public enum RepeatMissions
    {
        None, CarPoints_1, CarPoints_2, CarTheftOnPoint, CarTheftUnderway, ShootingRange,
        KillingBandits, RPG, Sniper, HeliPoints, Trailer, Carmageddon
    }
}
