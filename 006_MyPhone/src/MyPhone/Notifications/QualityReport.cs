/*
 * Models a call quality report as protobuf-net messages. The outer QualityReport holds a call id,
 * a summary grade, a transcoding flag, an overall Mos figure and up to two LegReport sub-messages,
 * one per party. Each LegReport holds one leg's number, user agent, addresses, endpoint type,
 * codec and its receive and transmit statistics. Every scalar and string member keeps a nullable
 * backing field, returns a fallback when unset, exposes ShouldSerialize* so protobuf-net writes
 * the field only after it was assigned, and offers Reset* to clear it. Both classes keep unknown
 * fields in an extension object.
 */
using System;
using System.ComponentModel;

// Ignore Spelling: MOS RTT
#pragma warning disable CS8618
namespace MyPhone.Notifications {
    [global::ProtoBuf.ProtoContract()]
    public class QualityReport : global::ProtoBuf.IExtensible {
        /// <summary>
        /// CallID reads 0 when unset; ShouldSerializeCallID shows whether a 0 was actually sent.
        /// </summary>
        private int? __pbn__CallID;
        [global::ProtoBuf.ProtoMember(1)]
        public int CallID { get => __pbn__CallID ?? default;
            set => __pbn__CallID = value; }
        public bool ShouldSerializeCallID() => __pbn__CallID != null;
        public void ResetCallID() => __pbn__CallID = null;

        /// <summary>
        /// An unset Summary reads as Quality.UnknownQuality, the value named in the DefaultValue
        /// attribute, so a report lacking field 2 looks like one that sent UnknownQuality unless
        /// ShouldSerializeSummary is checked.
        /// </summary>
        private Quality? __pbn__Summary;
        [global::ProtoBuf.ProtoMember(2)]
        [global::System.ComponentModel.DefaultValue(Quality.UnknownQuality)]
        public Quality Summary { get => __pbn__Summary ?? Quality.UnknownQuality;
            set => __pbn__Summary = value; }
        public bool ShouldSerializeSummary() => __pbn__Summary != null;
        public void ResetSummary() => __pbn__Summary = null;

        /// <summary>
        /// Both legs are nullable sub-messages with no presence helpers; null means the leg is
        /// absent, and consumers have to test each one before reading its statistics.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3)]
        public LegReport? Party1 { get; set; }

        [global::ProtoBuf.ProtoMember(4)]
        public LegReport? Party2 { get; set; }

        private bool? __pbn__Transcoding;
        [global::ProtoBuf.ProtoMember(5)]
        public bool Transcoding { get => __pbn__Transcoding ?? default;
            set => __pbn__Transcoding = value; }
        public bool ShouldSerializeTranscoding() => __pbn__Transcoding != null;
        public void ResetTranscoding() => __pbn__Transcoding = null;

        /// <summary>
        /// Float members fall back to 0F when unset, so a measured value of exactly 0 and a missing
        /// one read the same; ShouldSerializeMos tells them apart. Field 6 is named MOS in the
        /// schema, while the property is Mos.
        /// </summary>
        private float? __pbn__Mos;
        [global::ProtoBuf.ProtoMember(6, Name = @"MOS")]
        public float Mos { get => __pbn__Mos ?? 0F;
            set => __pbn__Mos = value; }
        public bool ShouldSerializeMos() => __pbn__Mos != null;
        public void ResetMos() => __pbn__Mos = null;

        private global::ProtoBuf.IExtension __pbn__extensionData = null;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Nested inside QualityReport, so outside code names it QualityReport.LegReport; its field
        /// numbering starts again at 1, and it has its own extension store.
        /// </summary>
        [global::ProtoBuf.ProtoContract()]
        public class LegReport : global::ProtoBuf.IExtensible {
            private string __pbn__Number;
            [global::ProtoBuf.ProtoMember(1)]
            [global::System.ComponentModel.DefaultValue("")]
            public string Number { get => __pbn__Number ?? ""; set => __pbn__Number = value; }
            public bool ShouldSerializeNumber() => __pbn__Number != null;
            public void ResetNumber() => __pbn__Number = null;

