// A stand-in for the Unity engine: sound that prints what it plays, physics kept plain, scenes, logs and attributes.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>A silent placeholder of the given length in seconds.</summary>
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
        public float length { get; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public void Play()
        {
            var p = transform.position;
            Engine.output.WriteLine($"play {clip?.name} at ({Mathf.Text(p.x)}, {Mathf.Text(p.y)})");
        }
        public void Stop() { }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public enum ForceMode { Acceleration }

    public class Rigidbody : Component
    {
        public Vector3 angularVelocity;
        public float maxAngularVelocity = 7;

        /// <summary>Adds torque times deltaTime to the spin, whose length is then capped at maxAngularVelocity.</summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity = angularVelocity + torque * Time.deltaTime;
            if (angularVelocity.magnitude > maxAngularVelocity)
                angularVelocity = angularVelocity * (maxAngularVelocity / angularVelocity.magnitude);
        }
    }

    public class AnimationCurve
    {
        float _t0, _v0, _t1, _v1;
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve { _t0 = timeStart, _v0 = valueStart, _t1 = timeEnd, _v1 = valueEnd };
        /// <summary>Clamped to the curve's ends.</summary>
        public float Evaluate(float time) => _v0 + (_v1 - _v0) * Mathf.Clamp((time - _t0) / (_t1 - _t0), 0, 1);
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.output.WriteLine(message);
        public static void LogWarning(object message) => Engine.output.WriteLine(message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene loads at the end of the frame, through the host's builder.</summary>
        public static void LoadScene(string name) => Engine.pendingScene = name;
    }
}
