/*
 * Wraps a native record of three SIP dialog identifiers as read-only string properties. Each
 * getter reads native memory on every access and rethrows any exception that native code recorded
 * while returning the string. Dispose deletes the record only when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace _BRIVOLIA.Vce.Bindings {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// The identifiers of a call's SIP dialog.
/// </summary>
public class SipDialogInfo : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal SipDialogInfo(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SipDialogInfo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SipDialogInfo() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      // A zero handle means the wrapper is already disposed, so Dispose and the finalizer can both
      // run without a second delete.
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          VceBindingsPINVOKE.delete_SipDialogInfo(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public string call_id {
    get {
      // Each read is a fresh native call that returns a new managed string, so repeated reads cost
      // a native round trip and can differ if the native record changes.
      string ret = VceBindingsPINVOKE.SipDialogInfo_call_id_get(swigCPtr);
      if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string from_tag {
    get {
      string ret = VceBindingsPINVOKE.SipDialogInfo_from_tag_get(swigCPtr);
      if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string to_tag {
    get {
      string ret = VceBindingsPINVOKE.SipDialogInfo_to_tag_get(swigCPtr);
      if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
