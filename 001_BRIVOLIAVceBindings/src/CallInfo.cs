using System;
using System.Runtime.InteropServices;

namespace _BRIVOLIA.Vce.Bindings {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// The remote party and SIP dialog of a call, as reported to CallListener.OnInfoChange; valid only during
/// the callback.
/// </summary>
public class CallInfo : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal CallInfo(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CallInfo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~CallInfo() {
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
          VceBindingsPINVOKE.delete_CallInfo(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public string number {
    get {
      string ret = VceBindingsPINVOKE.CallInfo_number_get(swigCPtr);
      if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string name {
    get {
      string ret = VceBindingsPINVOKE.CallInfo_name_get(swigCPtr);
      if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Null while the call has no SIP dialog; otherwise a view into this info, not owned.
  /// </summary>
  public SipDialogInfo sip_dialog_info {
    get {
      IntPtr cPtr = VceBindingsPINVOKE.CallInfo_sip_dialog_info_get(swigCPtr);
      SipDialogInfo ret = (cPtr == IntPtr.Zero) ? null : new SipDialogInfo(cPtr, false);
      return ret;
    } 
  }

}

}
