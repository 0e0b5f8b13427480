/*
 * Describes one argument for the container, identified either by a non-blank Name or by a
 * TypeOfValue; each constructor sets exactly one of the two and leaves the other null.
 */
using System.Runtime.CompilerServices;
using System;
using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Models;
    
public readonly struct CoreIOCParameter
{
    public static CoreIOCParameter OfType<TValue>(TValue value) 
        => new(typeof(TValue), value, noCheck:true);

    public string Name { get; }

    public Type TypeOfValue { get; }

    public object Value { get; }

    public CoreIOCParameter(string name, object value)
    {
        if (string.IsNullOrWhiteSpace(name))
            throw new CoreArgumentIsEmptyException(nameof(name));

        Name = name;
        TypeOfValue = null;
        Value = value;
    }

    public CoreIOCParameter(Type typeOfValue, object value, NCObject namedArgumentsOnly = null, bool noCheck = false)
    {
        if (typeOfValue == null)
            throw new ArgumentNullException(nameof(typeOfValue));

        // Unless noCheck is set, the value must fit the type, and null is accepted only for
        // reference or Nullable types. For example, typeof(int) with null throws
        // InvalidCastException, while typeof(int?) with null passes.
        if (!noCheck)
        {
            if (value is null)
            {
                if (typeOfValue.IsValueType && Nullable.GetUnderlyingType(typeOfValue) == null)
                    throw new InvalidCastException();
            }
            else if (!typeOfValue.IsInstanceOfType(value))
                throw new InvalidCastException();
        }

        Name = null;
        TypeOfValue = typeOfValue;
        Value = value;
    }
}
