/*
 * Declares a three-call modifier contract of apply, remove and refresh, with no arguments or
 * results.
 */
using UnityEngine;
using Common.Util;

namespace Common.UI.FSM
{
    public interface StateModifier
    {
        void ApplyModifier();
        void RemoveModifier();
        void RefreshModifier();
    }
}
