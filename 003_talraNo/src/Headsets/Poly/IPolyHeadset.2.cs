namespace _talraNo.Headsets.Poly
{
    /// <summary>
    /// One headset plus call state commands and mute.
    /// </summary>
    public interface IPolyHeadset
    {
        PolyDevice Headset { get; }
        void Execute(PolyCommand command);
        void SetMute(bool isMuted);
    }
}
