namespace Com.Google.Android.Gms.Common.Api
{

	/// <summary>
	/// Every result type must provide getStatus. ResultCallback requires this through its
	/// constraint.
	/// </summary>
	public interface Result 
	{

		Status getStatus ();
	}

	/// <summary>
	/// A result callback definition.
	/// </summary>
	public interface ResultCallback<R> where R : Result 
	{
		/// <summary>
		/// Called when the <seealso cref="com.google.android.gms.common.api.PendingResult"/> is ready. </summary>
		void onResult (R arg_Result_1);
	}
}
