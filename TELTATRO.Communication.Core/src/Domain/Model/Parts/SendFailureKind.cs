/*
 * Three kinds of send outcome. None comes first, so it is the enum's default value.
 */
namespace TELTATRO.Communication.Core.Domain.Model.Parts;

/// <summary>
/// How a provider send failed. Transient failures may succeed if repeated soon;
/// permanent failures never will on their own.
/// </summary>
public enum SendFailureKind
{
    None,

    Permanent,

    Transient,
}
