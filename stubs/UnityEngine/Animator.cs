// Stands in for UnityEngine.Animator: no animation; the scene can say that a trigger's clip calls a method after
// some seconds (what an animation event does in the real clips).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly List<(string trigger, float seconds, Action call)> mClipEvents = new List<(string, float, Action)>();

        public void SetTrigger(string name)
        {
            foreach (var e in mClipEvents)
                if (e.trigger == name)
                    Host.AddTimer(e.seconds, this, () => { if (gameObject.activeInHierarchy) e.call(); });
        }

        // Host side, not Unity's: after SetTrigger(trigger), call runs after that many seconds of scaled time.
        public void AddClipEvent(string trigger, float seconds, Action call) => mClipEvents.Add((trigger, seconds, call));
    }
}
