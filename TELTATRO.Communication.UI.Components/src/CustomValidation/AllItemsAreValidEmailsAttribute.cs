using TELTATRO.Communication.Core.Validators;
using System.Collections;
using System.ComponentModel.DataAnnotations;

namespace TELTATRO.Communication.UI.Components.CustomValidation;

class AllItemsAreValidEmailsAttribute : ValidationAttribute
{
    // We are implicitly supporting this type being something that can be cast to
    // ICollection so that ICollection<T>, IList<T>, and arrays (with only one dimension)
    // are usable.
    public override bool IsValid(object? value)
    {
        // Null values, non-collections and empty collections pass, so add Required if a value must
        // be present.
        if (value is ICollection collection && collection.Count != 0)
        {
            foreach (var item in collection)
            {
                // Any non-string item fails the whole collection.
                if (!(item is string email && email.IsValidEmailAddress()))
                    return false;
            }
        }

        return true;
    }
}
