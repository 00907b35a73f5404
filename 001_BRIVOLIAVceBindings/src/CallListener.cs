/*
 * Wraps a native call listener so that managed subclasses receive its callbacks. The public
 * constructor creates and owns the native object, then connects one delegate for each method the
 * runtime type overrides. Native calls arrive at the private SwigDirectorMethod bridges, which
 * wrap the raw pointers as CallState or CallInfo and call the virtual methods. Dispose deletes the
 * native listener only when this wrapper owns it, and it clears the handle under a lock so the
 * delete happens at most once.
 */
using System;
using System.Runtime.InteropServices;

namespace _BRIVOLIA.Vce.Bindings {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Native code reports a call's state and info through this class. Subclass it and override the
/// methods; the state and info handed over are views valid only during the callback.
/// </summary>
public class CallListener : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;
  /// <summary>
  /// These fields keep the delegates handed to native code reachable for as long as this wrapper
  /// lives; a null field means that method was not overridden.
  /// </summary>
  private SwigDelegateCallListener_0 swigDelegate0;
  private SwigDelegateCallListener_1 swigDelegate1;

  internal CallListener(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CallListener obj) {
    // A null listener becomes a zero handle, so native code receives a null pointer and nothing is
    // thrown on the managed side.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~CallListener() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      // Both Dispose() and the finalizer end up here; a zero handle marks an already disposed
      // wrapper, so any later call does nothing.
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          VceBindingsPINVOKE.delete_CallListener(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual void OnStateChange(CallState state) {
  }

  public virtual void OnInfoChange(CallInfo info) {
  }

  public CallListener() : this(VceBindingsPINVOKE.new_CallListener(), true) {
    SwigDirectorConnect();
  }

  /// <summary>
  /// Only the overridden methods get a delegate; native code does not call back for the others.
  /// </summary>
  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("OnStateChange", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateCallListener_0(SwigDirectorMethodOnStateChange);
    if (SwigDerivedClassHasMethod("OnInfoChange", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateCallListener_1(SwigDirectorMethodOnInfoChange);
    VceBindingsPINVOKE.CallListener_director_connect(swigCPtr, swigDelegate0, swigDelegate1);
  }

  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo[] methodInfos = GetType().GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
    foreach (System.Reflection.MethodInfo methodInfo in methodInfos) {
      if (methodInfo.DeclaringType == null || methodInfo.Name != methodName)
        continue;
      System.Reflection.ParameterInfo[] parameters = methodInfo.GetParameters();
      if (parameters.Length != methodTypes.Length)
        continue;
      bool parametersMatch = true;
      for (int i = 0; i < parameters.Length; i++) {
        if (parameters[i].ParameterType != methodTypes[i]) {
          parametersMatch = false;
          break;
        }
      }
      // Only an override counts. For MyListener overriding OnStateChange(CallState), DeclaringType
      // is MyListener and the base definition is declared on CallListener, so it matches. The
      // base's own empty method fails the subclass test, and a "new virtual" redeclaration is its
      // own base definition, so it fails too.
      if (parametersMatch && methodInfo.IsVirtual && methodInfo.DeclaringType.IsSubclassOf(typeof(CallListener)) && methodInfo.DeclaringType != methodInfo.GetBaseDefinition().DeclaringType)
        return true;
    }
    return false;
  }

  private void SwigDirectorMethodOnStateChange(IntPtr state) {
    // false means this view does not own the state, so disposing or finalizing it never deletes
    // native memory.
    OnStateChange(new CallState(state, false));
  }

  private void SwigDirectorMethodOnInfoChange(IntPtr info) {
    OnInfoChange(new CallInfo(info, false));
  }

  public delegate void SwigDelegateCallListener_0(IntPtr state);
  public delegate void SwigDelegateCallListener_1(IntPtr info);

  private static Type[] swigMethodTypes0 = new Type[] { typeof(CallState) };
  private static Type[] swigMethodTypes1 = new Type[] { typeof(CallInfo) };
}

}
