/*
 * Lists the states a message can be in: default, processed, marked read or deleted.
 */
using Matrix;
using Newtonsoft.Json.Linq;
using Common.EventManagement;

namespace Common.Messaging
{
    public enum MessageState
    {
        Default,
        Process,
        MarkRead,
        Delete,
    }
}
