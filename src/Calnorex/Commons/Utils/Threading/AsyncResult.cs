using UnityEngine;

namespace Calnorex.Commons.Utils.Threading
{
	/// <summary>
	/// The result of work that finishes later. A coroutine that yields it waits until it is done.
	/// </summary>
	public class AsyncResult : CustomYieldInstruction
	{
		public AsyncResult()
		{
		}

		/// <summary>
		/// A result that is already done with an error.
		/// </summary>
		public AsyncResult(string errorCode, string errorMessage)
		{
			SetError(errorCode, errorMessage);
		}

		public bool IsDone { get; protected set; }

		public bool HasError { get; private set; }

		/// <summary>
		/// Done without an error.
		/// </summary>
		public bool Success
		{
			get { return IsDone && !HasError; }
		}

		public string ErrorCode { get; private set; }

		public string ErrorMessage { get; private set; }

		public override bool keepWaiting
		{
			get { return !IsDone; }
		}

		public void SetError(string errorMessage)
		{
			SetError(null, errorMessage);
		}

		public void SetError(string errorCode, string errorMessage)
		{
			ErrorCode = errorCode;
			ErrorMessage = errorMessage;
			HasError = true;
			IsDone = true;
		}

		public override string ToString()
		{
			return HasError ? string.Format("[AsyncResult: Error {0} {1}]", ErrorCode, ErrorMessage) : string.Format("[AsyncResult: IsDone={0}]", IsDone);
		}
	}

	/// <summary>
	/// An AsyncResult that carries data once it is done.
	/// </summary>
	public class AsyncResult<T> : AsyncResult
	{
		public AsyncResult()
		{
		}

		/// <summary>
		/// A result that is already done with its data.
		/// </summary>
		public AsyncResult(T data)
		{
			FillData(data);
		}

		public AsyncResult(string errorCode, string errorMessage) : base(errorCode, errorMessage)
		{
		}

		public T Data { get; private set; }

		public void FillData(T data)
		{
			Data = data;
			IsDone = true;
		}

		public override string ToString()
		{
			return HasError ? base.ToString() : string.Format("[AsyncResult: IsDone={0}, Data={1}]", IsDone, Data);
		}
	}
}
