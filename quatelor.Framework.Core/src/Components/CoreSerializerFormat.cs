/*
 * Every public CreateSerializer overload ends in CreateSerializerByOptions. The untyped ones build
 * untyped options and reach it through reflection, closing it over the model types read from those
 * options. Because the invocation uses DoNotWrapExceptions, errors surface as they are rather than
 * wrapped in TargetInvocationException. The generic overloads call it directly. It looks up the
 * length prefix processor for the format's representation and then picks one of three builders: a
 * wrapper around the class serializer when a converter is set, the single-type builder when
 * interface and class are one type, or the two-type builder. The obsolete overloads turn their
 * parameters into UseParameters calls and follow the same path.
 */
using System;
using System.Reflection;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// Base of the serializer formats: resolves the options and the model types, then lets the
/// derived format build the serializer. A model converter wraps the class serializer in a
/// <see cref="CoreSerializerWrapper{TModelInterface, TModelClass}"/>.
/// </summary>
public abstract class CoreSerializerFormat : ICoreSerializerFormat
{
    #region Private Static Fields

    /// <summary>
    /// Looked up once by name; the non-public instance flags match the private generic method,
    /// which is closed over the model types on each untyped call.
    /// </summary>
    private static readonly MethodInfo CreateSerializerByOptionsMethod = typeof(CoreSerializerFormat).GetMethod(nameof(CreateSerializerByOptions), BindingFlags.NonPublic | BindingFlags.Instance)!;

    #endregion Private Static Fields

    #region Private Fields

    /// <summary>
    /// Chooses the default length prefix processor by the format's representation.
    /// </summary>
    private readonly ICoreSerializerLengthPrefixProcessorProvider _lengthPrefixProcessorProvider;

    #endregion Private Fields

    #region Protected Constructors

    /// <summary>
    /// Every reference argument is required; a derived format passes its fixed name, representation
    /// and prefix need here.
    /// </summary>
    protected CoreSerializerFormat(string formatName, CoreSerializerRepresentation representation, bool requiresLengthPrefix, ICoreSerializerLengthPrefixProcessorProvider lengthPrefixProcessorProvider)
    {
        FormatName = formatName ?? throw new ArgumentNullException(nameof(formatName));
        Representation = representation ?? throw new ArgumentNullException(nameof(representation));
        RequiresLengthPrefix = requiresLengthPrefix;
        _lengthPrefixProcessorProvider = lengthPrefixProcessorProvider ?? throw new ArgumentNullException(nameof(lengthPrefixProcessorProvider));
    }

    #endregion Protected Constructors

    #region Implicit ICoreSerializerFormat Members

    /// <inheritdoc />
    public string FormatName { get; }

    /// <inheritdoc />
    public CoreSerializerRepresentation Representation { get; }

    /// <inheritdoc />
    public bool RequiresLengthPrefix { get; }

    /// <inheritdoc />
    public virtual bool IsSupported(Type typeOfModel)
        => !(typeOfModel ?? throw new ArgumentNullException(nameof(typeOfModel))).IsValueType;

    /// <inheritdoc />
    public ICoreSerializer CreateSerializer(Func<ICoreSerializerOptions, ICoreSerializerOptions>? configure)
    {
        // configure may return a different options instance; a null return falls back to the one
        // created here.
        ICoreSerializerOptions options = new CoreSerializerOptions();
        options = configure?.Invoke(options) ?? options;

        // Reading the model types throws when configure did not call UseModel.
        return (ICoreSerializer)CreateSerializerByOptionsMethod.MakeGenericMethod(options.TypeOfModelInterface, options.TypeOfModelClass).Invoke(this, BindingFlags.DoNotWrapExceptions, null, [options], null)!;
    }

    /// <inheritdoc />
    public ICoreSerializer CreateSerializer(Type typeOfModel)
        => CreateSerializer(x => x.UseModel(typeOfModel));

    /// <inheritdoc />
    [Obsolete("Will be removed in a future release. Use another overload.")]
    public ICoreSerializer CreateSerializer(Type typeOfModel, params object?[]? parameters)
        => CreateSerializer(x => x.UseModel(typeOfModel).UseParameters(parameters ?? []));

    /// <inheritdoc />
    public ICoreSerializer CreateSerializer(Type typeOfModelInterface, Type typeOfModelClass)
        => CreateSerializer(x => x.UseModel(typeOfModelInterface, typeOfModelClass));

    /// <inheritdoc />
    [Obsolete("Will be removed in a future release. Use another overload.")]
    public ICoreSerializer CreateSerializer(Type typeOfModelInterface, Type typeOfModelClass, params object?[]? parameters)
        => CreateSerializer(x => x.UseModel(typeOfModelInterface, typeOfModelClass).UseParameters(parameters ?? []));

