/*
 * Creates an object from a type name through reflection. It returns the object as T, or logs an
 * error and returns null.
 */
using System;
using Common.Util;
using UnityEngine;

namespace Game.Util
{
    public static class ClassLoader
    {

        public static T CreateInstance<T>(String className, params object[] param) where T : class
        {
            T ret = null;
            // Given a name without an assembly, Type.GetType searches only the calling assembly
            // and mscorlib.
            Type type = Type.GetType(className);
            if (type != null)
            {
                // If no constructor matches param, Activator throws instead of returning null.
                ret = Activator.CreateInstance(type, param) as T;
                if (ret == null)
                {
                    Logger.LogError("Class does not implement target interface: " + className, LoggerCategory.NO_CATEGORY);
                }
            }
            else
            {
                Logger.LogError("Could not instantiate class: " + className, LoggerCategory.NO_CATEGORY);
            }

            return ret;
        }
    }
}
