// Stand-in for the Unity engine: MonoBehaviour, the game's scripts, with coroutines and Invoke.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

        /// <summary>
        /// Only methods without parameters start here, since the stub has no overload that passes
        /// Unity's one argument.
        /// </summary>
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)m.Invoke(this, null);
            return Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }

        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A running coroutine: a stack of enumerators and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
        internal int resumeFrame;
        internal float resumeTime;
        internal object waitFor;
        internal bool done;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal float progressValue;
        internal bool done;

        public bool isDone { get { return done; } }
        public float progress { get { return progressValue; } }
    }
}
