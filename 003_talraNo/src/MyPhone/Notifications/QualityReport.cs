/*
 * Models a per-call quality message as a protobuf-net contract. A required call id, summary and
 * transcoding flag sit beside an optional overall score and up to two nested LegReport
 * sub-messages, one for each party. LegReport holds the per-leg figures: number, user agent,
 * codec, addresses, endpoint type, scores and receive/transmit counters. Each optional scalar uses
 * a nullable backing field with ShouldSerialize and Reset methods, so protobuf-net writes only
 * values that were assigned. The ProtoMember Name values fix the field names used in the contract.
 */
using System.ComponentModel;
using ProtoBuf;

namespace MyPhone.Notifications;

[ProtoContract]
public class QualityReport : IExtensible
{
    /// <summary>
    /// CallID, Summary and Transcoding are required, so they are written on every serialize, even
    /// when they hold 0, false or the enum's zero value.
    /// </summary>
    [ProtoMember(1, IsRequired = true, Name = @"CallID")]
    public int CallID { get; set; }

    [ProtoMember(2, IsRequired = true, Name = @"Summary")]
    public Quality Summary { get; set; }

    /// <summary>
    /// Both party legs are optional reference members. If one is left null it is not written, so a
    /// reader must expect Party1, Party2 or both to be absent.
    /// </summary>
    [ProtoMember(3, IsRequired = false, Name = @"Party1")]
    public LegReport Party1 { get; set; }

    [ProtoMember(4, IsRequired = false, Name = @"Party2")]
    public LegReport Party2 { get; set; }

    [ProtoMember(5, IsRequired = true, Name = @"Transcoding")]
    public bool Transcoding { get; set; }

    [ProtoMember(6, IsRequired = false, Name = @"MOS")]
    public float Mos
    {
        get => __pbn__Mos.GetValueOrDefault();
        set => __pbn__Mos = value;
    }
    /// <summary>
    /// When this is null the getter returns 0f. A real score of 0 and a missing score therefore
    /// read the same, and ShouldSerializeMos is the only way to tell them apart.
    /// </summary>
    private float? __pbn__Mos;
    public bool ShouldSerializeMos() => __pbn__Mos.HasValue;
    public void ResetMos() => __pbn__Mos = null;

    #region IExtensible Members

    /// <summary>
    /// Storage for unknown fields that protobuf-net keeps when it reads this message. It is created
    /// only when GetExtensionObject is called with createIfMissing true.
    /// </summary>
    private IExtension __pbn__extensionData;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
        return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    #endregion

    /// <summary>
    /// A nested message that protobuf-net maps on its own, with field numbers 1 to 18 counted
    /// separately from the outer class. Number, UserAgent and Codec are required and are always
    /// written, even when null or empty is not intended.
    /// </summary>
    [ProtoContract]
    public class LegReport : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Number")]
        public string Number { get; set; }

        [ProtoMember(2, IsRequired = true, Name = @"UserAgent")]
        public string UserAgent { get; set; }

        [ProtoMember(3, IsRequired = false, Name = @"Address")]
        [DefaultValue("")]
        public string Address
        {
            get => __pbn__Address ?? "";
            set => __pbn__Address = value;
        }
        /// <summary>
        /// Null means unset. The getter gives "", nothing is written, and an explicitly assigned ""
        /// is still sent. TunnelAddress follows the same rule.
        /// </summary>
        private string __pbn__Address;
        public bool ShouldSerializeAddress() => __pbn__Address != null;
        public void ResetAddress() => __pbn__Address = null;

        [ProtoMember(4, IsRequired = false, Name = @"Type")]
        [DefaultValue(MSEndpointType.Local)]
        public MSEndpointType Type
        {
            // Unlike the other nullable members, this getter passes MSEndpointType.Local as the
            // fallback, which matches the DefaultValue attribute. An unset Type reads as Local but
            // is not serialized until it is assigned. An explicit Local, by contrast, is written.
            get => __pbn__Type.GetValueOrDefault(MSEndpointType.Local);
            set => __pbn__Type = value;
        }
        private MSEndpointType? __pbn__Type;
        public bool ShouldSerializeType() => __pbn__Type.HasValue;
        public void ResetType() => __pbn__Type = null;

        [ProtoMember(5, IsRequired = true, Name = @"Codec")]
        public string Codec { get; set; }

        [ProtoMember(6, IsRequired = false, Name = @"MOSFromPBX")]
        public float MOSFromPBX
        {
            get => __pbn__MOSFromPBX.GetValueOrDefault();
            set => __pbn__MOSFromPBX = value;
        }
        /// <summary>
        /// MOSFromPBX and MOSToPBX are separate optional floats, fields 6 and 11. Either can be
        /// present without the other, and an unset one reads as 0f.
        /// </summary>
        private float? __pbn__MOSFromPBX;
        public bool ShouldSerializeMOSFromPBX() => __pbn__MOSFromPBX.HasValue;
        public void ResetMOSFromPBX() => __pbn__MOSFromPBX = null;

        [ProtoMember(7, IsRequired = false, Name = @"RTT")]
        public float Rtt
        {
            get => __pbn__Rtt.GetValueOrDefault();
            set => __pbn__Rtt = value;
        }
        /// <summary>
        /// Rtt, RxJitter and RxLost are floats, whereas RxPackets is an int. Each one is omitted
        /// until assigned and reads as zero until then.
        /// </summary>
        private float? __pbn__Rtt;
        public bool ShouldSerializeRtt() => __pbn__Rtt.HasValue;
        public void ResetRtt() => __pbn__Rtt = null;

