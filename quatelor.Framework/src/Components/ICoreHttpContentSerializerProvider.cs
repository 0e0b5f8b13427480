/*
 * Finds HTTP content serializers by model type and CoreContentType, in both Type-based and generic
 * forms. Each lookup comes as a Has check, a Get and a Try variant, and the Try variant's out
 * value may be null when it returns false. The generic forms accept only reference-type models.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

public interface ICoreHttpContentSerializerProvider
{
	bool HasSerializer(Type typeOfModel, CoreContentType contentType);
	bool HasSerializer<TModel>(CoreContentType contentType)
		where TModel : class;

	ICoreHttpContentSerializer GetSerializer(Type typeOfModel, CoreContentType contentType);
	ICoreHttpContentSerializer<TModel> GetSerializer<TModel>(CoreContentType contentType)
		where TModel : class;

	bool TryGetSerializer(Type typeOfModel, CoreContentType contentType, [MaybeNullWhen(false)] out ICoreHttpContentSerializer serializer);
	bool TryGetSerializer<TModel>(CoreContentType contentType, [MaybeNullWhen(false)] out ICoreHttpContentSerializer<TModel> serializer)
		where TModel : class;
}
