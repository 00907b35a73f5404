/*
 * Turns a stored chat message into display text according to its message type: ordinary messages
 * pass through, system events map to localized resource strings, and participant or call events
 * get a name filled in. That name comes from the parameter when the parameter holds a space;
 * otherwise it is cut out of the message text around a fixed delimiter. Types without a mapping
 * are logged as warnings and shown unchanged.
 */
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Util;
using Serilog;

namespace _talraNo.Data.Chats
{
    public class ChatMessageTranslatorServiceImpl : IChatMessageTranslatorService
    {
        /// <summary>
        /// The delimiters keep their surrounding spaces, so splitting on them strips those spaces
        /// from the extracted name.
        /// </summary>
        const string REMOVED_DELIMETER = " removed ";
        const string ADD_DELIMETER = " added ";
        const string STARTED_DELIMETER = " started ";
        private readonly ILocalizationService _localizationService;
        private readonly ILogger _logger;

        public ChatMessageTranslatorServiceImpl(ILocalizationService localizationService, ILoggerFactory loggerFactory)
        {
            _localizationService = localizationService;
            _logger = loggerFactory.Get<ChatMessageTranslatorServiceImpl>();
        }

        public string TranslateMessage(MessageType messageType, string message, string parameter)
        {
            return messageType switch
            {
                MessageType.Normal => message,
                MessageType.PersonInDnd => _localizationService.GetString("t_ChatMessagePersonInDnd/Text"),
                MessageType.MessageTooLong => _localizationService.GetString("t_ChatMessageMessageTooLong/Text"),
                MessageType.ClosedByProvider => _localizationService.GetString("t_ChatMessageClosedByProvider/Text"),
                MessageType.Closed => _localizationService.GetString("t_ChatMessageClosed/Text"),
                MessageType.AutoClosed => _localizationService.GetString("t_ChatMessageAutoClosed/Text"),
                MessageType.Blocked => _localizationService.GetString("t_ChatMessageBlocked/Text"),
                MessageType.NumberBlocked => string.IsNullOrEmpty(parameter) ? message : _localizationService.GetString("t_NumberBlockedChatMessage/Text", parameter),
                MessageType.NumberUnblocked => string.IsNullOrEmpty(parameter) ? message : _localizationService.GetString("t_NumberUnblockedChatMessage/Text", parameter),
                MessageType.Dealt => _localizationService.GetString("t_ChatMessageDealt/Text"),
                MessageType.Taken => _localizationService.GetString("t_ChatMessageTaken/Text"),
                MessageType.Muted => _localizationService.GetString("t_ChatMessageMuted/Text"),
                MessageType.Transferred => string.IsNullOrEmpty(parameter) ? _localizationService.GetString("t_ChatMessageTransferred/Text") : _localizationService.GetString("t_ChatMessageTransferredWithParams/Text", parameter),
                MessageType.ParticipantAdded => _localizationService.GetString("t_ChatParticipantAdded/Text", GetMessageParameter(message, ADD_DELIMETER, parameter)),
                MessageType.ParticipantRemoved => _localizationService.GetString("t_ChatParticipantRemoved/Text", GetMessageParameter(message, REMOVED_DELIMETER, parameter)),
                MessageType.CallInitiated => _localizationService.GetString("t_ConversationStartedByCall/Text", GetMessageParameter(message, STARTED_DELIMETER, parameter, 0)),
                _ => UntranslatedMessageType(messageType, message),
            };
        }

        private string UntranslatedMessageType(MessageType messageType, string message)
        {
            _logger.Warning("Translation for the {MessageType} is not defined", messageType);
            return message;
        }

        static string GetMessageParameter(string message, string delimiter, string parameter, int position = 1)
        {
            // A parameter containing a space is taken as complete. A null, empty or single-word
            // parameter makes the name come from the message instead.
            if(parameter?.Contains(' ') == true)
                return parameter;
            else
                return GetParameterFromMessage(message, delimiter, position);
        }

        static string GetParameterFromMessage(string message, string delimiter, int position)
        {
            var textArr = message.Split(delimiter);
            // Exactly two parts means the delimiter occurred once, so "X added Y" splits into "X"
            // and "Y". No occurrence or several occurrences give an empty string.
            if(textArr?.Length == 2)
                return textArr[position];
            return string.Empty;
        }
    }

}
