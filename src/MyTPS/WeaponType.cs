namespace MyTPS
{
    /// <summary>
    /// Kind of weapon; its int is the Animator's "weaponType", where 0 is bare hands.
    /// </summary>
    public enum WeaponType { melee, pistol, rifle, heavy, flame, rocket }
}
