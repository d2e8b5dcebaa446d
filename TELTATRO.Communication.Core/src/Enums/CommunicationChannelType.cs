/*
 * The two channels a message can use: email and SMS.
 */
namespace TELTATRO.Communication.Core.Enums;

public enum CommunicationChannelType
{
    Email,

    SMS,
}
