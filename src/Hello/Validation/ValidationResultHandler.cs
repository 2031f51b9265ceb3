/*
 * Callback that receives one ValidationResult for each reported validation finding.
 */
namespace Hello.Validation
{
    public delegate void ValidationResultHandler(ValidationResult pResult);
}
