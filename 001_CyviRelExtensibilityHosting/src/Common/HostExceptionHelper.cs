using System;
using CyviRel.Extensibility.Common.Exceptions;

namespace CyviRel.Extensibility.Hosting.Common
{
    /// <summary>
    /// This class contains helper methods to use from hosts. Includes also common-library methods.
    /// </summary>
    public static class HostExceptionHelper
    {
        /// <summary>
        /// Converts the given exception to a exception that can be used over AppDomain boundaries sefely.
        /// If the exception is already <see cref="AppDomainSafeException"/>, it is returned without modifications.
        /// </summary>
        /// <param name="ex">Original exception object.</param>
        /// <returns>Converted exception if the exception was not yet converted. Otherwise originally given object.</returns>
        public static Exception ConvertToAppDomainSafeException(System.Exception ex)
        {
            // Conversion is left entirely to AppDomainSafeException.Convert.
            return AppDomainSafeException.Convert(ex);
        }
        /// <summary>
        /// True if the exception or any exception in its InnerException chain lacks
        /// SerializableAttribute; null or the end of the chain gives false.
        /// </summary>
        public static bool HasNonSerializableException(System.Exception exception)
        {
            if (exception == null)
                return false;

            // Passing true also finds the attribute on base types, so a subclass of a serializable
            // type passes this check.
            var attributes = exception.GetType().GetCustomAttributes(true);
            bool hasSerializableAttribute = false;
            foreach (var attribute in attributes)
            {
                // Exact type match, so an attribute derived from SerializableAttribute wouldn't
                // count.
                if (attribute.GetType() == typeof(System.SerializableAttribute))
                {
                    hasSerializableAttribute = true;
                    break;
                }
            }
            if (hasSerializableAttribute == false)
            {
                return true;
            }
            // Recurses down the inner exceptions, so a long chain means a deep call stack.
            return HasNonSerializableException(exception.InnerException);
        }

        //Parent AppDomain might not have all the assemblies loaded, so use the full string when creating a string version of exception.
        public static string ToString(Exception ex, Func<Exception, string> getExceptionTypeName)
        {
           return ExceptionHelper.ToString(ex, exToGetTypeName => GetExceptionTypeName(exToGetTypeName, getExceptionTypeName));
        }

        /// <summary>
        /// A converted exception reports its original type name rather than AppDomainSafeException;
        /// any other exception is named by the callback.
        /// </summary>
        public static string GetExceptionTypeName(Exception ex, Func<Exception, string> getExceptionTypeName)
        {
            if (ex is AppDomainSafeException appDomainSafeEx)
            {
                return appDomainSafeEx.OriginalExceptionType;
            }

            return getExceptionTypeName(ex);
        }


        
    }


    
}
