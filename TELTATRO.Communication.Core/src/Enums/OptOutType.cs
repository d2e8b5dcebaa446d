/*
 * Opt-out actions, named by the START and STOP keywords.
 */
namespace TELTATRO.Communication.Core.Enums;

public enum OptOutType
{
    START,

    STOP,
}
