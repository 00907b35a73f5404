/*
 * Wraps a native line listener so that managed subclasses receive line events. The public
 * constructor creates and owns the native object, then gives native code one delegate for each
 * overridden method and null for the rest. Native calls go through the private SwigDirectorMethod
 * bridges to the virtual methods, and each bridge converts its raw arguments into managed types
 * first. A zero call pointer reaches OnIncomingCall as null. Dispose deletes the native listener
 * once, and only when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace _BRIVOLIA.Vce.Bindings {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Native code reports a line's connection, registration and incoming calls through this class.
/// An incoming Call is handed over owned by the managed side, which deletes it when disposed.
/// </summary>
public class LineListener : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;
  private SwigDelegateLineListener_0 swigDelegate0;
  private SwigDelegateLineListener_1 swigDelegate1;
  private SwigDelegateLineListener_2 swigDelegate2;
  private SwigDelegateLineListener_3 swigDelegate3;
  /// <summary>
  /// There are five delegate fields, one per callback, and they hold the delegates passed to native
  /// code so those stay reachable for this wrapper's lifetime; the ones for methods that are not
  /// overridden stay null.
  /// </summary>
  private SwigDelegateLineListener_4 swigDelegate4;

  internal LineListener(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LineListener obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LineListener() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      // A zero handle marks an already disposed wrapper, so a second Dispose or a later finalizer
      // does nothing.
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          VceBindingsPINVOKE.delete_LineListener(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual void OnIncomingCall(Call call) {
  }

  public virtual void OnConnectionState(bool connected) {
  }

  public virtual void OnRegistrationState(bool registered) {
  }

  public virtual void OnInvalidCredentials() {
  }

  public virtual void OnReprovisioningRequest(string url) {
  }

  public LineListener() : this(VceBindingsPINVOKE.new_LineListener(), true) {
    SwigDirectorConnect();
  }

  /// <summary>
  /// Only the overridden methods get a delegate; native code does not call back for the others.
  /// </summary>
  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("OnIncomingCall", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateLineListener_0(SwigDirectorMethodOnIncomingCall);
    if (SwigDerivedClassHasMethod("OnConnectionState", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateLineListener_1(SwigDirectorMethodOnConnectionState);
    if (SwigDerivedClassHasMethod("OnRegistrationState", swigMethodTypes2))
      swigDelegate2 = new SwigDelegateLineListener_2(SwigDirectorMethodOnRegistrationState);
    if (SwigDerivedClassHasMethod("OnInvalidCredentials", swigMethodTypes3))
      swigDelegate3 = new SwigDelegateLineListener_3(SwigDirectorMethodOnInvalidCredentials);
    if (SwigDerivedClassHasMethod("OnReprovisioningRequest", swigMethodTypes4))
      swigDelegate4 = new SwigDelegateLineListener_4(SwigDirectorMethodOnReprovisioningRequest);
    // The delegates are passed by position, so their order must line up with the five delegate
    // parameters of the native connect entry point.
    VceBindingsPINVOKE.LineListener_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4);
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
      // This is the same override test as in CallListener: a virtual method declared in a subclass
      // whose base definition is declared elsewhere. For OnInvalidCredentials the type array is
      // empty, so the loop never runs and only the name, arity and override checks decide.
      if (parametersMatch && methodInfo.IsVirtual && methodInfo.DeclaringType.IsSubclassOf(typeof(LineListener)) && methodInfo.DeclaringType != methodInfo.GetBaseDefinition().DeclaringType)
        return true;
    }
    return false;
  }

  private void SwigDirectorMethodOnIncomingCall(IntPtr call) {
    // A zero pointer becomes null rather than a wrapper around nothing. Otherwise true makes the
    // new Call own the native call, so its Dispose or finalizer deletes it.
    OnIncomingCall((call == IntPtr.Zero) ? null : new Call(call, true));
  }

  private void SwigDirectorMethodOnConnectionState(bool connected) {
    OnConnectionState(connected);
  }

  private void SwigDirectorMethodOnRegistrationState(bool registered) {
    OnRegistrationState(registered);
  }

  private void SwigDirectorMethodOnInvalidCredentials() {
    OnInvalidCredentials();
  }

  /// <summary>
  /// The url arrives as a UTF-8 C string and is converted to a managed string by the marshalling
  /// declared on SwigDelegateLineListener_4.
  /// </summary>
  private void SwigDirectorMethodOnReprovisioningRequest([MarshalAs(UnmanagedType.LPUTF8Str)] string url) {
    OnReprovisioningRequest(url);
  }

  public delegate void SwigDelegateLineListener_0(IntPtr call);
  public delegate void SwigDelegateLineListener_1(bool connected);
  public delegate void SwigDelegateLineListener_2(bool registered);
  public delegate void SwigDelegateLineListener_3();
  public delegate void SwigDelegateLineListener_4([MarshalAs(UnmanagedType.LPUTF8Str)] string url);

  private static Type[] swigMethodTypes0 = new Type[] { typeof(Call) };
  private static Type[] swigMethodTypes1 = new Type[] { typeof(bool) };
  private static Type[] swigMethodTypes2 = new Type[] { typeof(bool) };
  private static Type[] swigMethodTypes3 = new Type[] {  };
  /// <summary>
  /// These are the expected parameter types for the override checks, indexed like the delegates,
  /// from 0 for OnIncomingCall through 4 for OnReprovisioningRequest.
  /// </summary>
  private static Type[] swigMethodTypes4 = new Type[] { typeof(string) };
}

}
