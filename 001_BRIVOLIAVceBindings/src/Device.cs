/*
 * Wraps a native audio device record with read-only properties that query native code on each
 * access; Dispose deletes the record only when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace _BRIVOLIA.Vce.Bindings {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// One audio device the engine can capture from or play to.
/// </summary>
public class Device : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal Device(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Device obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Device() {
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
          VceBindingsPINVOKE.delete_Device(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public string guid {
    get {
      string ret = VceBindingsPINVOKE.Device_guid_get(swigCPtr);
      // The string getters check for an exception that native code recorded during the call and
      // throw it here; the bool getter below makes no such check.
      if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string name {
    get {
      string ret = VceBindingsPINVOKE.Device_name_get(swigCPtr);
      if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool is_capture {
    get {
      bool ret = VceBindingsPINVOKE.Device_is_capture_get(swigCPtr);
      return ret;
    } 
  }

}

}