        [ProtoMember(8, IsRequired = false, Name = @"RxJitter")]
        public float RxJitter
        {
            get => __pbn__RxJitter.GetValueOrDefault();
            set => __pbn__RxJitter = value;
        }
        private float? __pbn__RxJitter;
        public bool ShouldSerializeRxJitter() => __pbn__RxJitter.HasValue;
        public void ResetRxJitter() => __pbn__RxJitter = null;

        [ProtoMember(9, IsRequired = false, Name = @"RxLost")]
        public float RxLost
        {
            get => __pbn__RxLost.GetValueOrDefault();
            set => __pbn__RxLost = value;
        }
        private float? __pbn__RxLost;
        public bool ShouldSerializeRxLost() => __pbn__RxLost.HasValue;
        public void ResetRxLost() => __pbn__RxLost = null;

        [ProtoMember(10, IsRequired = false, Name = @"RxPackets")]
        public int RxPackets
        {
            get => __pbn__RxPackets.GetValueOrDefault();
            set => __pbn__RxPackets = value;
        }
        /// <summary>
        /// The Rx* and Tx* counters are independent. For example, a leg with RxPackets = 500 set
        /// and TxPackets never set serializes only field 10, and TxPackets reads back as 0.
        /// </summary>
        private int? __pbn__RxPackets;
        public bool ShouldSerializeRxPackets() => __pbn__RxPackets.HasValue;
        public void ResetRxPackets() => __pbn__RxPackets = null;

        [ProtoMember(11, IsRequired = false, Name = @"MOSToPBX")]
        public float MOSToPBX
        {
            get => __pbn__MOSToPBX.GetValueOrDefault();
            set => __pbn__MOSToPBX = value;
        }
        private float? __pbn__MOSToPBX;
        public bool ShouldSerializeMOSToPBX() => __pbn__MOSToPBX.HasValue;
        public void ResetMOSToPBX() => __pbn__MOSToPBX = null;

        [ProtoMember(12, IsRequired = false, Name = @"TxJitter")]
        public float TxJitter
        {
            get => __pbn__TxJitter.GetValueOrDefault();
            set => __pbn__TxJitter = value;
        }
        private float? __pbn__TxJitter;
        public bool ShouldSerializeTxJitter() => __pbn__TxJitter.HasValue;
        public void ResetTxJitter() => __pbn__TxJitter = null;

        [ProtoMember(13, IsRequired = false, Name = @"TxLost")]
        public float TxLost
        {
            get => __pbn__TxLost.GetValueOrDefault();
            set => __pbn__TxLost = value;
        }
        private float? __pbn__TxLost;
        public bool ShouldSerializeTxLost() => __pbn__TxLost.HasValue;
        public void ResetTxLost() => __pbn__TxLost = null;

        [ProtoMember(14, IsRequired = false, Name = @"TxPackets")]
        public int TxPackets
        {
            get => __pbn__TxPackets.GetValueOrDefault();
            set => __pbn__TxPackets = value;
        }
        private int? __pbn__TxPackets;
        public bool ShouldSerializeTxPackets() => __pbn__TxPackets.HasValue;
        public void ResetTxPackets() => __pbn__TxPackets = null;

        [ProtoMember(15, IsRequired = false, Name = @"TxBursts")]
        public int TxBursts
        {
            get => __pbn__TxBursts.GetValueOrDefault();
            set => __pbn__TxBursts = value;
        }
        /// <summary>
        /// TxBursts, TxBurstLen and Duration are optional ints with the same null-means-absent
        /// rule. Calling ResetX removes a value that was set earlier from the next serialize.
        /// </summary>
        private int? __pbn__TxBursts;
        public bool ShouldSerializeTxBursts() => __pbn__TxBursts.HasValue;
        public void ResetTxBursts() => __pbn__TxBursts = null;

        [ProtoMember(16, IsRequired = false, Name = @"TxBurstLen")]
        public int TxBurstLen
        {
            get => __pbn__TxBurstLen.GetValueOrDefault();
            set => __pbn__TxBurstLen = value;
        }
        private int? __pbn__TxBurstLen;
        public bool ShouldSerializeTxBurstLen() => __pbn__TxBurstLen.HasValue;
        public void ResetTxBurstLen() => __pbn__TxBurstLen = null;

        [ProtoMember(17, IsRequired = false, Name = @"Duration")]
        public int Duration
        {
            get => __pbn__Duration.GetValueOrDefault();
            set => __pbn__Duration = value;
        }
        private int? __pbn__Duration;
        public bool ShouldSerializeDuration() => __pbn__Duration.HasValue;
        public void ResetDuration() => __pbn__Duration = null;

        [ProtoMember(18, IsRequired = false, Name = @"TunnelAddress")]
        [DefaultValue("")]
        public string TunnelAddress
        {
            get => __pbn__TunnelAddress ?? "";
            set => __pbn__TunnelAddress = value;
        }
        private string __pbn__TunnelAddress;
        public bool ShouldSerializeTunnelAddress() => __pbn__TunnelAddress != null;
        public void ResetTunnelAddress() => __pbn__TunnelAddress = null;

        #region IExtensible Members

        /// <summary>
        /// Holds this leg's own unknown wire fields, kept separate from the outer QualityReport's
        /// extension data.
        /// </summary>
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        #endregion
    }
}
