/*
 * Declares every native entry point the wrapper classes call, and sets up the two callback
 * channels native code relies on: one for reporting errors and one for returning strings. Both
 * helpers register their callbacks from static constructors that this class's static fields
 * trigger, so registration happens the first time any member here is used. Errors travel as
 * pending exceptions kept per thread: a wrapper calls the native function, checks Pending and
 * throws Retrieve(). Every instance entry point takes the object's HandleRef first, which keeps
 * the managed wrapper alive until the native call returns.
 */
using System;
using System.Runtime.InteropServices;

namespace _BRIVOLIA.Vce.Bindings {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// The native entry points every wrapper calls. The native library is named here only; on Windows
/// it is the engine's own DLL, elsewhere the stand-in built from stubs/vce.
/// </summary>
class VceBindingsPINVOKE {

  /// <summary>
  /// Every DllImport below names this library. The runtime loads it on the first native call, which
  /// is the callback registration in the helpers' static constructors.
  /// </summary>
  internal const string LibraryName = "VceBindings";

  /// <summary>
  /// Native code reports an error by calling one of these delegates; the exception is kept as
  /// pending and the wrapper rethrows it once the native call has returned.
  /// </summary>
  protected class SWIGExceptionHelper {

    public delegate void ExceptionDelegate(string message);
    public delegate void ExceptionArgumentDelegate(string message, string paramName);

    /// <summary>
    /// Static fields hold these delegates for the life of the process, so the function pointers
    /// given to native code stay valid; a delegate held only by a local variable could be collected
    /// while native code still calls it.
    /// </summary>
    static ExceptionDelegate applicationDelegate = new ExceptionDelegate(SetPendingApplicationException);
    static ExceptionArgumentDelegate argumentNullDelegate = new ExceptionArgumentDelegate(SetPendingArgumentNullException);

    [DllImport(LibraryName, EntryPoint="SWIGRegisterExceptionCallbacks_VceBindings")]
    public static extern void SWIGRegisterExceptionCallbacks_VceBindings(ExceptionDelegate applicationDelegate);

    [DllImport(LibraryName, EntryPoint="SWIGRegisterExceptionArgumentCallbacks_VceBindings")]
    public static extern void SWIGRegisterExceptionArgumentCallbacks_VceBindings(ExceptionArgumentDelegate argumentNullDelegate);

    static void SetPendingApplicationException(string message) {
      // Retrieve clears any exception already pending on this thread and makes it the inner
      // exception. Two errors from one native call therefore chain together instead of tripping
      // the FATAL check in Set.
      SWIGPendingException.Set(new ApplicationException(message, SWIGPendingException.Retrieve()));
    }

    static void SetPendingArgumentNullException(string message, string paramName) {
      Exception e = SWIGPendingException.Retrieve();
      // Here an earlier pending exception is folded into the message text rather than kept as an
      // inner exception; Retrieve has already cleared it, so Set does not throw.
      if (e != null) message = message + " Inner Exception: " + e.Message;
      // The ArgumentNullException constructor takes the parameter name first and the message
      // second.
      SWIGPendingException.Set(new ArgumentNullException(paramName, message));
    }

    /// <summary>
    /// Runs once, on the first use of this helper type, which is the construction of
    /// swigExceptionHelper below; it registers both error callbacks with native code.
    /// </summary>
    static SWIGExceptionHelper() {
      SWIGRegisterExceptionCallbacks_VceBindings(applicationDelegate);
      SWIGRegisterExceptionArgumentCallbacks_VceBindings(argumentNullDelegate);
    }
  }

  /// <summary>
  /// Constructing an instance forces the helper's static constructor to run as part of this class's
  /// static initialization.
  /// </summary>
  protected static SWIGExceptionHelper swigExceptionHelper = new SWIGExceptionHelper();

