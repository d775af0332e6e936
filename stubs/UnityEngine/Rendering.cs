// Stand-in of the Unity engine for this project: cameras, renderers, named art and audio. Nothing is
// drawn or heard; the state is kept for the host to print.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public Material(string name)
        {
            this.name = name;
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class CanvasRenderer : Component
    {
        Color color = Color.white;

        public void SetColor(Color color) => this.color = color;
        public Color GetColor() => color;
    }

    /// <summary>Play marks the source playing with its clip; no sound is made.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("AudioSource " + gameObject.name + " plays " + clip?.name);
        }

        public void Stop() => isPlaying = false;
    }

    public enum CameraClearFlags { Skybox, SolidColor }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; }
        public Vector3 direction { get; }

        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    /// <summary>Rays and screen points use the camera's world place, its vertical field of view and the screen size.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor;

        /// <summary>The first active camera whose object is tagged "MainCamera".</summary>
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float TanHalf => (float)Math.Tan(fieldOfView * Math.PI / 360);
        float Aspect => (float)Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 position)
        {
            var x = (2 * position.x / Screen.width - 1) * TanHalf * Aspect;
            var y = (2 * position.y / Screen.height - 1) * TanHalf;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }

        /// <summary>Pixels from the lower left; z is the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(
                (local.x / (local.z * TanHalf * Aspect) + 1) * Screen.width / 2,
                (local.y / (local.z * TanHalf) + 1) * Screen.height / 2,
                local.z);
        }
    }
}