            private string __pbn__UserAgent;
            [global::ProtoBuf.ProtoMember(2)]
            [global::System.ComponentModel.DefaultValue("")]
            public string UserAgent { get => __pbn__UserAgent ?? ""; set => __pbn__UserAgent = value; }
            public bool ShouldSerializeUserAgent() => __pbn__UserAgent != null;
            public void ResetUserAgent() => __pbn__UserAgent = null;

            private string __pbn__Address;
            [global::ProtoBuf.ProtoMember(3)]
            [global::System.ComponentModel.DefaultValue("")]
            public string Address { get => __pbn__Address ?? ""; set => __pbn__Address = value; }
            public bool ShouldSerializeAddress() => __pbn__Address != null;
            public void ResetAddress() => __pbn__Address = null;

            /// <summary>
            /// Unset reads as MSEndpointType.Local, matching the DefaultValue attribute; ResetType
            /// returns it to that reading and drops field 4.
            /// </summary>
            private MSEndpointType? __pbn__Type;
            [global::ProtoBuf.ProtoMember(4)]
            [global::System.ComponentModel.DefaultValue(MSEndpointType.Local)]
            public MSEndpointType Type { get => __pbn__Type ?? MSEndpointType.Local;
                set => __pbn__Type = value; }
            public bool ShouldSerializeType() => __pbn__Type != null;
            public void ResetType() => __pbn__Type = null;

            private string __pbn__Codec;
            [global::ProtoBuf.ProtoMember(5)]
            [global::System.ComponentModel.DefaultValue("")]
            public string Codec { get => __pbn__Codec ?? ""; set => __pbn__Codec = value; }
            public bool ShouldSerializeCodec() => __pbn__Codec != null;
            public void ResetCodec() => __pbn__Codec = null;

            /// <summary>
            /// MOSFromPBX (field 6) and MOSToPBX (field 11) are kept as separate values. Neither
            /// setter checks its range, so any float, including a negative value or NaN, is stored
            /// as given.
            /// </summary>
            private float? __pbn__MOSFromPBX;
            [global::ProtoBuf.ProtoMember(6)]
            public float MOSFromPBX { get => __pbn__MOSFromPBX ?? 0F;
                set => __pbn__MOSFromPBX = value; }
            public bool ShouldSerializeMOSFromPBX() => __pbn__MOSFromPBX != null;
            public void ResetMOSFromPBX() => __pbn__MOSFromPBX = null;

            /// <summary>
            /// Field 7 is named RTT in the schema, while the property is spelled Rtt; the contract
            /// records no unit for it or for the jitter values.
            /// </summary>
            private float? __pbn__Rtt;
            [global::ProtoBuf.ProtoMember(7, Name = @"RTT")]
            public float Rtt { get => __pbn__Rtt ?? 0F;
                set => __pbn__Rtt = value; }
            public bool ShouldSerializeRtt() => __pbn__Rtt != null;
            public void ResetRtt() => __pbn__Rtt = null;

            /// <summary>
            /// The receive group (RxJitter, RxLost, RxPackets) takes fields 8 to 10, while the
            /// transmit group (TxJitter, TxLost, TxPackets, TxBursts, TxBurstLen) takes 12 to 16.
            /// Only the transmit side has burst counts.
            /// </summary>
            private float? __pbn__RxJitter;
            [global::ProtoBuf.ProtoMember(8)]
            public float RxJitter { get => __pbn__RxJitter ?? 0F;
                set => __pbn__RxJitter = value; }
            public bool ShouldSerializeRxJitter() => __pbn__RxJitter != null;
            public void ResetRxJitter() => __pbn__RxJitter = null;

            /// <summary>
            /// RxLost and TxLost are floats while the packet counts are ints, so a lost value can
            /// hold a fraction; this class does no conversion between them.
            /// </summary>
            private float? __pbn__RxLost;
            [global::ProtoBuf.ProtoMember(9)]
            public float RxLost { get => __pbn__RxLost ?? 0F;
                set => __pbn__RxLost = value; }
            public bool ShouldSerializeRxLost() => __pbn__RxLost != null;
            public void ResetRxLost() => __pbn__RxLost = null;

