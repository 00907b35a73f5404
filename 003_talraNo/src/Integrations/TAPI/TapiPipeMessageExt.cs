/*
 * Adds the two call parties to a pipe message under fixed keys and returns the same message for
 * chaining.
 */
namespace _talraNo.Integrations.TAPI
{
    static class TapiPipeMessageExt
    {
        public static TapiPipeMessage SetPartiesInfo(this TapiPipeMessage message, string? originatorNumber, string? originatorName, string? calledNumber, string? calledName)
        {
            // Null leaves an existing entry alone, while an empty string overwrites it and is
            // written as a bare key.
            if (originatorNumber != null)
            {
                message["originator"] = originatorNumber;
            }

            if (originatorName != null)
            {
                message["originator_name"] = originatorName;
            }

            if (calledNumber != null)
            {
                message["called_number"] = calledNumber;
            }

            if (calledName != null)
            {
                message["called_name"] = calledName;
            }

            return message;
        }
    }
}
