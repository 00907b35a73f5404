/*
 * Immutable record pairing a queue Statistic with an integer Id.
 */
using _talraNo.Data.Network.MyPhone.State.Queues;

namespace _talraNo.Data.Panel;

internal sealed record QStatisticRecord(Statistic Statistic, int Id);
