namespace Com.Google.Android.Gms.Common.Api
{
    // Native object wrapper for Result
    public interface Result
    {
        /// <summary>
        /// Every wrapped result exposes its Status, so callers can check success before reading
        /// data.
        /// </summary>
        Status getStatus();
    }

    // Native object wrapper for ResultCallback
    public interface ResultCallback<R> where R : Result
    {
        /// <summary>
        /// Called with the finished result; R is constrained to Result so its status is always
        /// readable.
        /// </summary>
        void onResult(R arg_Result_1);
    }
}
