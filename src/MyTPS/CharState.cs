/*
 * Place sets car when a character is seated and normal otherwise; input is read only in normal.
 */
namespace MyTPS
{
    public enum CharState { normal, car, death }
}
