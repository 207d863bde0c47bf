// Stands in for UmbraEvolution's per-layer culling component: keeps a cull distance for each named layer.
using UnityEngine;

namespace UmbraEvolution
{
    public class PerLayerCulling : MonoBehaviour
    {
        [System.Serializable]
        public class LayerCullInfo
        {
            public string layerName;
            public float cullDistance;
        }

        public LayerCullInfo[] layerCullInfos;
    }
}
