// Stand-in for the Unity engine: a scene of named GameObjects, with only the members that Controller.cs uses.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        // The copy joins the scene with the original's name and a copy of each of its components.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject from = original as GameObject;
            // The parent argument is ignored in this stub, unlike Unity, which makes the copy a
            // child of parent.
            GameObject copy = new GameObject(from.name);
            copy.components = from.components.ConvertAll(c => (Component)c.MemberwiseClone());
            return copy as T;
        }
    }

    public class Component : Object { }

    public class MonoBehaviour : Component
    {
        public static void print(object message)
        {
            System.Console.WriteLine(message);
        }
    }

    public class GameObject : Object
    {
        static readonly List<GameObject> scene = new List<GameObject>();
        public string name;
        internal List<Component> components = new List<Component> { new Transform() };

        public GameObject(string name, params System.Type[] components)
        {
            this.name = name;
            foreach (System.Type type in components)
                this.components.Add((Component)System.Activator.CreateInstance(type));
            scene.Add(this);
        }

        public Transform transform => GetComponent<Transform>();

        public T GetComponent<T>() where T : Component => components.Find(c => c is T) as T;

        // The first object made with that name, or null.
        public static GameObject Find(string name) => scene.Find(o => o.name == name);
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
        public Color color = Color.white;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Color
    {
        public float r, g, b;

        Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }

        public static Color white => new Color(1, 1, 1);
        public static Color red => new Color(1, 0, 0);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
