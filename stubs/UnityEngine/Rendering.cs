// Stand-in for Unity's rendering components: Camera (field of view and viewport rays), Light,
// LineRenderer, ParticleSystem, Canvas, CanvasGroup, Sprite and Gizmos. Nothing is drawn.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// A fixed 16:9 aspect, whereas Unity takes the aspect from the screen or target texture.
        /// </summary>
        private const float Aspect = 16 / 9f;

        public float fieldOfView { get; set; } = 60;

        public Ray ViewportPointToRay(Vector3 pos)
        {
            float tan = Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 dir = transform.forward + transform.right * ((pos.x - 0.5f) * 2 * tan * Aspect) + transform.up * ((pos.y - 0.5f) * 2 * tan);
            return new Ray(transform.position, dir);
        }
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1;
    }

    public class LineRenderer : Component
    {
        private readonly Vector3[] _positions = new Vector3[2];

        public bool enabled { get; set; } = true;

        public void SetPosition(int index, Vector3 position) => _positions[index] = position;
    }

    public class ParticleSystem : Component
    {
        // No renderer: there is nothing to emit.
        public void Play()
        {
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
    }

    public class Sprite : Object
    {
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }
}
