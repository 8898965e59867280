/*
 * Bundles seven parameterless delegates, one per DelegatesTypes value, behind a named,
 * serializable event that fires once or repeatedly. Initialize puts a no-op handler into every
 * delegate so that Invoke finds a non-null target. AddEvent and RemoveEvent route a handler to the
 * matching delegate, either by its runtime type or by an explicit DelegatesTypes value. Invoke
 * picks the delegate from the serialized type or from its argument, and the shared IsTriggered
 * flag decides whether it may fire.
 */
using System;
using UnityEngine;

namespace MelsaVo
{
  [Serializable]
  public class GameplayEvent
  {
    [SerializeField]
    private string name;
    /// <summary>
    /// Chooses which delegate the parameterless Invoke fires; it is set in the Inspector and read
    /// only through a private property.
    /// </summary>
    [Space]
    [SerializeField]
    private DelegatesTypes delegateEventType;
    /// <summary>
    /// Set on the first fire and never cleared in this class; while isRepeatable is false it blocks
    /// every later call to either Invoke overload.
    /// </summary>
    [Space]
    [SerializeField]
    private bool isTriggered;
    [Space]
    [SerializeField]
    private bool isRepeatable;
    [Space]
    [HideInInspector]
    private VoidDelegate voidEvent;
    [HideInInspector]
    private BoolDelegate boolEvent;
    [HideInInspector]
    private IntDelegate intEvent;
    [HideInInspector]
    private StringDelegate stringEvent;
    [HideInInspector]
    private FloatDelegate floatEvent;
    [HideInInspector]
    private DoubleDelegate doubleEvent;
    [HideInInspector]
    private ObjectDelegate objectEvent;

    public string Name { get => name; set => name = value; }
    private DelegatesTypes DelegateEventType { get => delegateEventType; set => delegateEventType = value; }
    public bool IsTriggered { get => isTriggered; set => isTriggered = value; }
    public bool IsRepeatable { get => isRepeatable; set => isRepeatable = value; }
    public VoidDelegate VoidEvent { get => voidEvent; set => voidEvent = value; }
    public BoolDelegate BoolEvent { get => boolEvent; set => boolEvent = value; }
    public IntDelegate IntEvent { get => intEvent; set => intEvent = value; }
    public StringDelegate StringEvent { get => stringEvent; set => stringEvent = value; }
    public FloatDelegate FloatEvent { get => floatEvent; set => floatEvent = value; }
    public DoubleDelegate DoubleEvent { get => doubleEvent; set => doubleEvent = value; }
    public ObjectDelegate ObjectEvent { get => objectEvent; set => objectEvent = value; }

    /// <summary>
    /// Must run before the first Invoke, because calling Invoke on a delegate with no handlers
    /// throws NullReferenceException and Stopper gives each delegate one. Calling it twice adds
    /// Stopper twice, which changes nothing because it is empty.
    /// </summary>
    public void Initialize()
    {
      VoidEvent += Stopper;
      BoolEvent += Stopper;
      IntEvent += Stopper;
      StringEvent += Stopper;
      FloatEvent += Stopper;
      DoubleEvent += Stopper;
      ObjectEvent += Stopper;
    }
    
    public void Invoke()
    {
      // The flag is set before the handlers run, so a handler that calls Invoke again on a
      // non-repeatable event is ignored instead of recursing.
      if (!IsTriggered || IsRepeatable)
      {
        IsTriggered = true;
        // A DelegatesTypes value without a case fires nothing, but IsTriggered has already been
        // set.
        switch (DelegateEventType)
        {
          case DelegatesTypes.Void: VoidEvent.Invoke(); break;
          case DelegatesTypes.Bool: BoolEvent.Invoke(); break;
          case DelegatesTypes.Int: IntEvent.Invoke(); break;
          case DelegatesTypes.String: StringEvent.Invoke(); break;
          case DelegatesTypes.Float: FloatEvent.Invoke(); break;
          case DelegatesTypes.Double: DoubleEvent.Invoke(); break;
          case DelegatesTypes.Object: ObjectEvent.Invoke(); break;
        }
      }
    }

    /// <summary>
    /// Uses the same gate as Invoke() but takes the delegate from the argument; IsTriggered is
    /// shared, so firing any one type marks the whole event as triggered.
    /// </summary>
    public void Invoke(DelegatesTypes type)
    {
      if (!IsTriggered || IsRepeatable)
      {
        IsTriggered = true;
        switch (type)
        {
          case DelegatesTypes.Void: VoidEvent.Invoke(); break;
          case DelegatesTypes.Bool: BoolEvent.Invoke(); break;
          case DelegatesTypes.Int: IntEvent.Invoke(); break;
          case DelegatesTypes.String: StringEvent.Invoke(); break;
          case DelegatesTypes.Float: FloatEvent.Invoke(); break;
          case DelegatesTypes.Double: DoubleEvent.Invoke(); break;
          case DelegatesTypes.Object: ObjectEvent.Invoke(); break;
        }
      }
    }

