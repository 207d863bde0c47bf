/*
 * Six item kinds, with default enum values from ammo as 0 to save as 5.
 */
namespace MyTPS
{
    public enum Items { ammo, armor, health, star, money, save }
}
