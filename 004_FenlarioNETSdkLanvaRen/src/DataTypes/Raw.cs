namespace Fenlario.NET.Sdk.LanvaRen.DataTypes
{
    /// <summary>
    /// Payload given as plain bytes.
    /// </summary>
    public class Raw : PacketData
    {
        private readonly byte[] bytes;

        public Raw(byte[] bytes)
        {
            this.bytes = bytes;
        }

        protected override byte[] Serialize() => bytes;
    }
}
