// Stand-in for the Unity engine: only the members the scripts and the example call, and one fixed step of the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement {}
namespace UnityEngine.EventSystems {}

namespace UnityEngine.UI
{
    public class Text:Component
    {
        public string text;
    }
}

namespace UnityEngine
{
    public class Object
    {
        public virtual string name{get;set;}

        // Copies the object with its tag, components and children under parent, and so into the scene.
        public static GameObject Instantiate(GameObject original,Transform parent)
        {
            GameObject g=new GameObject(original.name);
            g.tag=original.tag;
            g.SetActive(original.activeSelf);
            g.transform.localPosition=original.transform.localPosition;
            g.transform.localScale=original.transform.localScale;
            foreach(Component c in original.components.Skip(1))
            {
                g.components.Add(c.Copy(g));
            }
            for(int i=0;i<original.transform.childCount;i++)
            {
                Instantiate(original.transform.GetChild(i).gameObject,g.transform);
            }
            g.transform.parent=parent;
            return g;
        }

        // Off its parent and out of the roots, the object and its children are out of the scene.
        public static void Destroy(GameObject obj)
        {
            // Unity defers Destroy to the end of the frame and the object can no longer be used
            // after that; this stub detaches it at once and leaves it otherwise whole.
            obj.transform.parent=null;
            PlayerLoop.roots.Remove(obj);
        }
    }

    public class GameObject:Object
    {
        public string tag="Untagged";
        public Transform transform;
        public bool activeSelf=true;
        // The transform comes first.
        internal List<Component> components=new List<Component>();

        public GameObject(string name)
        {
            this.name=name;
            transform=AddComponent<RectTransform>();
        }

        public bool activeInHierarchy
        {
            get{return activeSelf&&(transform.parent==null||transform.parent.gameObject.activeInHierarchy);}
        }

        public void SetActive(bool value)
        {
            // Only the flag changes in this stub; Unity also calls OnEnable or OnDisable on the
            // scripts when the object's active state in the hierarchy changes.
            activeSelf=value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T:Component,new()
        {
            T c=new T();
            c.gameObject=this;
            components.Add(c);
            return c;
        }

        // Calls the method of that name on each script of the object, with arg if it takes one.
        public void SendMessage(string methodName,object arg)
        {
            // A script without a method of that name is skipped silently here, whereas Unity's
            // default RequireReceiver logs an error when nothing receives the message.
            foreach(MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                b.Call(methodName,arg);
            }
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array in this stub, unlike Unity, which
            // throws.
            return PlayerLoop.All().Where(g=>g.tag==tag&&g.activeInHierarchy).ToArray();
        }
    }

    public class Component:Object
    {
        public GameObject gameObject;

        public override string name{get{return gameObject.name;}set{gameObject.name=value;}}
        public Transform transform{get{return gameObject.transform;}}
        public string tag{get{return gameObject.tag;}}

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Copy(GameObject g)
        {
            Component c=(Component)MemberwiseClone();
            c.gameObject=g;
            return c;
        }
    }

    public class MonoBehaviour:Component
    {
        internal bool started;
        internal List<IEnumerator> routines=new List<IEnumerator>();

        // The engine's messages are private methods, so they are called by name.
        internal void Call(string methodName,object arg)
        {
            MethodInfo m=GetType().GetMethod(methodName,BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic);
            if(m!=null)
            {
                m.Invoke(this,m.GetParameters().Length==0?null:new object[]{arg});
            }
        }

        // Runs to the first yield; PlayerLoop.Step resumes it.
        public void StartCoroutine(IEnumerator routine)
        {
            if(routine.MoveNext())
            {
                routines.Add(routine);
            }
        }

        internal override Component Copy(GameObject g)
        {
            MonoBehaviour b=(MonoBehaviour)base.Copy(g);
            b.started=false;
            b.routines=new List<IEnumerator>();
            return b;
        }
    }

    public class Transform:Component
    {
        private Transform myparent;
        private List<Transform> children=new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale=new Vector3(1,1,1);

        public Transform parent
        {
            get{return myparent;}
            set
            {
                if(myparent!=null)
                {
                    myparent.children.Remove(this);
                }
                myparent=value;
                if(myparent!=null)
                {
                    myparent.children.Add(this);
                }
            }
        }

