/*
 * Immutable carrier for the result of sending an invoice: its identifier and reference number plus
 * any error code and detail, all set once in the constructor.
 */
namespace ZENTAVIO.MoaddyanServices;

public class SendResponse
{
    public string Uid { get; }
    public string ReferenceNumber { get; }
    public string ErrorCode { get; }
    public string ErrorDetail { get; }

    public SendResponse(string uid, string referenceNumber, string errorCode, string errorDetail)
    {
        Uid = uid;
        ReferenceNumber = referenceNumber;
        ErrorCode = errorCode;
        ErrorDetail = errorDetail;
    }
}