  public class SWIGPendingException {
    /// <summary>
    /// ThreadStatic gives each thread its own slot, so an exception raised by native code on one
    /// thread is seen only by wrappers running on that same thread.
    /// </summary>
    [ThreadStatic]
    private static Exception pendingException = null;
    /// <summary>
    /// This count is shared across threads and changed only under exceptionsLock; it lets Pending
    /// return false quickly when no thread has anything pending.
    /// </summary>
    private static int numExceptionsPending = 0;
    private static object exceptionsLock = new object();

    public static bool Pending {
      get {
        bool pending = false;
        // Both conditions must hold. If thread A holds an exception the count is 1, yet thread B's
        // own slot is null, so B still sees false.
        if (numExceptionsPending > 0)
          if (pendingException != null)
            pending = true;
        return pending;
      }
    }

    public static void Set(Exception e) {
      // A second Set on the same thread before Retrieve means the first exception was never
      // thrown. The new ApplicationException names the earlier one in its message and carries e as
      // its inner exception.
      if (pendingException != null)
        throw new ApplicationException("FATAL: An earlier pending exception from unmanaged code was missed and thus not thrown (" + pendingException.ToString() + ")", e);
      pendingException = e;
      lock(exceptionsLock) {
        numExceptionsPending++;
      }
    }

    public static Exception Retrieve() {
      Exception e = null;
      // Returns null when nothing is pending on this thread. Otherwise it clears the slot and
      // decrements the shared count, so each Set is matched by exactly one Retrieve.
      if (numExceptionsPending > 0) {
        if (pendingException != null) {
          e = pendingException;
          pendingException = null;
          lock(exceptionsLock) {
            numExceptionsPending--;
          }
        }
      }
      return e;
    }
  }

  /// <summary>
  /// Native code returns strings by handing them to this delegate, which copies them into memory
  /// the marshaller frees after the call.
  /// </summary>
  protected class SWIGStringHelper {

    public delegate string SWIGStringDelegate(string message);
    static SWIGStringDelegate stringDelegate = new SWIGStringDelegate(CreateString);

    [DllImport(LibraryName, EntryPoint="SWIGRegisterStringCallback_VceBindings")]
    public static extern void SWIGRegisterStringCallback_VceBindings(SWIGStringDelegate stringDelegate);

    /// <summary>
    /// Returning the argument unchanged is enough, because delegate marshalling does the conversion
    /// from the native string on entry and into new native memory on return.
    /// </summary>
    static string CreateString(string cString) {
      return cString;
    }

    /// <summary>
    /// Registers the string callback once, on first use of this type, which happens through the
    /// static field below.
    /// </summary>
    static SWIGStringHelper() {
      SWIGRegisterStringCallback_VceBindings(stringDelegate);
    }
  }

  static protected SWIGStringHelper swigStringHelper = new SWIGStringHelper();

  /// <summary>
  /// An explicit static constructor, even an empty one, makes the static field initializers above
  /// run exactly when this class is first used. Both helpers have therefore registered their
  /// callbacks before any entry point here runs.
  /// </summary>
  static VceBindingsPINVOKE() {
  }

  [DllImport(LibraryName, EntryPoint="CSharp_new_Engine")]
  public static extern IntPtr new_Engine();

  [DllImport(LibraryName, EntryPoint="CSharp_delete_Engine")]
  public static extern void delete_Engine(HandleRef jarg1);

  /// <summary>
  /// bool results use default P/Invoke marshalling, which is a 4-byte value in which any nonzero
  /// value reads as true.
  /// </summary>
  [DllImport(LibraryName, EntryPoint="CSharp_Engine_Initialize")]
  public static extern bool Engine_Initialize(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport(LibraryName, EntryPoint="CSharp_Engine_Deinitialize")]
  public static extern bool Engine_Deinitialize(HandleRef jarg1);

  /// <summary>
  /// Entry points that return IntPtr hand back a raw native pointer; the cMemoryOwn flag passed by
  /// the wrapper that receives it decides whether disposal deletes it.
  /// </summary>
  [DllImport(LibraryName, EntryPoint="CSharp_Engine_CreateLine")]
  public static extern IntPtr Engine_CreateLine(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport(LibraryName, EntryPoint="CSharp_Engine_GetDevices")]
  public static extern IntPtr Engine_GetDevices(HandleRef jarg1);