        public Vector3 position
        {
            // Parent scale and rotation are ignored here, unlike Unity: a child at local x 1 under
            // a parent at the origin scaled 0.5 is at x 1 here but at x 0.5 in Unity.
            get{return myparent==null?localPosition:myparent.position+localPosition;}
        }

        public int childCount
        {
            get{return children.Count;}
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void Translate(Vector3 translation)
        {
            localPosition=localPosition+translation;
        }
    }

    // Every object of this game is a UI object.
    public class RectTransform:Transform
    {
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x,float y,float z)
        {
            this.x=x;
            this.y=y;
            this.z=z;
        }

        public static Vector3 operator*(Vector3 a,float d)
        {
            return new Vector3(a.x*d,a.y*d,a.z*d);
        }

        public static Vector3 operator+(Vector3 a,Vector3 b)
        {
            return new Vector3(a.x+b.x,a.y+b.y,a.z+b.z);
        }
    }

    public class Rigidbody2D:Component
    {
        private bool sleeping;

        public void Sleep()
        {
            sleeping=true;
        }

        public void WakeUp()
        {
            sleeping=false;
        }

        public bool IsSleeping()
        {
            return sleeping;
        }
    }

    public class Collider2D:Component
    {
    }

    public class Collision2D
    {
        public Transform transform;
    }

    public class WaitForSeconds
    {
        internal int steps;

        public WaitForSeconds(float seconds)
        {
            // Seconds become fixed steps counted by PlayerLoop.Step rather than scaled game time
            // as in Unity: 1 second is 1/.02 = 50 steps.
            steps=(int)Math.Round(seconds/Time.fixedDeltaTime);
        }
    }

    public static class Time
    {
        public static float fixedDeltaTime=.02f;
    }

    public static class Random
    {
        private static System.Random random=new System.Random();

        public static int Range(int min,int max)
        {
            return random.Next(min,max);
        }
    }

    // Saved as key=value lines in a file beside the program.
    public static class PlayerPrefs
    {
        private static string path=Path.Combine(AppContext.BaseDirectory,"playerprefs.txt");

        private static Dictionary<string,int> Load()
        {
            if(!File.Exists(path))
            {
                return new Dictionary<string,int>();
            }
            return File.ReadAllLines(path).Select(l=>l.Split('=')).ToDictionary(kv=>kv[0],kv=>int.Parse(kv[1]));
        }

        public static int GetInt(string key)
        {
            Load().TryGetValue(key,out int value);
            return value;
        }

        public static void SetInt(string key,int value)
        {
            Dictionary<string,int> prefs=Load();
            prefs[key]=value;
            File.WriteAllLines(path,prefs.Select(kv=>kv.Key+"="+kv.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        // The example's loop ends once this is set.
        public static bool isquit;

        public static void Quit()
        {
            isquit=true;
        }
    }

    // Not Unity's API: the scene's root objects, and one fixed step of the player loop.
    public static class PlayerLoop
    {
        public static List<GameObject> roots=new List<GameObject>();

        internal static List<GameObject> All()
        {
            List<GameObject> all=new List<GameObject>(roots);
            for(int i=0;i<all.Count;i++)
            {
                for(int j=0;j<all[i].transform.childCount;j++)
                {
                    all.Add(all[i].transform.GetChild(j).gameObject);
                }
            }
            return all;
        }

        // Start once, FixedUpdate on active objects, then coroutines whose wait is over; what this step makes waits for the next.
        public static void Step()
        {
            List<MonoBehaviour> scripts=All().SelectMany(g=>g.components.OfType<MonoBehaviour>()).ToList();
            foreach(MonoBehaviour b in scripts)
            {
                if(b.started==false&&b.gameObject.activeInHierarchy)
                {
                    b.started=true;
                    b.Call("Start",null);
                }
            }
            foreach(MonoBehaviour b in scripts)
            {
                if(b.started==true&&b.gameObject.activeInHierarchy)
                {
                    b.Call("FixedUpdate",null);
                }
            }
            foreach(MonoBehaviour b in scripts)
            {
                foreach(IEnumerator r in b.routines.ToList())
                {
                    WaitForSeconds w=r.Current as WaitForSeconds;
                    if((w==null||--w.steps<=0)&&r.MoveNext()==false)
                    {
                        b.routines.Remove(r);
                    }
                }
            }
        }
    }
}
