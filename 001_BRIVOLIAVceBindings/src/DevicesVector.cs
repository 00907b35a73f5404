using System;
using System.Runtime.InteropServices;

namespace _BRIVOLIA.Vce.Bindings {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// The audio devices the engine found, as returned by Engine.GetDevices; items are views into this list.
/// </summary>
public class DevicesVector : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal DevicesVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(DevicesVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DevicesVector() {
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
          VceBindingsPINVOKE.delete_DevicesVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public int Count {
    get {
      int ret = VceBindingsPINVOKE.DevicesVector_size(swigCPtr);
      return ret;
    }
  }

  public Device this[int index] {
    get {
      // No range check on the managed side; the native list checks the index.
      IntPtr cPtr = VceBindingsPINVOKE.DevicesVector_getitem(swigCPtr, index);
      if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
      return new Device(cPtr, false);
    }
  }

}

}
