/*
 * Lists the modes an NPC's AIManager switches between each frame.
 */
namespace MyTPS
{
    public enum AIStates { walk, walkAway, stay, shoot, fight, onFire }
}
