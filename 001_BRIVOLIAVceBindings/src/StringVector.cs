/*
 * Wraps a native string vector that is filled with Add. The public constructor creates and owns
 * it, so disposing the wrapper deletes it.
 */
using System;
using System.Runtime.InteropServices;

namespace _BRIVOLIA.Vce.Bindings {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// A native list of strings (codec names in LineConfig); Add copies each value.
/// </summary>
public class StringVector : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal StringVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(StringVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~StringVector() {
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
          VceBindingsPINVOKE.delete_StringVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public void Add(string x) {
    // The managed string is marshalled into a temporary native string that exists only for this
    // call; if native code records an exception during the call, the next line throws it.
    VceBindingsPINVOKE.StringVector_Add(swigCPtr, x);
    if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
  }

  public StringVector() : this(VceBindingsPINVOKE.new_StringVector(), true) {
  }

}

}
