namespace MyTPS
{
    /// <summary>
    /// The shooting-range stages of mission 1, one a weapon.
    /// </summary>
    public enum TireWeapon { pistol, ak47, sniper, vulkan }
}
