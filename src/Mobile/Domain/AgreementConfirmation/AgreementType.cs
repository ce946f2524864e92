/*
 * Kinds of agreement to confirm; Eula, with value 0, is the only one.
 */
namespace Mobile.Domain.AgreementConfirmation;

public enum AgreementType
{
    Eula
}
