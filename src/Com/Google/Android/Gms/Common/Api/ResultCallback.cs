/*
 * Callback interface receiving one result, constrained to types implementing Result.
 */
using Com.Google.Android.Gms.Common.Api;
using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api
{
    public interface ResultCallback<R> where R : Result
    {
        void onResult(R arg_Result_1);
    }
}
