namespace TELTATRO.Communication.Core.Enums;

public enum OptOutType
{
    START,

    STOP,
}
