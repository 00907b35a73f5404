/*
 * Runs the thread assertion and then detaches a COM event handler. Any exception from the removal
 * goes to the error callback instead of propagating.
 */
using System;

namespace _talraNo.Headsets.Plantronics
{
    public static class PlantronicsExtensions
    {
        public static void TryRemoveComHandler(Action remove, Action<Exception> error, Action assert)
        {
            assert();
            try
            {
                remove();
            }
            catch (Exception e)
            {
                error(e);
            }
        }
    }
}