    /// <summary>
    /// Matches the exact runtime type, so a handler of an unlisted delegate type is ignored without
    /// error, and a null argument throws at GetType. For example, a VoidDelegate is appended to
    /// VoidEvent's invocation list.
    /// </summary>
    public void AddEvent(object delegateEvent)
    {
      Type delegateEventType = delegateEvent.GetType();
      if (delegateEventType == typeof(VoidDelegate)) VoidEvent += (VoidDelegate)delegateEvent;
      else if (delegateEventType == typeof(BoolDelegate)) BoolEvent += (BoolDelegate)delegateEvent;
      else if (delegateEventType == typeof(IntDelegate)) IntEvent += (IntDelegate)delegateEvent;
      else if (delegateEventType == typeof(StringDelegate)) StringEvent += (StringDelegate)delegateEvent;
      else if (delegateEventType == typeof(FloatDelegate)) FloatEvent += (FloatDelegate)delegateEvent;
      else if (delegateEventType == typeof(DoubleDelegate)) DoubleEvent += (DoubleDelegate)delegateEvent;
      else if (delegateEventType == typeof(ObjectDelegate)) ObjectEvent += (ObjectDelegate)delegateEvent;
    }

    /// <summary>
    /// Relies on the caller's type: a handler of a different delegate type throws
    /// InvalidCastException, while a null handler casts fine and leaves the delegate unchanged.
    /// </summary>
    public void AddEvent(DelegatesTypes type, object delegateEvent)
    {
      switch (type)
      {
        case DelegatesTypes.Void: VoidEvent += (VoidDelegate)delegateEvent; break;
        case DelegatesTypes.Bool: BoolEvent += (BoolDelegate)delegateEvent; break;
        case DelegatesTypes.Int: IntEvent += (IntDelegate)delegateEvent; break;
        case DelegatesTypes.String: StringEvent += (StringDelegate)delegateEvent; break;
        case DelegatesTypes.Float: FloatEvent += (FloatDelegate)delegateEvent; break;
        case DelegatesTypes.Double: DoubleEvent += (DoubleDelegate)delegateEvent; break;
        case DelegatesTypes.Object: ObjectEvent += (ObjectDelegate)delegateEvent; break;
      }
    }

    /// <summary>
    /// Uses the same type dispatch as AddEvent(object); -= removes the last matching occurrence and
    /// does nothing if the handler is absent.
    /// </summary>
    public void RemoveEvent(object delegateEvent)
    {
      Type delegateEventType = delegateEvent.GetType();
      if (delegateEventType == typeof(VoidDelegate)) VoidEvent -= (VoidDelegate)delegateEvent;
      else if (delegateEventType == typeof(BoolDelegate)) BoolEvent -= (BoolDelegate)delegateEvent;
      else if (delegateEventType == typeof(IntDelegate)) IntEvent -= (IntDelegate)delegateEvent;
      else if (delegateEventType == typeof(StringDelegate)) StringEvent -= (StringDelegate)delegateEvent;
      else if (delegateEventType == typeof(FloatDelegate)) FloatEvent -= (FloatDelegate)delegateEvent;
      else if (delegateEventType == typeof(DoubleDelegate)) DoubleEvent -= (DoubleDelegate)delegateEvent;
      else if (delegateEventType == typeof(ObjectDelegate)) ObjectEvent -= (ObjectDelegate)delegateEvent;
    }

    /// <summary>
    /// Counterpart of AddEvent(DelegatesTypes, object), with the same casting rules.
    /// </summary>
    public void RemoveEvent(DelegatesTypes type, object delegateEvent)
    {
      switch (type)
      {
        case DelegatesTypes.Void: VoidEvent -= (VoidDelegate)delegateEvent; break;
        case DelegatesTypes.Bool: BoolEvent -= (BoolDelegate)delegateEvent; break;
        case DelegatesTypes.Int: IntEvent -= (IntDelegate)delegateEvent; break;
        case DelegatesTypes.String: StringEvent -= (StringDelegate)delegateEvent; break;
        case DelegatesTypes.Float: FloatEvent -= (FloatDelegate)delegateEvent; break;
        case DelegatesTypes.Double: DoubleEvent -= (DoubleDelegate)delegateEvent; break;
        case DelegatesTypes.Object: ObjectEvent -= (ObjectDelegate)delegateEvent; break;
      }
    }

    /// <summary>
    /// Empty handler added by Initialize; it fits all seven delegate types, which are all invoked
    /// without arguments.
    /// </summary>
    private void Stopper() { }
  }
}
