/*
 * Immutable product options holding a required name plus an optional code and enabled flag. The
 * public constructors and each setter go through the private constructor, which rejects a null
 * name, so only the parameterless constructor yields a value without one. On such a value,
 * ProductName, Deconstruct, SetProductCode and SetIsEnabled throw CoreInvalidOperationException
 * because they read ProductName. SetProductName does not read it, so it still returns a usable
 * value.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System;
using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Models;

public readonly struct CoreLoggingProductOptions
{
    private readonly string _productName;

    /// <summary>
    /// Hidden from the debugger because a default value throws on read.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string ProductName
        => _productName ?? throw new CoreInvalidOperationException(this, nameof(ProductName));

    public int? ProductCode { get; }

    public bool? IsEnabled { get; }


    /// <summary>
    /// Forwards to the overload with named optional values, leaving the code and enabled flag null.
    /// </summary>
    public CoreLoggingProductOptions(string productName)
        : this(productName, NCObject.Null)
    {
    }

    public CoreLoggingProductOptions(string productName, NCObject namedArgumentsOnly = null, int? productCode = null, bool? isEnabled = null)
        : this(productName, productCode, isEnabled)
    {
    }

    private CoreLoggingProductOptions(string productName, int? productCode, bool? isEnabled)
    {
        if (productName == null)
            throw new ArgumentNullException(nameof(productName));

        _productName = productName;
        ProductCode = productCode;
        IsEnabled = isEnabled;
    }

    public CoreLoggingProductOptions()
    {
        _productName = default;
        ProductCode = default;
        IsEnabled = default;
    }

    public void Deconstruct(out string productName, out int? productCode, out bool? isEnabled)
    {
        productName = ProductName;
        productCode = ProductCode;
        isEnabled = IsEnabled;
    }

    public CoreLoggingProductOptions SetProductName(string productName)
        => new(productName, ProductCode, IsEnabled);

    public CoreLoggingProductOptions SetProductCode(int? productCode)
        => new(ProductName, productCode, IsEnabled);

    public CoreLoggingProductOptions SetIsEnabled(bool? isEnabled)
        => new(ProductName, ProductCode, isEnabled);
}
