/*
 * Models each kind of phone key slot as a nested immutable record sharing this interface, which
 * exposes the slot position and a fixed numeric type code per kind, numbered 0 through 6, with -1
 * for an empty slot.
 */
namespace _talraNo.Data.Shell.BLF;

public interface IBlf
{
    int PositionIdx { get; }
    /// <summary>
    /// Each record sets TypeId with a property initializer rather than a constructor parameter, so
    /// it cannot be changed when creating an instance.
    /// </summary>
    int TypeId { get; }
    public record Blf(int PositionIdx, string Number, string FirstName, string LastName, string Profile) : IBlf
    {
        public int TypeId { get; } = 0;
    }
    public record SpeedDial(int PositionIdx, string Number, string FirstName, string LastName) : IBlf{
        public int TypeId { get; } = 1;
    }
    
    public record CustomSpeedDial(int PositionIdx, string Number, string FirstName, string LastName) : IBlf
    {
        public int TypeId { get; } = 2;
    }
    public record SharedParkingBlf(int PositionIdx, string ParkingNumber) : IBlf
    {
        public int TypeId { get; } = 3;
    }
    /// <summary>
    /// The positional parameter isLoggedIn becomes a property with that exact lowercase name.
    /// </summary>
    public record AgentQueueLogin(int PositionIdx, bool isLoggedIn) : IBlf
    {
        public int TypeId { get; } = 4;
    }
    
    public record FwStatusChange(int PositionIdx, FwProfiles.FwProfileType DesiredFwStatus) : IBlf
    {
        public int TypeId { get; } = 5;
    }
    
    public record Line(int PositionIdx) : IBlf
    {
        public int TypeId { get; } = 6;
    }
    
    /// <summary>
    /// The -1 code lies outside the 0–6 range used by the other kinds.
    /// </summary>
    public record Empty(int PositionIdx) : IBlf
    {
        public int TypeId { get; } = -1;
    }
}
