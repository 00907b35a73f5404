/*
 * Wraps one native remote endpoint, a host and port pair, whose fields are read and written
 * through properties without caching on the managed side. The object owns its native remote and
 * deletes it once on Dispose or finalization. The release method hands the pointer to a new owner
 * instead.
 */
using System;
using System.Runtime.InteropServices;

namespace _BRIVOLIA.Vce.Bindings {

using System;
using System.Runtime.InteropServices;

public class Remote : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal Remote(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Remote obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  internal static HandleRef swigRelease(Remote obj) {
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

  ~Remote() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Clears ownership before deleting and zeroes the handle afterward, so the finalizer and
  /// repeated Dispose calls cannot delete twice.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          VceBindingsPINVOKE.delete_Remote(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The host accessors rethrow any pending native exception. The port accessors do no such check
  /// and pass the value through without range validation.
  /// </summary>
  public string host {
    set {
      VceBindingsPINVOKE.Remote_host_set(swigCPtr, value);
      if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = VceBindingsPINVOKE.Remote_host_get(swigCPtr);
      if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int port {
    set {
      VceBindingsPINVOKE.Remote_port_set(swigCPtr, value);
    } 
    get {
      int ret = VceBindingsPINVOKE.Remote_port_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// Allocates a new native remote owned by this wrapper.
  /// </summary>
  public Remote() : this(VceBindingsPINVOKE.new_Remote(), true) {
  }

}

}
