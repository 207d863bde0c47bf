// Stand-in for the Unity engine: rendering and effects (Renderer, Material, Camera, Light, ParticleSystem); nothing is drawn.
namespace UnityEngine
{
    public enum LightShadowResolution
    {
        FromQualitySettings = -1
    }

    public class Material : Object
    {
        internal Material(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;

        /// <summary>True while the object is active and within 200 m of an active camera.</summary>
        public bool isVisible
        {
            get
            {
                if (!go.activeInHierarchy)
                {
                    return false;
                }
                Vector3 p = transform.position;
                foreach (Component c in Engine.All)
                {
                    if (c is Camera cam && cam.live && (cam.transform.position - p).sqrMagnitude <= 200f * 200f)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class Camera : Behaviour
    {
        /// <summary>Renders once on demand (also while paused): prints a line.</summary>
        public void Render() { Engine.Log("camera " + name + " rendered"); }
    }

    public class Light : Behaviour
    {
        public LightShadowResolution shadowResolution = LightShadowResolution.FromQualitySettings;
    }

    /// <summary>Emits nothing visible; while playing, the physics step sends OnParticleCollision for what lies ahead (see Physics).</summary>
    public class ParticleSystem : Component
    {
        internal bool isPlaying;

        /// <summary>Plays this system and those on its children, as Unity's Play(withChildren) does.</summary>
        public void Play()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
            {
                p.isPlaying = true;
            }
        }

        public void Stop()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
            {
                p.isPlaying = false;
            }
        }
    }

    public struct ParticleCollisionEvent
    {
    }
}
