// Stand-in for the Unity engine's modules that src/ uses: UnityEngine.AI (NavMeshAgent, with no
// navigation mesh), UnityEngine.UI (RawImage), UnityEngine.SceneManagement (no scene files: a load
// is recorded and logged) and UnityEngine.EventSystems (the namespace only).
namespace UnityEngine.AI
{
    /// <summary>While enabled, moves its object straight toward destination at speed.</summary>
    public class NavMeshAgent : MonoBehaviour
    {
        public float speed = 3.5f;
        Vector3 target;
        bool hasTarget;
        Vector3 moving;

        public Vector3 destination
        {
            get => hasTarget ? target : transform.position;
            set { target = value; hasTarget = true; }
        }

        /// <summary>Zero once there, or when disabled.</summary>
        public Vector3 velocity => enabled ? moving : Vector3.zero;

        void Update()
        {
            var toTarget = destination - transform.position;
            bool arrives = toTarget.magnitude <= speed * Time.deltaTime;
            moving = arrives ? Vector3.zero : toTarget.normalized * speed;
            transform.position = arrives ? destination : transform.position + moving * Time.deltaTime;
        }
    }
}

namespace UnityEngine.UI
{
    public class RawImage : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        static Scene active;
        public static Scene GetActiveScene() => active;

        public static void LoadScene(int sceneBuildIndex)
        {
            active.buildIndex = sceneBuildIndex;
            Debug.Log("Loaded scene " + sceneBuildIndex);
        }
    }
}

namespace UnityEngine.EventSystems { }
