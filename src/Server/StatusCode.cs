/*
 * Server response outcomes, implicitly numbered 0 to 4, with Ok as 0.
 */
using UnityEngine;

namespace Server
{
    public enum StatusCode
    {
        Ok,
        Error,
        Maintenance,
        GMTError,
        UpdateClient
    }
}
