using App.Model;

namespace App.Data
{
	/// <summary>
	/// Outcome of work that may end in an API call or an asset load. The parameterless constructor
	/// means success.
	/// </summary>
	public class AsyncResult
	{
		public bool Success { get; private set; }
		public ErrorCode ErrorCode { get; private set; }
		public ErrorHandleType ErrorHandleType { get; private set; }
		public string Message { get; private set; }

		public AsyncResult()
		{
			Success = true;
		}

		/// <summary>
		/// Any loader error becomes AssetBundleLoadError, with the loader's handling type.
		/// </summary>
		public AsyncResult(AssetBundleLoader.Result result)
		{
			Success = (result.errorCode == AssetBundleLoader.ErrorCode.None);
			if (!Success)
			{
				ErrorCode = ErrorCode.AssetBundleLoadError;
				ErrorHandleType = result.errorType;
			}
		}

		public AsyncResult(APIResponse response)
		{
			Success = response.Success;
			ErrorCode = response.ErrorCode;
			ErrorHandleType = response.ErrorHandleType;
			Message = response.error_message;
		}

		public AsyncResult(ErrorCode errorCode, ErrorHandleType errorHandleType, string message)
		{
			Success = (errorCode == ErrorCode.None);
			ErrorCode = errorCode;
			ErrorHandleType = errorHandleType;
			Message = message;
		}
	}
}
