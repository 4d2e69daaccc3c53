// Stand-in for the Wwise audio engine's AK.Wwise.Event: a sound event by name. Post stands in for
// the audio engine: it records the event name and the GameObject it was posted on in Posted, which
// tests and the host read (and may clear).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AK.Wwise
{
    [Serializable]
    public class Event
    {
        public static readonly List<(string Name, GameObject GameObject)> Posted = new List<(string Name, GameObject GameObject)>();

        [SerializeField] private string _name;

        public Event()
        {
        }

        public Event(string p_name)
        {
            _name = p_name;
        }

        public string Name => _name;

        public void Post(GameObject p_gameObject) => Posted.Add((_name, p_gameObject));
    }
}
