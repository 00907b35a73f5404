using System.Collections.Concurrent;

namespace _talraNo.Data.Util
{
    public static class IdGenerator
    {
        /// <summary>
        /// There is one counter per type argument, shared across the whole process.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, int> _idCounters = new();

        public static int GetNextId<TInterface>()
        {
            var generatorType = typeof(TInterface);

            // Returns incremented value of type {idCounter}
            return _idCounters.AddOrUpdate(generatorType, 0, (_, oldValue) => ++oldValue);
        }
    }
}
