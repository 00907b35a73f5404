/*
 * Modes choose which calls the panel lists: all, every queue's, one queue by id, or none, with
 * shared instances for the first three.
 */
namespace _talraNo.Data.Panel;

public interface IMode
{
  public static readonly IMode All = new AllCalls();
  public static readonly IMode.AllQueueCalls AllQueues = new AllQueueCalls();
  public static readonly IMode.NoCalls Empty = new NoCalls();

  public sealed record AllCalls : IMode;

  public sealed record NoCalls : IMode;

  public sealed record AllQueueCalls : IMode;

  public sealed record QueueCalls(int QueueId) : IMode;
}