  /// <summary>
  /// Strings passed in use default marshalling, which makes a temporary native copy that exists
  /// only for the duration of the call.
  /// </summary>
  [DllImport(LibraryName, EntryPoint="CSharp_Engine_SetPreferrableDevices")]
  public static extern void Engine_SetPreferrableDevices(HandleRef jarg1, string jarg2, string jarg3);

  [DllImport(LibraryName, EntryPoint="CSharp_new_EngineConfig")]
  public static extern IntPtr new_EngineConfig();

  [DllImport(LibraryName, EntryPoint="CSharp_delete_EngineConfig")]
  public static extern void delete_EngineConfig(HandleRef jarg1);

  /// <summary>
  /// Each EngineConfig field has a set/get pair that writes or reads the native object directly, so
  /// the managed wrapper holds no copy that has to be kept in sync.
  /// </summary>
  [DllImport(LibraryName, EntryPoint="CSharp_EngineConfig_sip_port_set")]
  public static extern void EngineConfig_sip_port_set(HandleRef jarg1, int jarg2);

  [DllImport(LibraryName, EntryPoint="CSharp_EngineConfig_sip_port_get")]
  public static extern int EngineConfig_sip_port_get(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_EngineConfig_busy_tone_set")]
  public static extern void EngineConfig_busy_tone_set(HandleRef jarg1, bool jarg2);

  [DllImport(LibraryName, EntryPoint="CSharp_EngineConfig_busy_tone_get")]
  public static extern bool EngineConfig_busy_tone_get(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_EngineConfig_mic_gain_set")]
  public static extern void EngineConfig_mic_gain_set(HandleRef jarg1, float jarg2);

  [DllImport(LibraryName, EntryPoint="CSharp_EngineConfig_mic_gain_get")]
  public static extern float EngineConfig_mic_gain_get(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_EngineConfig_echo_cancellation_set")]
  public static extern void EngineConfig_echo_cancellation_set(HandleRef jarg1, bool jarg2);

  [DllImport(LibraryName, EntryPoint="CSharp_EngineConfig_echo_cancellation_get")]
  public static extern bool EngineConfig_echo_cancellation_get(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_EngineConfig_echo_cancellation_tail_set")]
  public static extern void EngineConfig_echo_cancellation_tail_set(HandleRef jarg1, int jarg2);

  [DllImport(LibraryName, EntryPoint="CSharp_EngineConfig_echo_cancellation_tail_get")]
  public static extern int EngineConfig_echo_cancellation_tail_get(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_EngineConfig_user_agent_set")]
  public static extern void EngineConfig_user_agent_set(HandleRef jarg1, string jarg2);

  /// <summary>
  /// A string result is converted to a managed string, and the marshaller then frees the returned
  /// native buffer; this is why native code builds that buffer through the registered string
  /// callback.
  /// </summary>
  [DllImport(LibraryName, EntryPoint="CSharp_EngineConfig_user_agent_get")]
  public static extern string EngineConfig_user_agent_get(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_EngineConfig_vad_set")]
  public static extern void EngineConfig_vad_set(HandleRef jarg1, bool jarg2);

  [DllImport(LibraryName, EntryPoint="CSharp_EngineConfig_vad_get")]
  public static extern bool EngineConfig_vad_get(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_EngineConfig_trace_vce_set")]
  public static extern void EngineConfig_trace_vce_set(HandleRef jarg1, bool jarg2);

  [DllImport(LibraryName, EntryPoint="CSharp_EngineConfig_trace_vce_get")]
  public static extern bool EngineConfig_trace_vce_get(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_EngineConfig_trace_tnl_set")]
  public static extern void EngineConfig_trace_tnl_set(HandleRef jarg1, bool jarg2);

  [DllImport(LibraryName, EntryPoint="CSharp_EngineConfig_trace_tnl_get")]
  public static extern bool EngineConfig_trace_tnl_get(HandleRef jarg1);

  /// <summary>
  /// Line has no new_ entry point; its native objects come back as raw pointers from
  /// Engine_CreateLine.
  /// </summary>
  [DllImport(LibraryName, EntryPoint="CSharp_delete_Line")]
  public static extern void delete_Line(HandleRef jarg1);

  /// <summary>
  /// MakeCall, PickupCall and BargeIn all take the line handle first and a handle last, and return
  /// a raw Call pointer for the caller to wrap.
  /// </summary>
  [DllImport(LibraryName, EntryPoint="CSharp_Line_MakeCall")]
  public static extern IntPtr Line_MakeCall(HandleRef jarg1, string jarg2, HandleRef jarg3);

  [DllImport(LibraryName, EntryPoint="CSharp_Line_PickupCall")]
  public static extern IntPtr Line_PickupCall(HandleRef jarg1, string jarg2, string jarg3, string jarg4, HandleRef jarg5);

  [DllImport(LibraryName, EntryPoint="CSharp_Line_BargeIn")]
  public static extern IntPtr Line_BargeIn(HandleRef jarg1, string jarg2, int jarg3, HandleRef jarg4);

  [DllImport(LibraryName, EntryPoint="CSharp_Line_SetRegistration")]
  public static extern void Line_SetRegistration(HandleRef jarg1, bool jarg2);

  [DllImport(LibraryName, EntryPoint="CSharp_Line_DetachListener")]
  public static extern void Line_DetachListener(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_new_LineConfig")]
  public static extern IntPtr new_LineConfig();

  [DllImport(LibraryName, EntryPoint="CSharp_delete_LineConfig")]
  public static extern void delete_LineConfig(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_LineConfig_name_set")]
  public static extern void LineConfig_name_set(HandleRef jarg1, string jarg2);

  [DllImport(LibraryName, EntryPoint="CSharp_LineConfig_name_get")]
  public static extern string LineConfig_name_get(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_LineConfig_extension_set")]
  public static extern void LineConfig_extension_set(HandleRef jarg1, string jarg2);

  [DllImport(LibraryName, EntryPoint="CSharp_LineConfig_extension_get")]
  public static extern string LineConfig_extension_get(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_LineConfig_auth_user_set")]
  public static extern void LineConfig_auth_user_set(HandleRef jarg1, string jarg2);

  [DllImport(LibraryName, EntryPoint="CSharp_LineConfig_auth_user_get")]
  public static extern string LineConfig_auth_user_get(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_LineConfig_auth_password_set")]
  public static extern void LineConfig_auth_password_set(HandleRef jarg1, string jarg2);

  [DllImport(LibraryName, EntryPoint="CSharp_LineConfig_auth_password_get")]
  public static extern string LineConfig_auth_password_get(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_LineConfig_password_set")]
  public static extern void LineConfig_password_set(HandleRef jarg1, string jarg2);

  [DllImport(LibraryName, EntryPoint="CSharp_LineConfig_password_get")]
  public static extern string LineConfig_password_get(HandleRef jarg1);

  /// <summary>
  /// The remotes and codec lists are set by passing a RemotesVector or StringVector handle, and
  /// read back as a raw pointer that the caller has to wrap.
  /// </summary>
  [DllImport(LibraryName, EntryPoint="CSharp_LineConfig_remotes_set")]
  public static extern void LineConfig_remotes_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport(LibraryName, EntryPoint="CSharp_LineConfig_remotes_get")]
  public static extern IntPtr LineConfig_remotes_get(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_LineConfig_audio_codecs_set")]
  public static extern void LineConfig_audio_codecs_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport(LibraryName, EntryPoint="CSharp_LineConfig_audio_codecs_get")]
  public static extern IntPtr LineConfig_audio_codecs_get(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_LineConfig_ext_audio_codecs_set")]
  public static extern void LineConfig_ext_audio_codecs_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport(LibraryName, EntryPoint="CSharp_LineConfig_ext_audio_codecs_get")]
  public static extern IntPtr LineConfig_ext_audio_codecs_get(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_new_LogSink")]
  public static extern IntPtr new_LogSink();

  [DllImport(LibraryName, EntryPoint="CSharp_delete_LogSink")]
  public static extern void delete_LogSink(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_LogSink_Write")]
  public static extern void LogSink_Write(HandleRef jarg1, int jarg2, string jarg3);

  [DllImport(LibraryName, EntryPoint="CSharp_LogSink_WriteSwigExplicitLogSink")]
  public static extern void LogSink_WriteSwigExplicitLogSink(HandleRef jarg1, int jarg2, string jarg3);

  /// <summary>
  /// The connect entry point takes a single delegate, so Write is the only LogSink method native
  /// code can call back into managed code.
  /// </summary>
  [DllImport(LibraryName, EntryPoint="CSharp_LogSink_director_connect")]
  public static extern void LogSink_director_connect(HandleRef jarg1, LogSink.SwigDelegateLogSink_0 delegate0);

  [DllImport(LibraryName, EntryPoint="CSharp_new_Remote")]
  public static extern IntPtr new_Remote();

  [DllImport(LibraryName, EntryPoint="CSharp_delete_Remote")]
  public static extern void delete_Remote(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_Remote_host_set")]
  public static extern void Remote_host_set(HandleRef jarg1, string jarg2);

  [DllImport(LibraryName, EntryPoint="CSharp_Remote_host_get")]
  public static extern string Remote_host_get(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_Remote_port_set")]
  public static extern void Remote_port_set(HandleRef jarg1, int jarg2);

  [DllImport(LibraryName, EntryPoint="CSharp_Remote_port_get")]
  public static extern int Remote_port_get(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_new_StringVector")]
  public static extern IntPtr new_StringVector();

  [DllImport(LibraryName, EntryPoint="CSharp_delete_StringVector")]
  public static extern void delete_StringVector(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_StringVector_Add")]
  public static extern void StringVector_Add(HandleRef jarg1, string jarg2);

  [DllImport(LibraryName, EntryPoint="CSharp_new_RemotesVector")]
  public static extern IntPtr new_RemotesVector();

  [DllImport(LibraryName, EntryPoint="CSharp_delete_RemotesVector")]
  public static extern void delete_RemotesVector(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_RemotesVector_Add")]
  public static extern void RemotesVector_Add(HandleRef jarg1, HandleRef jarg2);

  [DllImport(LibraryName, EntryPoint="CSharp_delete_DevicesVector")]
  public static extern void delete_DevicesVector(HandleRef jarg1);

  /// <summary>
  /// DevicesVector is read by size and index only, and the int index is passed straight through
  /// with no range check on this side.
  /// </summary>
  [DllImport(LibraryName, EntryPoint="CSharp_DevicesVector_size")]
  public static extern int DevicesVector_size(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_DevicesVector_getitem")]
  public static extern IntPtr DevicesVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport(LibraryName, EntryPoint="CSharp_delete_Device")]
  public static extern void delete_Device(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_Device_guid_get")]
  public static extern string Device_guid_get(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_Device_name_get")]
  public static extern string Device_name_get(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_Device_is_capture_get")]
  public static extern bool Device_is_capture_get(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_delete_Call")]
  public static extern void delete_Call(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_Call_Activate")]
  public static extern void Call_Activate(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_Call_Hold")]
  public static extern void Call_Hold(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_Call_ToggleHold")]
  public static extern void Call_ToggleHold(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_Call_ToggleMute")]
  public static extern void Call_ToggleMute(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_Call_Disconnect")]
  public static extern void Call_Disconnect(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_Call_DivertToVoicemail")]
  public static extern void Call_DivertToVoicemail(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_Call_SendDtmf")]
  public static extern void Call_SendDtmf(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport(LibraryName, EntryPoint="CSharp_Call_Transfer")]
  public static extern void Call_Transfer(HandleRef jarg1, string jarg2);

  [DllImport(LibraryName, EntryPoint="CSharp_Call_AttendantTransfer")]
  public static extern void Call_AttendantTransfer(HandleRef jarg1, HandleRef jarg2);

  [DllImport(LibraryName, EntryPoint="CSharp_Call_GetQualityRating")]
  public static extern int Call_GetQualityRating(HandleRef jarg1);

  /// <summary>
  /// The listener is passed as a HandleRef, and CallListener.getCPtr maps a null listener to a zero
  /// handle.
  /// </summary>
  [DllImport(LibraryName, EntryPoint="CSharp_Call_SetCallListener")]
  public static extern void Call_SetCallListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport(LibraryName, EntryPoint="CSharp_delete_CallState")]
  public static extern void delete_CallState(HandleRef jarg1);

  /// <summary>
  /// The status comes back as an int, which CallState.status casts to CallStatus.
  /// </summary>
  [DllImport(LibraryName, EntryPoint="CSharp_CallState_status_get")]
  public static extern int CallState_status_get(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_CallState_is_recovering_get")]
  public static extern bool CallState_is_recovering_get(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_CallState_is_muted_get")]
  public static extern bool CallState_is_muted_get(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_CallState_is_transferring_get")]
  public static extern bool CallState_is_transferring_get(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_delete_CallInfo")]
  public static extern void delete_CallInfo(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_CallInfo_number_get")]
  public static extern string CallInfo_number_get(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_CallInfo_name_get")]
  public static extern string CallInfo_name_get(HandleRef jarg1);

  /// <summary>
  /// Returns a raw pointer for a SipDialogInfo wrapper; the ownership flag chosen when that wrapper
  /// is built decides whether disposal deletes it.
  /// </summary>
  [DllImport(LibraryName, EntryPoint="CSharp_CallInfo_sip_dialog_info_get")]
  public static extern IntPtr CallInfo_sip_dialog_info_get(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_delete_SipDialogInfo")]
  public static extern void delete_SipDialogInfo(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_SipDialogInfo_call_id_get")]
  public static extern string SipDialogInfo_call_id_get(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_SipDialogInfo_from_tag_get")]
  public static extern string SipDialogInfo_from_tag_get(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_SipDialogInfo_to_tag_get")]
  public static extern string SipDialogInfo_to_tag_get(HandleRef jarg1);

  [DllImport(LibraryName, EntryPoint="CSharp_new_CallListener")]
  public static extern IntPtr new_CallListener();

  [DllImport(LibraryName, EntryPoint="CSharp_delete_CallListener")]
  public static extern void delete_CallListener(HandleRef jarg1);

  /// <summary>
  /// Delegates are marshalled as native function pointers and a null delegate as a null pointer,
  /// which is how native code learns which methods were overridden.
  /// </summary>
  [DllImport(LibraryName, EntryPoint="CSharp_CallListener_director_connect")]
  public static extern void CallListener_director_connect(HandleRef jarg1, CallListener.SwigDelegateCallListener_0 delegate0, CallListener.SwigDelegateCallListener_1 delegate1);

  [DllImport(LibraryName, EntryPoint="CSharp_new_LineListener")]
  public static extern IntPtr new_LineListener();

  [DllImport(LibraryName, EntryPoint="CSharp_delete_LineListener")]
  public static extern void delete_LineListener(HandleRef jarg1);

  /// <summary>
  /// The parameter order fixes which callback is which: delegate0 is OnIncomingCall through
  /// delegate4 for OnReprovisioningRequest, matching the order in which LineListener passes them.
  /// </summary>
  [DllImport(LibraryName, EntryPoint="CSharp_LineListener_director_connect")]
  public static extern void LineListener_director_connect(HandleRef jarg1, LineListener.SwigDelegateLineListener_0 delegate0, LineListener.SwigDelegateLineListener_1 delegate1, LineListener.SwigDelegateLineListener_2 delegate2, LineListener.SwigDelegateLineListener_3 delegate3, LineListener.SwigDelegateLineListener_4 delegate4);

}

}
