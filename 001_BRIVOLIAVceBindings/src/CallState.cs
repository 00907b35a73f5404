/*
 * Exposes a native call state as read-only properties. Each getter calls into native code on every
 * read, so nothing is cached and each value reflects the native object at that moment. Dispose
 * deletes native memory only when the ownership flag given at construction says so.
 */
using System;
using System.Runtime.InteropServices;

namespace _BRIVOLIA.Vce.Bindings {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// A call's state as the engine reports it to CallListener.OnStateChange; the wrapper there is a view of
/// native memory that is valid only during the callback.
/// </summary>
public class CallState : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal CallState(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CallState obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~CallState() {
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
          VceBindingsPINVOKE.delete_CallState(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public CallStatus status {
    get {
      // The native int is cast without a range check, so a value with no matching CallStatus
      // member still comes back carrying that number.
      CallStatus ret = (CallStatus)VceBindingsPINVOKE.CallState_status_get(swigCPtr);
      return ret;
    } 
  }

  public bool is_recovering {
    get {
      bool ret = VceBindingsPINVOKE.CallState_is_recovering_get(swigCPtr);
      return ret;
    } 
  }

  public bool is_muted {
    get {
      bool ret = VceBindingsPINVOKE.CallState_is_muted_get(swigCPtr);
      return ret;
    } 
  }

  public bool is_transferring {
    get {
      bool ret = VceBindingsPINVOKE.CallState_is_transferring_get(swigCPtr);
      return ret;
    } 
  }

}

}
