namespace TELTATRO.Communication.Core.Enums;

public enum CommunicationChannelType
{
    Email,

    SMS,
}
