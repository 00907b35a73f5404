/*
 * Holds one line's settings in a native config object, reading and writing its fields through
 * properties without caching anything on the managed side. The string properties rethrow pending
 * native exceptions after each access. The collection properties pass and return vector wrappers.
 * Each object owns its native config and deletes it once on disposal. Engine.CreateLine receives
 * only the handle of this config.
 */
using System;
using System.Runtime.InteropServices;

namespace _BRIVOLIA.Vce.Bindings {

using System;
using System.Runtime.InteropServices;

public class LineConfig : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal LineConfig(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LineConfig obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Transfers ownership of the native pointer. The flag is cleared before Dispose, so the wrapper
  /// zeroes its handle without deleting the object, and the returned copy keeps the pointer. It
  /// throws when the wrapper never owned the memory, and a null argument yields a zero handle.
  /// </summary>
  internal static HandleRef swigRelease(LineConfig obj) {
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

  ~LineConfig() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The delete runs only while owned and is preceded by clearing the flag. The handle is then
  /// zeroed, so calling Dispose again, or a later finalizer run, does nothing.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          VceBindingsPINVOKE.delete_LineConfig(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Each string property checks for a pending native exception on both set and get and rethrows
  /// it. A failed assignment therefore throws instead of leaving the caller unaware.
  /// </summary>
  public string name {
    set {
      VceBindingsPINVOKE.LineConfig_name_set(swigCPtr, value);
      if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = VceBindingsPINVOKE.LineConfig_name_get(swigCPtr);
      if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string extension {
    set {
      VceBindingsPINVOKE.LineConfig_extension_set(swigCPtr, value);
      if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = VceBindingsPINVOKE.LineConfig_extension_get(swigCPtr);
      if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string auth_user {
    set {
      VceBindingsPINVOKE.LineConfig_auth_user_set(swigCPtr, value);
      if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = VceBindingsPINVOKE.LineConfig_auth_user_get(swigCPtr);
      if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string auth_password {
    set {
      VceBindingsPINVOKE.LineConfig_auth_password_set(swigCPtr, value);
      if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = VceBindingsPINVOKE.LineConfig_auth_password_get(swigCPtr);
      if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string password {
    set {
      VceBindingsPINVOKE.LineConfig_password_set(swigCPtr, value);
      if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = VceBindingsPINVOKE.LineConfig_password_get(swigCPtr);
      if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The setter passes only the vector's handle, and a null value becomes a zero handle. The getter
  /// wraps the native member without ownership, so disposing the returned wrapper never deletes it
  /// and the native config keeps it. A zero pointer yields null.
  /// </summary>
  public RemotesVector remotes {
    set {
      VceBindingsPINVOKE.LineConfig_remotes_set(swigCPtr, RemotesVector.getCPtr(value));
    } 
    get {
      IntPtr cPtr = VceBindingsPINVOKE.LineConfig_remotes_get(swigCPtr);
      RemotesVector ret = (cPtr == IntPtr.Zero) ? null : new RemotesVector(cPtr, false);
      return ret;
    } 
  }

  /// <summary>
  /// Works like remotes. The getter's wrapper does not own the native string vector, and the setter
  /// sends just the vector's handle.
  /// </summary>
  public StringVector audio_codecs {
    set {
      VceBindingsPINVOKE.LineConfig_audio_codecs_set(swigCPtr, StringVector.getCPtr(value));
    } 
    get {
      IntPtr cPtr = VceBindingsPINVOKE.LineConfig_audio_codecs_get(swigCPtr);
      StringVector ret = (cPtr == IntPtr.Zero) ? null : new StringVector(cPtr, false);
      return ret;
    } 
  }

  public StringVector ext_audio_codecs {
    set {
      VceBindingsPINVOKE.LineConfig_ext_audio_codecs_set(swigCPtr, StringVector.getCPtr(value));
    } 
    get {
      IntPtr cPtr = VceBindingsPINVOKE.LineConfig_ext_audio_codecs_get(swigCPtr);
      StringVector ret = (cPtr == IntPtr.Zero) ? null : new StringVector(cPtr, false);
      return ret;
    } 
  }

  /// <summary>
  /// Allocates a new native config and owns it, so Dispose or finalization deletes it once.
  /// </summary>
  public LineConfig() : this(VceBindingsPINVOKE.new_LineConfig(), true) {
  }

}

}
