/*
 * Request lifecycle stages, numbered 0 to 3, with Idle as the default.
 */
using UnityEngine;

namespace Server
{
    public enum RequestStatus
    {
        Idle,
        Sent,
        Received,
        Finished
    }
}
