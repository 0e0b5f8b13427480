/*
 * Invalid-operation exception with a fixed, resource-based message about an expected deserialized
 * object, with or without an inner exception.
 */
using System;
using quatelor.Framework.Resources;


namespace quatelor.Framework.Exceptions
{
    public class CoreDeserializedObjectExpectedException : InvalidOperationException
    {
        public CoreDeserializedObjectExpectedException()
            : base(CoreErrorMessages.DeserializedObjectExpected)
        {
        }


        public CoreDeserializedObjectExpectedException(Exception innerException)
            : base(CoreErrorMessages.DeserializedObjectExpected,
                innerException)
        {
        }
    }
}
