/*
 * Describes one file attached to a chat message as a protobuf message with eleven numbered fields,
 * from name and link through transfer state, size, dimensions, kind, format and duration. Each
 * optional field is kept in a nullable backing member, so an unset field can be told apart from
 * one set to its default. protobuf-net calls ShouldSerializeX while writing and skips any field
 * whose backing member is null. Fields it does not recognise on read are kept in the extension
 * store and written back out.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public class ChatFile : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Stays null until protobuf-net asks for it with createIfMissing true, then holds unknown
        /// fields for the round trip.
        /// </summary>
        private global::ProtoBuf.IExtension __pbn__extensionData;
        /// <summary>
        /// Delegates to Extensible.GetExtensionObject, which creates the store only when
        /// createIfMissing is true.
        /// </summary>
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        private string __pbn__FileName;
        /// <summary>
        /// When the backing member is null the getter returns "" and tag 1 is skipped. Assigning ""
        /// still counts as set, so an empty name is written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue("")]
        public string FileName
        {
            get => __pbn__FileName ?? "";
            set => __pbn__FileName = value;
        }
        public bool ShouldSerializeFileName() => __pbn__FileName != null;
        public void ResetFileName() => __pbn__FileName = null;

        private string __pbn__FileLink;
        [global::ProtoBuf.ProtoMember(2)]
        [global::System.ComponentModel.DefaultValue("")]
        public string FileLink
        {
            get => __pbn__FileLink ?? "";
            set => __pbn__FileLink = value;
        }
        public bool ShouldSerializeFileLink() => __pbn__FileLink != null;
        public void ResetFileLink() => __pbn__FileLink = null;

        private ChatFileState? __pbn__FileState;
        /// <summary>
        /// Example: a fresh instance reads CFUploading and ShouldSerializeFileState is false. After
        /// FileState = CFUploading it reads the same, but tag 3 is now written. ResetFileState
        /// makes it unwritten again.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3)]
        [global::System.ComponentModel.DefaultValue(ChatFileState.CFUploading)]
        public ChatFileState FileState
        {
            get => __pbn__FileState ?? ChatFileState.CFUploading;
            set => __pbn__FileState = value;
        }
        public bool ShouldSerializeFileState() => __pbn__FileState != null;
        public void ResetFileState() => __pbn__FileState = null;

        private float? __pbn__Progress;
        /// <summary>
        /// Has no DefaultValue attribute and reads 0 when unset. Setting 0.5 writes tag 4;
        /// ResetProgress drops it again.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4)]
        public float Progress
        {
            get => __pbn__Progress ?? default;
            set => __pbn__Progress = value;
        }
        public bool ShouldSerializeProgress() => __pbn__Progress != null;
        public void ResetProgress() => __pbn__Progress = null;

        private bool? __pbn__HasPreview;
        [global::ProtoBuf.ProtoMember(5)]
        public bool HasPreview
        {
            get => __pbn__HasPreview ?? default;
            set => __pbn__HasPreview = value;
        }
        public bool ShouldSerializeHasPreview() => __pbn__HasPreview != null;
        public void ResetHasPreview() => __pbn__HasPreview = null;

        private ulong? __pbn__FileSize;
        /// <summary>
        /// Unset reads 0, the same as an empty file. Only ShouldSerializeFileSize tells the two
        /// apart.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6)]
        public ulong FileSize
        {
            get => __pbn__FileSize ?? default;
            set => __pbn__FileSize = value;
        }
        public bool ShouldSerializeFileSize() => __pbn__FileSize != null;
        public void ResetFileSize() => __pbn__FileSize = null;

        private int? __pbn__Width;
        /// <summary>
        /// Width and Height have no range check, and an unset dimension reads 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7)]
        public int Width
        {
            get => __pbn__Width ?? default;
            set => __pbn__Width = value;
        }
        public bool ShouldSerializeWidth() => __pbn__Width != null;
        public void ResetWidth() => __pbn__Width = null;

        private int? __pbn__Height;
        [global::ProtoBuf.ProtoMember(8)]
        public int Height
        {
            get => __pbn__Height ?? default;
            set => __pbn__Height = value;
        }
        public bool ShouldSerializeHeight() => __pbn__Height != null;
        public void ResetHeight() => __pbn__Height = null;

        private FileType? __pbn__Type;
        [global::ProtoBuf.ProtoMember(9)]
        [global::System.ComponentModel.DefaultValue(FileType.FTUknown)]
        public FileType Type
        {
            get => __pbn__Type ?? FileType.FTUknown;
            set => __pbn__Type = value;
        }
        public bool ShouldSerializeType() => __pbn__Type != null;
        public void ResetType() => __pbn__Type = null;

        private string __pbn__Format;
        [global::ProtoBuf.ProtoMember(10)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Format
        {
            get => __pbn__Format ?? "";
            set => __pbn__Format = value;
        }
        public bool ShouldSerializeFormat() => __pbn__Format != null;
        public void ResetFormat() => __pbn__Format = null;

        private int? __pbn__DurationMs;
        /// <summary>
        /// An unset duration reads 0 ms, so check ShouldSerializeDurationMs before treating it as a
        /// real zero.
        /// </summary>
        [global::ProtoBuf.ProtoMember(11)]
        public int DurationMs
        {
            get => __pbn__DurationMs ?? default;
            set => __pbn__DurationMs = value;
        }
        public bool ShouldSerializeDurationMs() => __pbn__DurationMs != null;
        public void ResetDurationMs() => __pbn__DurationMs = null;

    }

}
