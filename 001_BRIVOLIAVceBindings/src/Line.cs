/*
 * Wraps a native line that places calls. It is built by Engine.CreateLine with ownership, so
 * disposing it deletes the native line exactly once. MakeCall, PickupCall and BargeIn each return
 * a Call that owns its native object, or null when the native side returns no pointer. Every
 * operation checks for a pending native exception afterward and rethrows it.
 */
using System;
using System.Runtime.InteropServices;

namespace _BRIVOLIA.Vce.Bindings {

using System;
using System.Runtime.InteropServices;

public class Line : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Ownership flag, cleared before the native delete so that Dispose and the finalizer together
  /// delete at most once. Unlike the other wrappers, this class has no release method to hand
  /// ownership elsewhere.
  /// </summary>
  private bool swigCMemOwnBase;

  internal Line(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Line obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Line() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          VceBindingsPINVOKE.delete_Line(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual Call MakeCall(string number, CallListener listener) {
    IntPtr cPtr = VceBindingsPINVOKE.Line_MakeCall(swigCPtr, number, CallListener.getCPtr(listener));
    // A nonzero pointer becomes a Call that owns it, so the caller is responsible for disposing
    // the returned Call.
    Call ret = (cPtr == IntPtr.Zero) ? null : new Call(cPtr, true);
    if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual Call PickupCall(string info, string destination, string displayName, CallListener external_listener) {
    IntPtr cPtr = VceBindingsPINVOKE.Line_PickupCall(swigCPtr, info, destination, displayName, CallListener.getCPtr(external_listener));
    Call ret = (cPtr == IntPtr.Zero) ? null : new Call(cPtr, true);
    if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual Call BargeIn(string info, BargeInType type, CallListener external_listener) {
    // The enum travels to native code as its integer value, so the member order of BargeInType
    // must match the native side.
    IntPtr cPtr = VceBindingsPINVOKE.Line_BargeIn(swigCPtr, info, (int)type, CallListener.getCPtr(external_listener));
    Call ret = (cPtr == IntPtr.Zero) ? null : new Call(cPtr, true);
    if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetRegistration(bool enabled) {
    VceBindingsPINVOKE.Line_SetRegistration(swigCPtr, enabled);
    if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Any native error is rethrown after the call. Passing a zero handle, as after disposal, is not
  /// checked on this side.
  /// </summary>
  public virtual void DetachListener() {
    VceBindingsPINVOKE.Line_DetachListener(swigCPtr);
    if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
