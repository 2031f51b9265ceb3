/*
 * Objects that report validation findings by calling the supplied handler.
 */
namespace Hello.Validation
{
    public interface IValidatable
    {
        void Validate(ValidationResultHandler pResultHandler);
    }
}
