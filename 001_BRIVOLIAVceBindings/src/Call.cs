/*
 * Wraps one native call object and forwards each operation to a P/Invoke entry point by passing
 * the stored handle. Every method except GetQualityRating then checks for an exception the native
 * side left pending and rethrows it in managed code. The ownership flag decides whether disposing
 * deletes the native call. After disposal the handle is zero, and later calls pass that zero
 * handle.
 */
using System;
using System.Runtime.InteropServices;

namespace _BRIVOLIA.Vce.Bindings {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// One call on a line. A Call returned by Line or handed to LineListener.OnIncomingCall is owned by
/// the managed side and deleted when disposed; its state reaches the CallListener set on it.
/// </summary>
public class Call : IDisposable {
  /// <summary>
  /// HandleRef keeps this wrapper reachable for the length of each native call, so the finalizer
  /// cannot delete the native object while a call is still running.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// The flag is cleared before delete_Call runs, so a second Dispose, or the finalizer after an
  /// explicit Dispose, never deletes the native object twice.
  /// </summary>
  private bool swigCMemOwnBase;

  internal Call(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Call obj) {
    // A null Call becomes a zero handle instead of throwing, so passing null to AttendantTransfer
    // sends a null pointer to the native side.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Call() {
    // This runs the same cleanup path as Dispose, so an undisposed owned call is still deleted
    // once it is collected.
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock keeps an explicit Dispose and the finalizer from both passing the handle check at
    // the same time.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          VceBindingsPINVOKE.delete_Call(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual void Activate() {
    VceBindingsPINVOKE.Call_Activate(swigCPtr);
    // An exception raised during the native call is stored rather than thrown across the boundary,
    // and this line rethrows it here.
    if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void Hold() {
    VceBindingsPINVOKE.Call_Hold(swigCPtr);
    if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void ToggleHold() {
    VceBindingsPINVOKE.Call_ToggleHold(swigCPtr);
    if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void ToggleMute() {
    VceBindingsPINVOKE.Call_ToggleMute(swigCPtr);
    if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void Disconnect() {
    VceBindingsPINVOKE.Call_Disconnect(swigCPtr);
    if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void DivertToVoicemail() {
    VceBindingsPINVOKE.Call_DivertToVoicemail(swigCPtr);
    if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void SendDtmf(int code, DtmfType type) {
    VceBindingsPINVOKE.Call_SendDtmf(swigCPtr, code, (int)type);
    if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void Transfer(string number) {
    VceBindingsPINVOKE.Call_Transfer(swigCPtr, number);
    if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void AttendantTransfer(Call other) {
    // The other call is joined with this one; both stay owned by their wrappers.
    VceBindingsPINVOKE.Call_AttendantTransfer(swigCPtr, Call.getCPtr(other));
    if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual QualityRating GetQualityRating() {
    // The int is cast straight to the enum, so a value outside the four members is returned
    // without any error.
    QualityRating ret = (QualityRating)VceBindingsPINVOKE.Call_GetQualityRating(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Native code keeps only the listener's pointer; the listener must stay alive while the call can
  /// report.
  /// </summary>
  public virtual void SetCallListener(CallListener listener) {
    // A null listener is sent as a zero handle.
    VceBindingsPINVOKE.Call_SetCallListener(swigCPtr, CallListener.getCPtr(listener));
    if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