            private int? __pbn__RxPackets;
            [global::ProtoBuf.ProtoMember(10)]
            public int RxPackets { get => __pbn__RxPackets ?? default;
                set => __pbn__RxPackets = value; }
            public bool ShouldSerializeRxPackets() => __pbn__RxPackets != null;
            public void ResetRxPackets() => __pbn__RxPackets = null;

            private float? __pbn__MOSToPBX;
            [global::ProtoBuf.ProtoMember(11)]
            public float MOSToPBX { get => __pbn__MOSToPBX ?? 0F;
                set => __pbn__MOSToPBX = value; }
            public bool ShouldSerializeMOSToPBX() => __pbn__MOSToPBX != null;
            public void ResetMOSToPBX() => __pbn__MOSToPBX = null;

            private float? __pbn__TxJitter;
            [global::ProtoBuf.ProtoMember(12)]
            public float TxJitter { get => __pbn__TxJitter ?? 0F;
                set => __pbn__TxJitter = value; }
            public bool ShouldSerializeTxJitter() => __pbn__TxJitter != null;
            public void ResetTxJitter() => __pbn__TxJitter = null;

            private float? __pbn__TxLost;
            [global::ProtoBuf.ProtoMember(13)]
            public float TxLost { get => __pbn__TxLost ?? 0F;
                set => __pbn__TxLost = value; }
            public bool ShouldSerializeTxLost() => __pbn__TxLost != null;
            public void ResetTxLost() => __pbn__TxLost = null;

            private int? __pbn__TxPackets;
            [global::ProtoBuf.ProtoMember(14)]
            public int TxPackets { get => __pbn__TxPackets ?? default;
                set => __pbn__TxPackets = value; }
            public bool ShouldSerializeTxPackets() => __pbn__TxPackets != null;
            public void ResetTxPackets() => __pbn__TxPackets = null;

            /// <summary>
            /// TxBursts and TxBurstLen read 0 when unset, which can't be told from a report of no
            /// bursts without ShouldSerializeTxBursts and ShouldSerializeTxBurstLen.
            /// </summary>
            private int? __pbn__TxBursts;
            [global::ProtoBuf.ProtoMember(15)]
            public int TxBursts { get => __pbn__TxBursts ?? default;
                set => __pbn__TxBursts = value; }
            public bool ShouldSerializeTxBursts() => __pbn__TxBursts != null;
            public void ResetTxBursts() => __pbn__TxBursts = null;

            private int? __pbn__TxBurstLen;
            [global::ProtoBuf.ProtoMember(16)]
            public int TxBurstLen { get => __pbn__TxBurstLen ?? default;
                set => __pbn__TxBurstLen = value; }
            public bool ShouldSerializeTxBurstLen() => __pbn__TxBurstLen != null;
            public void ResetTxBurstLen() => __pbn__TxBurstLen = null;

            /// <summary>
            /// Duration is a plain int whose unit the contract doesn't state; unset reads 0.
            /// </summary>
            private int? __pbn__Duration;
            [global::ProtoBuf.ProtoMember(17)]
            public int Duration { get => __pbn__Duration ?? default;
                set => __pbn__Duration = value; }
            public bool ShouldSerializeDuration() => __pbn__Duration != null;
            public void ResetDuration() => __pbn__Duration = null;

            /// <summary>
            /// Kept as a string separate from Address. An assigned empty TunnelAddress is still
            /// written, while one left null is skipped.
            /// </summary>
            private string __pbn__TunnelAddress;
            [global::ProtoBuf.ProtoMember(18)]
            [global::System.ComponentModel.DefaultValue("")]
            public string TunnelAddress { get => __pbn__TunnelAddress ?? ""; set => __pbn__TunnelAddress = value; }
            public bool ShouldSerializeTunnelAddress() => __pbn__TunnelAddress != null;
            public void ResetTunnelAddress() => __pbn__TunnelAddress = null;

            /// <summary>
            /// Separate from the outer report's store, so unknown fields inside a leg stay with
            /// that leg when it is written back.
            /// </summary>
            private global::ProtoBuf.IExtension __pbn__extensionData = null;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
