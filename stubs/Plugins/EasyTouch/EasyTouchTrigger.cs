// Stand-in for EasyTouch's EasyTouchTrigger (HedgehogTeam.EasyTouch): the component that, set up in the
// editor, calls a method by name when a gesture event happens. Here its receivers come from the view:
// {"type":"EasyTouchTrigger","receivers":[{"eventName":"On_Drag","methodName":"OnDrag","restricted":true}]}.
// A receiver calls methodName(gesture) through SendMessage on gameObjectReceiver (default: this object);
// a restricted one only for gestures that picked this object or one of its children (3D or UI).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class EasyTouchTrigger : MonoBehaviour
    {
        [Serializable]
        public class EasyTouchReceiver
        {
            public bool enable = true;
            public bool restricted = true;
            public GameObject gameObjectReceiver;
            public EasyTouch.EvtType eventName;
            public string methodName;
        }

        public List<EasyTouchReceiver> receivers = new List<EasyTouchReceiver>();

        private static readonly List<EasyTouchTrigger> active = new List<EasyTouchTrigger>();

        static EasyTouchTrigger()
        {
            UnityEngine.StandIn.Engine.Resetting += () => active.Clear();
        }

        private void OnEnable()
        {
            active.Add(this);
            EasyTouch.Use();
        }
        private void OnDisable() { active.Remove(this); }

        internal static void Raise(Gesture g)
        {
            foreach (var trigger in active.ToArray())
            {
                if (trigger == null || trigger.receivers == null)
                {
                    continue;
                }
                foreach (var r in trigger.receivers)
                {
                    if (r.enable && r.eventName == g.type && !string.IsNullOrEmpty(r.methodName)
                        && (!r.restricted || trigger.Picked(g.pickedObject) || trigger.Picked(g.pickedUIElement)))
                    {
                        (r.gameObjectReceiver != null ? r.gameObjectReceiver : trigger.gameObject)
                            .SendMessage(r.methodName, g, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }

        private bool Picked(GameObject picked)
        {
            return picked != null && picked.transform.IsChildOf(transform);
        }
    }
}
