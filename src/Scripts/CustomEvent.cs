/*
 * Serializable pairing of a name with a UnityEvent, so named event slots can be set up in the
 * inspector and invoked through MainEvent.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MelsaVo
{
    [System.Serializable]
    public class CustomEvent
    {
        [SerializeField]
        private string name;
        [Space]
        [SerializeField]
        private UnityEvent mainEvent;

        public string Name { get => name; set => name = value; }
        public UnityEvent MainEvent { get => mainEvent; set => mainEvent = value; }
    }
}
