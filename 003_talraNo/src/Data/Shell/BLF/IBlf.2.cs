/*
 * Models the kinds of entry a position can hold as records nested in one interface, each carrying
 * its PositionIdx and its own payload. Every record reports a fixed TypeId, so code holding an
 * IBlf can tell the kinds apart by number: 0 through 6 for the filled kinds and -1 for Empty.
 */
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Queues;

namespace _talraNo.Data.Shell.BLF;

public interface IBlf
{
    int PositionIdx { get; }
    /// <summary>
    /// TypeId is fixed for each record kind and never depends on the record's values.
    /// </summary>
    int TypeId { get; }
    public record Blf
        (int PositionIdx, string Number, string FirstName, string LastName, string Profile) : IBlf
    {
        public int TypeId
        {
            get
            {
                return 0;
            }
        }
    }

    public record SpeedDial
        (int PositionIdx, string Number, string FirstName, string LastName) : IBlf
    {
        public int TypeId
        {
            get
            {
                return 1;
            }
        }
    }

    public record CustomSpeedDial
        (int PositionIdx, string Number, string FirstName, string LastName) : IBlf
    {
        public int TypeId
        {
            get
            {
                return 2;
            }
        }
    }

    public record SharedParkingBlf
        (int PositionIdx, string ParkingNumber) : IBlf
    {
        public int TypeId
        {
            get
            {
                return 3;
            }
        }
    }

    public record AgentQueueLogin
        (int PositionIdx, QueueLoginStatus DesiredLoginStatus) : IBlf
    {
        /// <summary>
        /// True only for LoggedIn; any other QueueLoginStatus value counts as not logged in.
        /// </summary>
        public bool isLoggedIn => DesiredLoginStatus == QueueLoginStatus.LoggedIn;

        public int TypeId
        {
            get
            {
                return 4;
            }
        }
    }

    public record FwStatusChange
        (int PositionIdx, FwProfileType DesiredFwStatus) : IBlf
    {
        public int TypeId
        {
            get
            {
                return 5;
            }
        }
    }

    public record Line
        (int PositionIdx) : IBlf
    {
        public int TypeId
        {
            get
            {
                return 6;
            }
        }
    }

    /// <summary>
    /// Empty still carries PositionIdx, so an unused position keeps its index; its TypeId of -1
    /// lies outside the 0 to 6 range of the other kinds.
    /// </summary>
    public record Empty
        (int PositionIdx) : IBlf
    {
        public int TypeId
        {
            get
            {
                return -1;
            }
        }
    }
}
