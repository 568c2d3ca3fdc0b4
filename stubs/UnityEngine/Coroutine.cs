// Stand-in for UnityEngine's coroutine types (Unity engine is not available here): resumed by Engine.Step.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // No separate physics step here: resumes on the next frame.
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        int readyFrame;
        double wakeTime;

        // Runs the routine at once up to its first yield, as Unity does.
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started: '" + owner.name + "' is inactive");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            Engine.coroutines.Add(co);
            co.Advance();
            return co;
        }

        // A small tolerance absorbs float steps that sum to just under the wait.
        internal bool Ready => !done && Engine.frame >= readyFrame && Engine.now + 1e-5 >= wakeTime;

        internal void Advance()
        {
            bool more = false;
            try
            {
                more = routine.MoveNext();
            }
            finally
            {
                done |= !more;
            }
            if (done)
            {
                return;
            }
            readyFrame = Engine.frame + 1;
            wakeTime = routine.Current is WaitForSeconds wait ? Engine.now + wait.seconds : 0.0;
        }
    }
}
