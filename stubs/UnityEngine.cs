// Stand-in for the core of the Unity engine (UnityEngine and UnityEngine.SceneManagement): objects,
// components, transforms, the scene's start and frame loop, input, time and the few services the
// game's scripts call. Written from those callers, not from the engine; the scene is built in code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        // Takes effect at the end of the frame.
        public static void Destroy(Object o){ SceneManager.doomed.Add(o); }
        internal void Kill(){
            destroyed=true;
            if(this is GameObject g){
                foreach(var c in g.components) c.destroyed=true;
                foreach(var t in g.transform.children) t.gameObject.Kill();
            }
        }
        // As in the engine, a destroyed object equals null.
        static bool Dead(Object o)=>o is null||o.destroyed;
        public static bool operator==(Object a,Object b)=>Dead(a)||Dead(b)?Dead(a)&&Dead(b):ReferenceEquals(a,b);
        public static bool operator!=(Object a,Object b)=>!(a==b);
        public override bool Equals(object o)=>base.Equals(o);
        public override int GetHashCode()=>base.GetHashCode();
    }

    public class GameObject : Object
    {
        public int layer;
        public Transform transform;
        bool active=true;
        internal List<Component> components=new List<Component>();
        public GameObject(string name){
            this.name=name;
            transform=AddComponent<Transform>();
            SceneManager.objects.Add(this);
        }
        internal bool live=>!destroyed&&active&&(transform.parent==null||transform.parent.gameObject.live);
        /// <summary>
        /// Nothing is called on the new component, where the engine would run a script's Awake at
        /// once; here Awake waits for LoadScene's pass.
        /// </summary>
        public T AddComponent<T>() where T : Component, new(){
            var c=new T{ name=name, gameObject=this };
            components.Add(c);
            SceneManager.components.Add(c);
            return c;
        }
        /// <summary>
        /// Only a flag: unlike the engine, no OnEnable or OnDisable is sent.
        /// </summary>
        public void SetActive(bool value){ active=value; }
        public static GameObject Find(string name)=>SceneManager.objects.FirstOrDefault(g=>g.live&&g.name==name);
        public override string ToString()=>name+" (UnityEngine.GameObject)";
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform=>gameObject.transform;
        public T GetComponent<T>()=>gameObject.components.OfType<T>().FirstOrDefault();
    }

    public class MonoBehaviour : Component {}

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation=Quaternion.Euler(0,0,0);
        Transform _parent;
        internal List<Transform> children=new List<Transform>();
        public Transform parent{
            get=>_parent;
            set{ _parent?.children.Remove(this); _parent=value; value?.children.Add(this); }
        }
        public Vector3 position{
            get=>parent==null?localPosition:parent.position+parent.rotation*localPosition;
            set=>localPosition=parent==null?value:Quaternion.Inverse(parent.rotation)*(value-parent.position);
        }
        public Quaternion rotation{
            get=>parent==null?localRotation:parent.rotation*localRotation;
            set=>localRotation=parent==null?value:Quaternion.Inverse(parent.rotation)*value;
        }
        public Vector3 forward=>rotation*new Vector3(0,0,1);
        public Vector3 right=>rotation*new Vector3(1,0,0);
        public Transform GetChild(int index)=>children[index];
        /// <summary>
        /// Only a direct child's exact name matches; the engine's Transform.Find also takes a path
        /// such as "a/b" through the hierarchy.
        /// </summary>
        public Transform Find(string name)=>children.FirstOrDefault(c=>!c.destroyed&&c.name==name);
    }

    public enum KeyCode { A, D, W, S, Space, LeftControl, Escape, E, Mouse0, Mouse1, Alpha1, Alpha2, Alpha3, F5 }

    public static class Input
    {
        // Set by whoever drives the frames: the keys held and the mouse axes ("Mouse X", "Mouse Y",
        // "Mouse ScrollWheel") for the coming frames.
        public static HashSet<KeyCode> held=new HashSet<KeyCode>();
        public static Dictionary<string,float> axes=new Dictionary<string,float>();
        static HashSet<KeyCode> last=new HashSet<KeyCode>(), down=new HashSet<KeyCode>(), up=new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key)=>held.Contains(key);
        public static bool GetKeyDown(KeyCode key)=>down.Contains(key);
        public static bool GetKeyUp(KeyCode key)=>up.Contains(key);
        /// <summary>
        /// An axis never set reads 0 here, while the engine throws for an axis name its input
        /// settings don't define.
        /// </summary>
        public static float GetAxisRaw(string axis)=>axes.TryGetValue(axis,out var v)?v:0;
        internal static void Edges(){
            down=new HashSet<KeyCode>(held.Except(last));
            up=new HashSet<KeyCode>(last.Except(held));
            last=new HashSet<KeyCode>(held);
        }
        internal static void Clear(){ held.Clear(); axes.Clear(); last.Clear(); down.Clear(); up.Clear(); }
    }

    public static class Time
    {
        // One physics step a frame.
        public static float deltaTime=0.02f, fixedDeltaTime=0.02f;
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible=true;
    }

    public class Camera : Component
    {
        public int cullingMask=-1;
    }

    public static class LayerMask
    {
        // The project's layers.
        public static int NameToLayer(string name)=>name=="Item"?6:name=="Self"?7:-1;
    }

    public class Animator : Component
    {
        Dictionary<string,float> floats=new Dictionary<string,float>();
        public float GetFloat(string name)=>floats.TryGetValue(name,out var v)?v:0;
        public void SetFloat(string name,float value){ floats[name]=value; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color yellow=>new Color{ r=1, g=0.92f, b=0.016f, a=1 };
        public static Color black=>new Color{ a=1 };
    }

    public static class Debug
    {
        public static void Log(object message){ Console.WriteLine(message); }
    }

    public static class Application
    {
        public static event Action quitting;
        /// <summary>
        /// Only raises quitting and lets the process go on, where the engine's Quit would end the
        /// built player.
        /// </summary>
        public static void Quit(){ quitting?.Invoke(); }
    }
}

namespace UnityEngine.SceneManagement
{
    // The scene's start and the frame loop, which the engine runs.
    public static class SceneManager
    {
        internal static List<GameObject> objects=new List<GameObject>();
        internal static List<Component> components=new List<Component>();
        internal static List<Object> doomed=new List<Object>();

        // Replaces the scene by the one that build makes, then runs Awake and Start of its scripts.
        public static void LoadScene(Action build){
            objects.Clear(); components.Clear(); doomed.Clear(); Input.Clear();
            build();
            Send("Awake"); Send("Start");
        }

        public static void Frame(){
            Input.Edges();
            Send("FixedUpdate");
            Physics.Step();
            Send("Update");
            foreach(var o in doomed) o.Kill();
            doomed.Clear();
        }

        static void Send(string message){
            foreach(var c in components.OfType<MonoBehaviour>().ToList())
                if(c.gameObject.live) Call(c,message);
        }

        internal static void Send(GameObject g,string message,params object[] args){
            foreach(var c in g.components.OfType<MonoBehaviour>().ToList()) Call(c,message,args);
        }

        // Calls the message where the script writes it, public or not.
        static void Call(MonoBehaviour c,string message,params object[] args){
            c.GetType().GetMethod(message,BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic)
                ?.Invoke(c,BindingFlags.DoNotWrapExceptions,null,args,null);
        }
    }
}