    /// <inheritdoc />
    public ICoreSerializer<TModel> CreateSerializer<TModel>(Func<ICoreSerializerOptions<TModel>, ICoreSerializerOptions<TModel>>? configure) where TModel : class
    {
        // Single-type options carry TModel as both interface and class.
        ICoreSerializerOptions<TModel> options = new CoreSerializerOptions<TModel>();

        // With identical types, CreateSerializerByOptions takes the single-type builder unless a
        // converter was set.
        return CreateSerializerByOptions<TModel, TModel>(configure?.Invoke(options) ?? options);
    }

    /// <inheritdoc />
    public ICoreSerializer<TModel> CreateSerializer<TModel>() where TModel : class
        => CreateSerializer<TModel>(configure: null);

    /// <inheritdoc />
    [Obsolete("Will be removed in a future release. Use another overload.")]
    public ICoreSerializer<TModel> CreateSerializer<TModel>(params object?[]? parameters) where TModel : class
        => CreateSerializer<TModel>(x => x.UseParameters(parameters ?? []));

    /// <inheritdoc />
    public ICoreSerializer<TModelInterface> CreateSerializer<TModelInterface, TModelClass>(Func<ICoreSerializerOptions<TModelInterface, TModelClass>, ICoreSerializerOptions<TModelInterface, TModelClass>>? configure) where TModelInterface : class where TModelClass : class, TModelInterface
    {
        ICoreSerializerOptions<TModelInterface, TModelClass> options = new CoreSerializerOptions<TModelInterface, TModelClass>();

        // A null configure leaves the default options, so interface and class come only from the
        // type arguments.
        return CreateSerializerByOptions<TModelInterface, TModelClass>(configure?.Invoke(options) ?? options);
    }

    /// <inheritdoc />
    public ICoreSerializer<TModelInterface> CreateSerializer<TModelInterface, TModelClass>() where TModelInterface : class where TModelClass : class, TModelInterface
        => CreateSerializer<TModelInterface, TModelClass>(configure: null);

    /// <inheritdoc />
    [Obsolete("Will be removed in a future release. Use another overload.")]
    public ICoreSerializer<TModelInterface> CreateSerializer<TModelInterface, TModelClass>(params object?[]? parameters) where TModelInterface : class where TModelClass : class, TModelInterface
        => CreateSerializer<TModelInterface, TModelClass>(x => x.UseParameters(parameters ?? []));

    #endregion Implicit ICoreSerializerFormat Members

    #region Protected Methods

    /// <summary>
    /// Builds the serializer of one model type; parameters are the format specific settings.
    /// </summary>
    protected abstract ICoreSerializer<TModel> CreateSerializer<TModel>(ICoreSerializerLengthPrefixProcessor defaultLengthPrefixProcessor, object?[] parameters) where TModel : class;

    /// <summary>
    /// Builds a serializer that reads and writes TModelInterface and creates TModelClass instances.
    /// </summary>
    protected abstract ICoreSerializer<TModelInterface> CreateSerializer<TModelInterface, TModelClass>(ICoreSerializerLengthPrefixProcessor defaultLengthPrefixProcessor, object?[] parameters) where TModelInterface : class where TModelClass : class, TModelInterface;

    #endregion Protected Methods

    #region Private Methods

    /// <summary>
    /// Takes the base options interface, so typed and untyped options both reach this one method.
    /// </summary>
    private ICoreSerializer<TModelInterface> CreateSerializerByOptions<TModelInterface, TModelClass>(ICoreSerializerOptionsBase options) where TModelInterface : class where TModelClass : class, TModelInterface
    {
        // The processor depends only on the representation, not on the model types.
        ICoreSerializerLengthPrefixProcessor defaultLengthPrefixProcessor = _lengthPrefixProcessorProvider[Representation];
        // Missing parameters become an empty array, so the builders never receive null.
        object?[] parameters = options.Parameters ?? [];

        // The converter turns each written model into the class, so the class serializer is wrapped.
        if (options.ConvertModel is { } convertModel)
            return new CoreSerializerWrapper<TModelInterface, TModelClass>(CreateSerializer<TModelClass>(defaultLengthPrefixProcessor, parameters), convertModel, options.ConvertParameter!);

        // Interface and class are equal here, so the single-type builder is enough; the cast is
        // needed only because the compiler can't relate the two type arguments.
        if (typeof(TModelInterface) == typeof(TModelClass))
            return (ICoreSerializer<TModelInterface>)CreateSerializer<TModelClass>(defaultLengthPrefixProcessor, parameters);

        // Reached only when no converter is set and the interface differs from the class.
        return CreateSerializer<TModelInterface, TModelClass>(defaultLengthPrefixProcessor, parameters);
    }

    #endregion Private Methods
}
