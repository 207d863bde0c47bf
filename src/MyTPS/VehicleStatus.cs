namespace MyTPS
{
    /// <summary>
    /// Who drives a vehicle: the player, or not the player (it then drives ahead by itself while an
    /// NPC sits at the wheel).
    /// </summary>
    public enum VehicleStatus
    {
        Player,
        AI
    }
}
