// Stand-in for the TELTATRO.Common string helpers (not served by any registry here):
// only the members this project calls.
namespace TELTATRO.Common.OtherExtensions;

public static class StringExtensions
{
    /// <summary>Joins the values with ',' and no spaces.</summary>
    public static string ToCsv(this IEnumerable<string?> values) => string.Join(",", values);

    public static bool IsNullOrEmpty(this string? value) => string.IsNullOrEmpty(value);
}
