/*
 * Wraps a native engine object behind a handle and forwards each call to the native interop layer.
 * The public constructor allocates the engine and takes ownership. Dispose or the finalizer frees
 * it at most once and then zeroes the handle. Initialize passes the handles of a config and a log
 * sink. CreateLine hands back a Line that owns its native object. Calls that can report native
 * errors rethrow them after the native call returns.
 */
using System;
using System.Runtime.InteropServices;

namespace _BRIVOLIA.Vce.Bindings {

using System;
using System.Runtime.InteropServices;

public class Engine : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True when disposal must delete the native engine. Dispose clears it before deleting, so a
  /// second Dispose or the finalizer cannot delete again.
  /// </summary>
  protected bool swigCMemOwn;

  internal Engine(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Engine obj) {
    // A null wrapper maps to a zero handle, so the native side receives a null pointer instead of
    // this method throwing.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Transfers the native pointer to a new owner. Clearing the flag first makes Dispose only zero
  /// this wrapper's handle without deleting, while the returned copy still holds the pointer. It
  /// throws if this wrapper never owned the memory.
  /// </summary>
  internal static HandleRef swigRelease(Engine obj) {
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

  ~Engine() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          VceBindingsPINVOKE.delete_Engine(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool Initialize(EngineConfig cfg, LogSink log_sink) {
    bool ret = VceBindingsPINVOKE.Engine_Initialize(swigCPtr, EngineConfig.getCPtr(cfg), LogSink.getCPtr(log_sink));
    if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool Deinitialize() {
    return VceBindingsPINVOKE.Engine_Deinitialize(swigCPtr);
  }

  public Line CreateLine(LineConfig line_config, LineListener line_listener) {
    IntPtr cPtr = VceBindingsPINVOKE.Engine_CreateLine(swigCPtr, LineConfig.getCPtr(line_config), LineListener.getCPtr(line_listener));
    // A zero pointer means no line was created, so the method returns null. Otherwise the new Line
    // owns the pointer and deletes it when disposed.
    Line ret = (cPtr == IntPtr.Zero) ? null : new Line(cPtr, true);
    if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public DevicesVector GetDevices() {
    DevicesVector ret = new DevicesVector(VceBindingsPINVOKE.Engine_GetDevices(swigCPtr), true);
    return ret;
  }

  public void SetPreferrableDevices(string capture_dev_guid, string playback_dev_guid) {
    VceBindingsPINVOKE.Engine_SetPreferrableDevices(swigCPtr, capture_dev_guid, playback_dev_guid);
    if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
  }

  public Engine() : this(VceBindingsPINVOKE.new_Engine(), true) {
  }

}

}
