/*
 * Names six outcomes a response can take; Success, first, is the default value.
 */
namespace Mibelix.Banco.Paypal {
    public enum Response {
        Success,
        SuccessWithWarning,
        PartialSuccess,
        Failure,
        FailureWithWarning,
        Warning
    }
}
