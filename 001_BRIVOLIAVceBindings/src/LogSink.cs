/*
 * Lets managed code receive log messages from native code. The constructor creates the native sink
 * and then connects it. If a subclass overrides Write, a delegate is registered so native log
 * calls reach that override. Otherwise a null delegate is passed and native code handles logging
 * itself. Calling Write from managed code picks the native base implementation when an override
 * exists, which avoids calling back into the override.
 */
using System;
using System.Runtime.InteropServices;

namespace _BRIVOLIA.Vce.Bindings {

using System;
using System.Runtime.InteropServices;

public class LogSink : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;
  /// <summary>
  /// Stored in a field so the garbage collector keeps the delegate alive while native code holds
  /// its function pointer.
  /// </summary>
  private SwigDelegateLogSink_0 swigDelegate0;

  internal LogSink(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LogSink obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LogSink() {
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
          VceBindingsPINVOKE.delete_LogSink(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual void Write(LogSink.LogLevel level, string arg1) {
    // With an override present, the explicit native base version runs, so a subclass calling
    // base.Write does not loop back into itself through native code.
    if (SwigDerivedClassHasMethod("Write", swigMethodTypes0)) VceBindingsPINVOKE.LogSink_WriteSwigExplicitLogSink(swigCPtr, (int)level, arg1); else VceBindingsPINVOKE.LogSink_Write(swigCPtr, (int)level, arg1);
    if (VceBindingsPINVOKE.SWIGPendingException.Pending) throw VceBindingsPINVOKE.SWIGPendingException.Retrieve();
  }

  public LogSink() : this(VceBindingsPINVOKE.new_LogSink(), true) {
    SwigDirectorConnect();
  }

  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("Write", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateLogSink_0(SwigDirectorMethodWrite);
    VceBindingsPINVOKE.LogSink_director_connect(swigCPtr, swigDelegate0);
  }

  /// <summary>
  /// Uses reflection to find a Write whose parameters exactly match swigMethodTypes0. The match
  /// counts only if it is declared in a subclass and overrides the base. For a subclass overriding
  /// Write(LogLevel, string), DeclaringType is that subclass and the base definition's type is
  /// LogSink, so the result is true. On a plain LogSink, DeclaringType is not a subclass of
  /// LogSink, so the result is false.
  /// </summary>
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
      if (parametersMatch && methodInfo.IsVirtual && methodInfo.DeclaringType.IsSubclassOf(typeof(LogSink)) && methodInfo.DeclaringType != methodInfo.GetBaseDefinition().DeclaringType)
        return true;
    }
    return false;
  }

  /// <summary>
  /// Native code supplies the level as an int and the text as a UTF-8 string, which is cast back to
  /// LogLevel before reaching the override.
  /// </summary>
  private void SwigDirectorMethodWrite(int level, [MarshalAs(UnmanagedType.LPUTF8Str)] string arg1) {
    Write((LogSink.LogLevel)level, arg1);
  }

  /// <summary>
  /// Values are sent to native code as their ints, 0 (Verbose) to 4 (Error) and 5 (None), so order matters.
  /// </summary>
  public enum LogLevel {
    Verbose,
    Debug,
    Info,
    Warning,
    Error,
    None
  }

  public delegate void SwigDelegateLogSink_0(int level, [MarshalAs(UnmanagedType.LPUTF8Str)] string arg1);

  /// <summary>
  /// Write's parameter signature, used to match an override by exact parameter types.
  /// </summary>
  private static Type[] swigMethodTypes0 = new Type[] { typeof(LogSink.LogLevel), typeof(string) };
}

}
