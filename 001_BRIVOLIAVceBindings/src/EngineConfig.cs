/*
 * Exposes the fields of a native engine configuration as properties that read and write the native
 * object directly. The managed side keeps no copies, so every get returns the native value at that
 * moment. The object owns its native config and deletes it once, on Dispose or finalization.
 * Engine.Initialize receives only this object's handle.
 */
using System;
using System.Runtime.InteropServices;

namespace _BRIVOLIA.Vce.Bindings {

using System;
using System.Runtime.InteropServices;

public class EngineConfig : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal EngineConfig(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(EngineConfig obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  internal static HandleRef swigRelease(EngineConfig obj) {
    if (obj != null) {
      if (!obj.swigCMemOwn)
        throw new ApplicationException("Cannot release ownership as memory is not owned");
      HandleRef ptr = obj.swigCPtr;
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }

  /// <summary>
  /// Runs only when Dispose was never called, because Dispose suppresses finalization. It still
  /// frees the native config if this wrapper owns it.
  /// </summary>
  ~EngineConfig() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The lock and the zero-handle check make repeated calls harmless. The delete happens only when
  /// this wrapper owns the object, but the handle is zeroed either way, so any later property
  /// access passes a zero handle to the native side.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          VceBindingsPINVOKE.delete_EngineConfig(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The numeric and boolean properties pass values straight through without range checks on this
  /// side. For example, setting sip_port to -1 reaches the native field unchanged.
  /// </summary>
  public int sip_port {
    set {
      VceBindingsPINVOKE.EngineConfig_sip_port_set(swigCPtr, value);
    } 
    get {
      int ret = VceBindingsPINVOKE.EngineConfig_sip_port_get(swigCPtr);
      return ret;
    } 
  }

  public bool busy_tone {
    set {
      VceBindingsPINVOKE.EngineConfig_busy_tone_set(swigCPtr, value);
    } 
    get {
      bool ret = VceBindingsPINVOKE.EngineConfig_busy_tone_get(swigCPtr);
      return ret;
    } 
  }

  public float mic_gain {
    set {
      VceBindingsPINVOKE.EngineConfig_mic_gain_set(swigCPtr, value);
    } 
    get {
      float ret = VceBindingsPINVOKE.EngineConfig_mic_gain_get(swigCPtr);
      return ret;
    } 
  }

  public bool echo_cancellation {
    set {
      VceBindingsPINVOKE.EngineConfig_echo_cancellation_set(swigCPtr, value);
    } 
    get {
      bool ret = VceBindingsPINVOKE.EngineConfig_echo_cancellation_get(swigCPtr);
      return ret;
    } 
  }

  public int echo_cancellation_tail {
    set {
      VceBindingsPINVOKE.EngineConfig_echo_cancellation_tail_set(swigCPtr, value);
    } 
    get {
      int ret = VceBindingsPINVOKE.EngineConfig_echo_cancellation_tail_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// Unlike the numeric properties, the string accessors check for a pending native exception after
  /// both set and get. They rethrow it, so a failed conversion or assignment surfaces as a managed
  /// exception here.
  /// </summary>
  public string user_agent {
    set {
      VceBindingsPINVOKE.EngineConfig_user_agent_set(swigCPtr, value);
      if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = VceBindingsPINVOKE.EngineConfig_user_agent_get(swigCPtr);
      if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool vad {
    set {
      VceBindingsPINVOKE.EngineConfig_vad_set(swigCPtr, value);
    } 
    get {
      bool ret = VceBindingsPINVOKE.EngineConfig_vad_get(swigCPtr);
      return ret;
    } 
  }

  public bool trace_vce {
    set {
      VceBindingsPINVOKE.EngineConfig_trace_vce_set(swigCPtr, value);
    } 
    get {
      bool ret = VceBindingsPINVOKE.EngineConfig_trace_vce_get(swigCPtr);
      return ret;
    } 
  }

  public bool trace_tnl {
    set {
      VceBindingsPINVOKE.EngineConfig_trace_tnl_set(swigCPtr, value);
    } 
    get {
      bool ret = VceBindingsPINVOKE.EngineConfig_trace_tnl_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// Allocates a fresh native config owned by this wrapper. The wrapper must stay undisposed while
  /// its handle is in use, for example during Engine.Initialize.
  /// </summary>
  public EngineConfig() : this(VceBindingsPINVOKE.new_EngineConfig(), true) {
  }

}

}
