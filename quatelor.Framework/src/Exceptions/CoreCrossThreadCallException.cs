/*
 * Invalid-operation exception whose message always comes from the CrossThreadCall error resource,
 * with or without an inner exception. FormatMessage only returns that resource.
 */
using System;
using quatelor.Framework.Resources;


namespace quatelor.Framework.Exceptions
{
    public class CoreCrossThreadCallException : InvalidOperationException
    {
        private static String FormatMessage()
        {

            return CoreErrorMessages.CrossThreadCall;
        }


        public CoreCrossThreadCallException()
            : base(FormatMessage())
        {
        }


        public CoreCrossThreadCallException(Exception innerException)
            : base(FormatMessage(),
                innerException)
        {
        }
    }
}
