/*
 * Enumerations for chat provider kinds and the directories chats are listed in.
 */
namespace _talraNo.Data.Chats;

public enum ChatProviderType 
{ 
    Unknown, 
    Sms
}      
      
public enum ChatDirectoryType 
{ 
    Recent, 
    Archived, 
    Queue 
}
