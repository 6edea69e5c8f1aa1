/*
 * Carries either a success value or an error message. The private constructor limits creation to
 * Success, which leaves ErrorMessage null, and Failure, which leaves Value at its default, for
 * example 0 for Result<int>.
 */
namespace ZENTAVIO.Helper
{
    public class Result<T>
    {
        public bool IsSuccess { get; }
        public T Value { get; }
        public string ErrorMessage { get; }

        private Result(bool isSuccess, T value, string errorMessage)
        {
            IsSuccess = isSuccess;
            Value = value;
            ErrorMessage = errorMessage;
        }

        public static Result<T> Success(T value) => new Result<T>(true, value, null);
        public static Result<T> Failure(string errorMessage) => new Result<T>(false, default, errorMessage);
    }
}
