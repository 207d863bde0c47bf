// Stands in for UnityEngine.CanvasGroup: a group opacity for UI elements.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
