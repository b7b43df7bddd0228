// Stand-in for the Unity engine's built-in components (camera, renderers, physics, animation, lights, audio) and art assets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Camera : Behaviour {
        public float fieldOfView { get; set; } = 60;

        public static Camera main {
            get {
                var cameras = Object.FindObjectsOfType<Camera>().Where(c => c.isActiveAndEnabled);
                // When no active camera is tagged MainCamera, this falls back to the first active
                // camera, unlike Unity, whose Camera.main is then null.
                return cameras.FirstOrDefault(c => c.tag == "MainCamera") ?? cameras.FirstOrDefault();
            }
        }

        // Pixels per unit of camera-space x/z and y/z.
        float Focal => Screen.height / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360);

        public Vector3 WorldToScreenPoint(Vector3 position) {
            var v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(Screen.width / 2f + v.x * Focal / v.z, Screen.height / 2f + v.y * Focal / v.z, v.z);
        }

        public Ray ScreenPointToRay(Vector3 position) {
            var v = new Vector3((position.x - Screen.width / 2f) / Focal, (position.y - Screen.height / 2f) / Focal, 1);
            return new Ray(transform.position, transform.rotation * v);
        }
    }

    public class Renderer : Component {
        Material[] materials = new Material[1];

        /// <summary>
        /// This is an axis-aligned box the size of lossyScale at the transform's position, ignoring
        /// mesh and rotation, unlike Unity, which bounds the rendered mesh.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);

        public Material sharedMaterial {
            get => materials[0];
            set => materials[0] = value;
        }

        public Material[] sharedMaterials {
            get => (Material[])materials.Clone();
            set => materials = (Material[])value.Clone();
        }
    }

    public class MeshRenderer : Renderer {
    }

    // A unit box scaled by the transform.
    public class Collider : Component {
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    // Moved by its velocity each frame (EngineHost.Frame).
    public class Rigidbody : Component {
        public Vector3 velocity { get; set; }
    }

    public class CanvasGroup : Behaviour {
        public float alpha { get; set; } = 1;
    }

    public class Light : Behaviour {
        public float intensity { get; set; } = 1;
    }

    public class ParticleSystem : Component {
        public float time { get; set; }
        public bool isPlaying { get; private set; }

        /// <summary>
        /// This only sets the flag; nothing is simulated and time never advances, unlike in Unity.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Animation : Behaviour {
        public bool isPlaying { get; private set; }

        public bool Play() => isPlaying = true;
    }

    public struct AnimatorStateInfo {
    }

    // Keeps its parameters; triggers and played states are recorded in EngineHost.animatorCalls.
    public class Animator : Behaviour {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        readonly Dictionary<int, float> parameters = new Dictionary<int, float>();

        public static int StringToHash(string name) {
            int id = name.GetHashCode();
            names[id] = name;
            return id;
        }

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));

        /// <summary>
        /// The trigger stays at 1 until ResetTrigger, unlike Unity, which clears it once a
        /// transition uses it; an id that did not come from StringToHash throws here on the names
        /// lookup.
        /// </summary>
        public void SetTrigger(int id) {
            parameters[id] = 1;
            EngineHost.animatorCalls.Add(gameObject.name + ".SetTrigger(" + names[id] + ")");
        }

        public void ResetTrigger(string name) => parameters[StringToHash(name)] = 0;
        public void SetBool(string name, bool value) => parameters[StringToHash(name)] = value ? 1 : 0;
        public bool GetBool(string name) => GetFloat(name) != 0;
        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
        public void SetFloat(int id, float value) => parameters[id] = value;
        public float GetFloat(string name) => parameters.TryGetValue(StringToHash(name), out var v) ? v : 0;
        public void Play(string stateName) => EngineHost.animatorCalls.Add(gameObject.name + ".Play(" + stateName + ")");

        // Host side (not Unity's API): an animation event of the playing clip; like Unity, calls the named method on each script of this object.
        public void FireEvent(string functionName) {
            foreach (var b in go.comps.OfType<MonoBehaviour>().ToArray()) {
                b.Send(functionName);
            }
        }
    }

    // A straight line between two keys, constant outside them.
    public class AnimationCurve {
        float t0, v0, t1, v1;

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) {
            return new AnimationCurve { t0 = timeStart, v0 = valueStart, t1 = timeEnd, v1 = valueEnd };
        }

        public float Evaluate(float time) => t1 == t0 ? v0 : Mathf.Lerp(v0, v1, (time - t0) / (t1 - t0));
    }

    public class AudioSource : Behaviour {
        /// <summary>
        /// This only records the clip's name; nothing plays and the position is ignored, unlike
        /// Unity, which plays the clip from a temporary object there.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => EngineHost.playedSounds.Add(clip.name);
    }

    public class Material : Object {
        public Material() {
        }

        public Material(Material source) {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
        }

        public Color color { get; set; }
        public Texture mainTexture { get; set; }
    }

    public class Texture : Object {
    }

    public class Texture2D : Texture {
    }

    public class Sprite : Object {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture.name };
    }

    public class AudioClip : Object {
    }
}
