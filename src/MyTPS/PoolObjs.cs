/*
 * Kinds of AI object; PoolerForAI keeps one free queue per kind.
 */
namespace MyTPS
{
    public enum PoolObjs { humans, vehicles, polices, swats, soldiers, polVeh, swatVeh, soldVeh }
}
