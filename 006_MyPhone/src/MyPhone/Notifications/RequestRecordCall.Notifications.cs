/*
 * Two protobuf-net requests about recording a call. Both identify the connection by a local
 * connection id and an IsLocal flag. RequestRecordCall adds a folder string.
 * RequestControlCallRecording adds a RecordingAction enum in field 3, which moves its folder
 * string to field 4. The two contracts therefore share names but not every field number, and a
 * Folder value sent to the wrong type would be read as a different field. All scalars use nullable
 * backing with ShouldSerialize and Reset pairs, so only assigned fields are written.
 */
using ProtoBuf;
using System.ComponentModel;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContractAttribute()]
    public class RequestRecordCall : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        /// <summary>
        /// Null until assigned; the getter returns 0 when unset, and
        /// ShouldSerializeLocalConnectionId shows whether the id was supplied.
        /// </summary>
        private int? __pbn__LocalConnectionId;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name = @"LocalConnectionId")]
        public int LocalConnectionId
        {
            get { return __pbn__LocalConnectionId ?? default(int); }
            set { __pbn__LocalConnectionId = value; }
        }
        public bool ShouldSerializeLocalConnectionId() => __pbn__LocalConnectionId != null;
        public void ResetLocalConnectionId() => __pbn__LocalConnectionId = null;
        /// <summary>
        /// Nullable bool, so three states exist internally: unset, true and false. The getter folds
        /// unset into false.
        /// </summary>
        private bool? __pbn__IsLocal;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name = @"IsLocal", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool IsLocal
        {
            get { return __pbn__IsLocal ?? default(bool); }
            set { __pbn__IsLocal = value; }
        }
        public bool ShouldSerializeIsLocal() => __pbn__IsLocal != null;
        public void ResetIsLocal() => __pbn__IsLocal = null;
        /// <summary>
        /// Field 3 in this contract; null and "" both read as empty, but only a non-null value is
        /// written.
        /// </summary>
        private string __pbn__Folder;
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name = @"Folder", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Folder
        {
            get { return __pbn__Folder ?? ""; }
            set { __pbn__Folder = value; }
        }
        public bool ShouldSerializeFolder() => __pbn__Folder != null;
        public void ResetFolder() => __pbn__Folder = null;
    }
    [global::ProtoBuf.ProtoContractAttribute()]
    public class RequestControlCallRecording : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        /// <summary>
        /// Same meaning and field number as in RequestRecordCall, so both requests address a
        /// connection the same way.
        /// </summary>
        private int? __pbn__LocalConnectionId;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name = @"LocalConnectionId")]
        public int LocalConnectionId
        {
            get { return __pbn__LocalConnectionId ?? default(int); }
            set { __pbn__LocalConnectionId = value; }
        }
        public bool ShouldSerializeLocalConnectionId() => __pbn__LocalConnectionId != null;
        public void ResetLocalConnectionId() => __pbn__LocalConnectionId = null;
        /// <summary>
        /// Field 2; unset reads as false and is not sent.
        /// </summary>
        private bool? __pbn__IsLocal;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name = @"IsLocal", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool IsLocal
        {
            get { return __pbn__IsLocal ?? default(bool); }
            set { __pbn__IsLocal = value; }
        }
        public bool ShouldSerializeIsLocal() => __pbn__IsLocal != null;
        public void ResetIsLocal() => __pbn__IsLocal = null;
        /// <summary>
        /// Field 3. When null, the getter returns default(RecordingAction), the enum's zero value,
        /// and nothing is written. Clients that need the receiver to see a specific action should
        /// assign RecAction explicitly.
        /// </summary>
        private MyPhone.Notifications.RecordingAction? __pbn__RecAction;
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name = @"RecAction")]
        [global::System.ComponentModel.DefaultValue(MyPhone.Notifications.RecordingAction.Start)]
        public MyPhone.Notifications.RecordingAction RecAction
        {
            get { return __pbn__RecAction ?? default(MyPhone.Notifications.RecordingAction); }
            set { __pbn__RecAction = value; }
        }
        public bool ShouldSerializeRecAction() => __pbn__RecAction != null;
        public void ResetRecAction() => __pbn__RecAction = null;
        /// <summary>
        /// Field 4 here, not 3 as in RequestRecordCall, because RecAction took field 3.
        /// </summary>
        private string __pbn__Folder;
        [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name = @"Folder", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Folder
        {
            get { return __pbn__Folder ?? ""; }
            set { __pbn__Folder = value; }
        }
        public bool ShouldSerializeFolder() => __pbn__Folder != null;
        public void ResetFolder() => __pbn__Folder = null;
    }
}
