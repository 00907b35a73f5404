/*
 * Wraps a native vector of Remote endpoints that managed code fills with Add. The public
 * constructor creates and owns it, so disposing the wrapper deletes the native vector.
 */
using System;
using System.Runtime.InteropServices;

namespace _BRIVOLIA.Vce.Bindings {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// A native list of Remote endpoints (LineConfig.remotes); Add copies each endpoint.
/// </summary>
public class RemotesVector : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal RemotesVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(RemotesVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~RemotesVector() {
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
          VceBindingsPINVOKE.delete_RemotesVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public void Add(Remote x) {
    // getCPtr turns a null Remote into a zero handle rather than throwing here; if native code
    // records an exception during the call, the next line throws it.
    VceBindingsPINVOKE.RemotesVector_Add(swigCPtr, Remote.getCPtr(x));
    if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
  }

  public RemotesVector() : this(VceBindingsPINVOKE.new_RemotesVector(), true) {
  }

}

}
