// Stands in for UnityEngine.Sprite: a named placeholder image.
namespace UnityEngine
{
    public class Sprite : Object
    {
        internal Sprite()
        {
        }
    }
}
