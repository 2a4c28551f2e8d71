/*
 * Declares a result type whose status can be read through getStatus.
 */
using Com.Google.Android.Gms.Common.Api;
using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result
    {
        global::Com.Google.Android.Gms.Common.Api.Status getStatus();
    }
}
