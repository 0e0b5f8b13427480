/*
 * Serializes System.Linq.Expressions trees to JSON in one direction only: the factory claims every
 * Expression-derived type and hands back a single nested converter, and reading throws. The
 * converter's Write opens an object and calls the factory's WriteExpression. That method writes
 * NodeType and the result Type, then dispatches on the node's runtime class to a per-kind writer.
 * Each per-kind writer emits child nodes through WriteProperty, WriteArray or WriteMemberInfo, and
 * these call back into WriteExpression, so the tree is walked depth-first into nested JSON
 * objects. Child expressions that are null or void defaults, and empty expression lists, are left
 * out rather than written as null; every writer except WriteElementInitializers is protected
 * virtual.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Components;

/// <summary>
/// Acts as a factory: CanConvert decides which types it claims, and CreateConverter returns the one
/// converter instance held below.
/// </summary>
public class CoreJsonExpressionConverter : JsonConverterFactory
{
	/// <summary>
	/// Created once per factory and returned for every Expression type, so all node kinds share one
	/// converter and its link back to this instance.
	/// </summary>
	private readonly ExpressionConverter c_ExpressionConverter;

	public CoreJsonExpressionConverter()
	{
		// Passing this lets the nested converter reach the protected virtual writers, so overrides
		// in a subclass take effect during serialization.
		c_ExpressionConverter = new ExpressionConverter(owner: this);
	}

	/// <summary>
	/// True for Expression and every class derived from it, e.g. LambdaExpression or
	/// Expression&lt;Func&lt;int&gt;&gt;; a null type throws instead of returning false.
	/// </summary>
	public override bool CanConvert(Type? typeToConvert)
	{
		if(typeToConvert is null)
			throw new ArgumentNullException(nameof(typeToConvert));
		return typeof(Expression).IsAssignableFrom(typeToConvert);
	}

	public override JsonConverter? CreateConverter(Type? typeToConvert, JsonSerializerOptions options)
	{
		if(typeToConvert is null)
			throw new ArgumentNullException(nameof(typeToConvert));
		// Mirrors CanConvert, so a direct call with an unrelated type yields null rather than a
		// converter for the wrong type.
		if(!typeof(Expression).IsAssignableFrom(typeToConvert))
			return null;
		return c_ExpressionConverter;
	}

	[DoesNotReturn]
	protected virtual Expression Read(ref Utf8JsonReader reader)
	{
		throw new CoreMemberAccessNotSupportedException(this, nameof(Read));
	}

	protected virtual void WriteExpression(Utf8JsonWriter writer, Expression? value)
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(value is null)
			throw new ArgumentNullException(nameof(value));
		// Depth zero means no object or array is open on the writer, so this call must supply its
		// own enclosing object; at any deeper level the keys go into the object the caller already
		// opened.
		bool rootExpression = writer.CurrentDepth == 0;
		// A void default is the no-op node: nested, it writes nothing at all, leaving the caller's
		// object empty; at the root it becomes {}.
		if(value.NodeType == ExpressionType.Default &&
			value.Type == typeof(void))
		{
			if(!rootExpression)
				return;
			writer.WriteStartObject();
			writer.WriteEndObject();
			return;
		}
		if(rootExpression)
			writer.WriteStartObject();
		// NodeType is written by enum name, e.g. "Add" or "Lambda", and always comes first in the
		// node's object.
		writer.WriteString(nameof(value.NodeType), $"{value.NodeType}");
		// void result types are omitted, so statement-like nodes such as loops or void calls carry
		// no Type key.
		if(value.Type != typeof(void))
			WriteMemberInfo(writer, nameof(value.Type), value.Type);
		// Each case matches the node's runtime class; Expression<TDelegate> instances land in the
		// LambdaExpression case because they derive from it.
		switch(value)
		{
			case BinaryExpression binaryExpression:
				WriteBinaryExpression(writer, binaryExpression);
				break;
			case BlockExpression blockExpression:
				WriteBlockExpression(writer, blockExpression);
				break;
			case ConditionalExpression conditionalExpression:
				WriteConditionalExpression(writer, conditionalExpression);
				break;
			case ConstantExpression constantExpression:
				WriteConstantExpression(writer, constantExpression);
				break;
			case DynamicExpression dynamicExpression:
				WriteDynamicExpression(writer, dynamicExpression);
				break;
			case GotoExpression gotoExpression:
				WriteGotoExpression(writer, gotoExpression);
				break;
			case IndexExpression indexExpression:
				WriteIndexExpression(writer, indexExpression);
				break;
			case InvocationExpression invocationExpression:
				WriteInvocationExpression(writer, invocationExpression);
				break;
			case LabelExpression labelExpression:
				WriteLabelExpression(writer, labelExpression);
				break;
			case LambdaExpression lambdaExpression:
				WriteLambdaExpression(writer, lambdaExpression);
				break;
			case ListInitExpression listInitExpression:
				WriteListInitExpression(writer, listInitExpression);
				break;
			case LoopExpression loopExpression:
				WriteLoopExpression(writer, loopExpression);
				break;
			case MemberExpression memberExpression:
				WriteMemberExpression(writer, memberExpression);
				break;
			case MemberInitExpression memberInitExpression:
				WriteMemberInitExpression(writer, memberInitExpression);
				break;
			case MethodCallExpression methodCallExpression:
				WriteMethodCallExpression(writer, methodCallExpression);
				break;
			case NewArrayExpression newArrayExpression:
				WriteNewArrayExpression(writer, newArrayExpression);
				break;
			case NewExpression newExpression:
				WriteNewExpression(writer, newExpression);
				break;
			case ParameterExpression parameterExpression:
				WriteParameterExpression(writer, parameterExpression);
				break;
			case RuntimeVariablesExpression runtimeVariablesExpression:
				WriteRuntimeVariablesExpression(writer, runtimeVariablesExpression);
				break;
			case SwitchExpression switchExpression:
				WriteSwitchExpression(writer, switchExpression);
				break;
			case TryExpression tryExpression:
				WriteTryExpression(writer, tryExpression);
				break;
			case TypeBinaryExpression typeBinaryExpression:
				WriteTypeBinaryExpression(writer, typeBinaryExpression);
				break;
			case UnaryExpression unaryExpression:
				WriteUnaryExpression(writer, unaryExpression);
				break;
			default:
				// Default and debug-info nodes need nothing beyond NodeType and Type; any other
				// class gets a JSON comment naming it instead of properties.
				if(value is DefaultExpression)
					break;
				if(value is DebugInfoExpression)
					break;
				writer.WriteCommentValue("Unhandled expression type: " + value.GetType().Name);
				break;
		}
		if(rootExpression)
			writer.WriteEndObject();
	}

	protected virtual void WriteBinaryExpression(Utf8JsonWriter writer, BinaryExpression? value)
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(value is null)
			throw new ArgumentNullException(nameof(value));
		WriteProperty(writer, nameof(value.Left), value.Left);
		WriteProperty(writer, nameof(value.Right), value.Right);
	}

	protected virtual void WriteBlockExpression(Utf8JsonWriter writer, BlockExpression? value)
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(value is null)
			throw new ArgumentNullException(nameof(value));
		WriteArray(writer, nameof(value.Variables), value.Variables);
		WriteArray(writer, nameof(value.Expressions), value.Expressions);
	}

	protected virtual void WriteConditionalExpression(Utf8JsonWriter writer, ConditionalExpression? value)
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(value is null)
			throw new ArgumentNullException(nameof(value));
		// IfFalse of an if-then without else is a void default, so WriteProperty omits it.
		WriteProperty(writer, nameof(value.Test), value.Test);
		WriteProperty(writer, nameof(value.IfTrue), value.IfTrue);
		WriteProperty(writer, nameof(value.IfFalse), value.IfFalse);
	}

	protected virtual void WriteConstantExpression(Utf8JsonWriter writer, ConstantExpression? value)
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(value is null)
			throw new ArgumentNullException(nameof(value));
		// The cases test the boxed value's runtime type; a boxed enum matches none of the numeric
		// cases and falls through to its name, e.g. DayOfWeek.Monday writes "Monday".
		switch(value.Value)
		{
			case null:
				writer.WriteNull(nameof(value.Value));
				return;
			case bool boolValue:
				writer.WriteBoolean(nameof(value.Value), boolValue);
				return;
			case decimal decimalValue:
				writer.WriteNumber(nameof(value.Value), decimalValue);
				return;
			case double doubleValue:
				writer.WriteNumber(nameof(value.Value), doubleValue);
				return;
			case float floatValue:
				writer.WriteNumber(nameof(value.Value), floatValue);
				return;
			case sbyte intValue:
				writer.WriteNumber(nameof(value.Value), intValue);
				return;
			case short intValue:
				writer.WriteNumber(nameof(value.Value), intValue);
				return;
			case int intValue:
				writer.WriteNumber(nameof(value.Value), intValue);
				return;
			case long longValue:
				writer.WriteNumber(nameof(value.Value), longValue);
				return;
			case byte uintValue:
				writer.WriteNumber(nameof(value.Value), uintValue);
				return;
			case ushort uintValue:
				writer.WriteNumber(nameof(value.Value), uintValue);
				return;
			case uint uintValue:
				writer.WriteNumber(nameof(value.Value), uintValue);
				return;
			case ulong ulongValue:
				writer.WriteNumber(nameof(value.Value), ulongValue);
				return;
			case byte[] byteArrayValue:
				writer.WriteBase64String(nameof(value.Value), byteArrayValue);
				return;
			case DateTime dateTimeValue:
				writer.WriteString(nameof(value.Value), dateTimeValue);
				return;
			case DateTimeOffset dateTimeOffsetValue:
				writer.WriteString(nameof(value.Value), dateTimeOffsetValue);
				return;
			case Guid guidValue:
				writer.WriteString(nameof(value.Value), guidValue);
				return;
			case TimeSpan timeSpanValue:
				// The "g" format writes the short general form, e.g. 1 hour 2 minutes 3 seconds
				// becomes "1:02:03".
				writer.WriteString(nameof(value.Value), $"{timeSpanValue:g}");
				return;
			// Delegates become an object of their Method and Target rather than the ToString text
			// of the delegate type.
			case Delegate delegateValue:
				WriteDelegate(writer, nameof(value.Value), delegateValue);
				return;
		}
		// Everything else, strings and chars included, is written as its ToString text, so "abc"
		// stays "abc" and an object that does not override ToString becomes its full type name.
		writer.WriteString(nameof(value.Value), $"{value.Value}");
	}

	protected virtual void WriteDynamicExpression(Utf8JsonWriter writer, DynamicExpression? value)
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(value is null)
			throw new ArgumentNullException(nameof(value));
		WriteMemberInfo(writer, nameof(value.DelegateType), value.DelegateType);
		WriteArray(writer, nameof(value.Arguments), value.Arguments);
	}

	protected virtual void WriteGotoExpression(Utf8JsonWriter writer, GotoExpression? value)
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(value is null)
			throw new ArgumentNullException(nameof(value));
		// Kind tells goto, return, break and continue apart; the label is identified only by its
		// name, which is JSON null for an unnamed label.
		writer.WriteString(nameof(value.Kind), $"{value.Kind}");
		writer.WriteString(nameof(value.Target), value.Target.Name);
		// The carried value is omitted when the jump carries none.
		WriteProperty(writer, nameof(value.Value), value.Value);
	}

	protected virtual void WriteIndexExpression(Utf8JsonWriter writer, IndexExpression? value)
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(value is null)
			throw new ArgumentNullException(nameof(value));
		WriteProperty(writer, nameof(value.Object), value.Object);
		WriteArray(writer, nameof(value.Arguments), value.Arguments);
	}

	protected virtual void WriteInvocationExpression(Utf8JsonWriter writer, InvocationExpression? value)
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(value is null)
			throw new ArgumentNullException(nameof(value));
		WriteProperty(writer, nameof(value.Expression), value.Expression);
		WriteArray(writer, nameof(value.Arguments), value.Arguments);
	}

	protected virtual void WriteLabelExpression(Utf8JsonWriter writer, LabelExpression? value)
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(value is null)
			throw new ArgumentNullException(nameof(value));
		// Uses the same name-only encoding as GotoExpression, so a jump and its label can be
		// matched only through equal names.
		writer.WriteString(nameof(value.Target), value.Target.Name);
		WriteProperty(writer, nameof(value.DefaultValue), value.DefaultValue);
	}

	protected virtual void WriteLambdaExpression(Utf8JsonWriter writer, LambdaExpression? value)
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(value is null)
			throw new ArgumentNullException(nameof(value));
		// Parameters go through WriteParameterExpressionWithType directly, so each entry is {Type,
		// Name} without NodeType. Uses of the same parameters inside Body go through
		// WriteExpression and carry NodeType "Parameter", Type and Name.
		WriteArray(writer, nameof(value.Parameters), value.Parameters, WriteParameterExpressionWithType);
		WriteProperty(writer, nameof(value.Body), value.Body);
	}

	protected virtual void WriteListInitExpression(Utf8JsonWriter writer, ListInitExpression? value)
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(value is null)
			throw new ArgumentNullException(nameof(value));
		WriteProperty(writer, nameof(value.NewExpression), value.NewExpression);
		// Passing the constructed type lets each Add method drop its DeclaringType when it is that
		// same type.
		WriteElementInitializers(writer, nameof(value.Initializers), value.Initializers, value.NewExpression.Type);
	}

	protected virtual void WriteLoopExpression(Utf8JsonWriter writer, LoopExpression? value)
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(value is null)
			throw new ArgumentNullException(nameof(value));
		WriteProperty(writer, nameof(value.Body), value.Body);
		// A loop without a break or continue label gets a JSON null for that key instead of having
		// the key omitted.
		writer.WriteString(nameof(value.BreakLabel), value.BreakLabel?.Name);
		writer.WriteString(nameof(value.ContinueLabel), value.ContinueLabel?.Name);
	}

	protected virtual void WriteMemberExpression(Utf8JsonWriter writer, MemberExpression? value)
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(value is null)
			throw new ArgumentNullException(nameof(value));
		WriteMemberInfo(writer, nameof(value.Member), value.Member);
		// Expression is null for a static member and is then omitted, so a missing key marks
		// static access.
		WriteProperty(writer, nameof(value.Expression), value.Expression);
	}

	protected virtual void WriteMemberInitExpression(Utf8JsonWriter writer, MemberInitExpression? value)
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(value is null)
			throw new ArgumentNullException(nameof(value));
		WriteProperty(writer, nameof(value.NewExpression), value.NewExpression);
		// The constructed type is passed on so bound members declared on it are written without a
		// DeclaringType.
		WriteMemberBindings(writer, nameof(value.Bindings), value.Bindings, value.NewExpression.Type);
	}

	protected virtual void WriteMethodCallExpression(Utf8JsonWriter writer, MethodCallExpression? value)
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(value is null)
			throw new ArgumentNullException(nameof(value));
		// For a static call Object is null and WriteProperty omits it; the Method object already
		// carries the declaring type.
		WriteMemberInfo(writer, nameof(value.Method), value.Method);
		WriteArray(writer, nameof(value.Arguments), value.Arguments);
		WriteProperty(writer, nameof(value.Object), value.Object);
	}

	protected virtual void WriteNewArrayExpression(Utf8JsonWriter writer, NewArrayExpression? value)
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(value is null)
			throw new ArgumentNullException(nameof(value));
		// For NewArrayBounds nodes this list holds the bounds, for NewArrayInit the elements; the
		// NodeType written earlier tells which.
		WriteArray(writer, nameof(value.Expressions), value.Expressions);
	}

	protected virtual void WriteNewExpression(Utf8JsonWriter writer, NewExpression? value)
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(value is null)
			throw new ArgumentNullException(nameof(value));
		// Constructor is null for a value type built without arguments, and WriteMemberInfo then
		// writes no Constructor key.
		WriteMemberInfo(writer, nameof(value.Constructor), value.Constructor);
		WriteArray(writer, nameof(value.Arguments), value.Arguments);
	}

	protected virtual void WriteParameterExpression(Utf8JsonWriter writer, ParameterExpression? value)
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(value is null)
			throw new ArgumentNullException(nameof(value));
		// Only the name is written here because WriteExpression has already written NodeType and
		// Type for the parameter node.
		writer.WriteString(nameof(value.Name), value.Name);
	}

	protected virtual void WriteParameterExpressionWithType(Utf8JsonWriter writer, ParameterExpression? value)
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(value is null)
			throw new ArgumentNullException(nameof(value));
		// Used where nothing has been written for the parameter yet, so the type is written here
		// alongside the name.
		WriteMemberInfo(writer, nameof(value.Type), value.Type);
		writer.WriteString(nameof(value.Name), value.Name);
	}

	protected virtual void WriteRuntimeVariablesExpression(Utf8JsonWriter writer, RuntimeVariablesExpression? value)
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(value is null)
			throw new ArgumentNullException(nameof(value));
		// Gives the same {Type, Name} entries as lambda parameters.
		WriteArray(writer, nameof(value.Variables), value.Variables, WriteParameterExpressionWithType);
	}

	protected virtual void WriteSwitchExpression(Utf8JsonWriter writer, SwitchExpression? value)
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(value is null)
			throw new ArgumentNullException(nameof(value));
		WriteProperty(writer, nameof(value.SwitchValue), value.SwitchValue);
		// A null Comparison writes no key.
		WriteMemberInfo(writer, nameof(value.Comparison), value.Comparison);
		int casesCount = value.Cases.Count;
		// Cases use their own loop rather than WriteArray because a SwitchCase is not an
		// Expression; an empty case list writes no key.
		if(casesCount != 0)
		{
			writer.WriteStartArray(nameof(value.Cases));
			for(int i = 0; i < casesCount; i++)
			{
				writer.WriteStartObject();
				SwitchCase switchCase = value.Cases[i];
				WriteArray(writer, nameof(switchCase.TestValues), switchCase.TestValues);
				// The body's NodeType, Type and child keys go straight into the case object next
				// to TestValues, not under a Body key, since WriteExpression opens no object below
				// depth zero.
				WriteExpression(writer, switchCase.Body);
				writer.WriteEndObject();
			}
			writer.WriteEndArray();
		}
		WriteProperty(writer, nameof(value.DefaultBody), value.DefaultBody);
	}

	protected virtual void WriteTryExpression(Utf8JsonWriter writer, TryExpression? value)
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(value is null)
			throw new ArgumentNullException(nameof(value));
		WriteProperty(writer, nameof(value.Body), value.Body);
		int handlersCount = value.Handlers.Count;
		// Catch blocks are not Expressions either, so they are looped here; a try with only fault
		// or finally writes no Handlers key.
		if(handlersCount != 0)
		{
			writer.WriteStartArray(nameof(value.Handlers));
			for(int i = 0; i < handlersCount; i++)
			{
				writer.WriteStartObject();
				CatchBlock catchBlock = value.Handlers[i];
				WriteMemberInfo(writer, nameof(catchBlock.Test), catchBlock.Test);
				// The catch variable goes through WriteProperty, so it is a full parameter node;
				// it is omitted for a catch without a variable.
				WriteProperty(writer, nameof(catchBlock.Variable), catchBlock.Variable);
				WriteProperty(writer, nameof(catchBlock.Filter), catchBlock.Filter);
				WriteProperty(writer, nameof(catchBlock.Body), catchBlock.Body);
				writer.WriteEndObject();
			}
			writer.WriteEndArray();
		}
		WriteProperty(writer, nameof(value.Fault), value.Fault);
		WriteProperty(writer, nameof(value.Finally), value.Finally);
	}

	protected virtual void WriteTypeBinaryExpression(Utf8JsonWriter writer, TypeBinaryExpression? value)
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(value is null)
			throw new ArgumentNullException(nameof(value));
		// TypeOperand is the type tested against, e.g. string for x is string.
		WriteMemberInfo(writer, nameof(value.TypeOperand), value.TypeOperand);
		WriteProperty(writer, nameof(value.Expression), value.Expression);
	}

	protected virtual void WriteUnaryExpression(Utf8JsonWriter writer, UnaryExpression? value)
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(value is null)
			throw new ArgumentNullException(nameof(value));
		// Operand is null for a rethrow node, whose NodeType is Throw, and then only NodeType and
		// Type are written.
		WriteProperty(writer, nameof(value.Operand), value.Operand);
	}

	/// <summary>
	/// A missing key therefore means the child was null or a void default; otherwise the child's
	/// keys go inside an object under propertyName.
	/// </summary>
	protected virtual void WriteProperty(Utf8JsonWriter writer, string propertyName, Expression? value)
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(propertyName is null)
			throw new ArgumentNullException(nameof(propertyName));
		if(IsNullOrEmpty(value))
			return;
		writer.WriteStartObject(propertyName);
		try
		{
			WriteExpression(writer, value);
		}
		finally
		{
			// Runs even when the nested write throws, so every start written here gets its
			// matching end.
			writer.WriteEndObject();
		}
	}

	/// <summary>
	/// Writes a list of nodes as an array with one object per item under propertyName; an empty
	/// list writes no key, so absent and empty lists look the same in the output.
	/// </summary>
	protected virtual void WriteArray<TItem>(Utf8JsonWriter writer, string propertyName, IReadOnlyList<TItem> values, Action<Utf8JsonWriter, TItem>? customWriter = null) where TItem : Expression
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(propertyName is null)
			throw new ArgumentNullException(nameof(propertyName));
		if(values is null)
			throw new ArgumentNullException(nameof(values));
		int valuesCount = values.Count;
		if(valuesCount == 0)
			return;
		if(customWriter is null)
		{
			// WriteExpression is the default writer; inside the item object the depth is non-zero,
			// so it writes the node's keys into that object without wrapping it again.
			customWriter = WriteExpression;
		}
		writer.WriteStartArray(propertyName);
		for(int i = 0; i < valuesCount; i++)
		{
			writer.WriteStartObject();
			TItem value = values[i];
			customWriter(writer, value);
			writer.WriteEndObject();
		}
		writer.WriteEndArray();
	}

	/// <summary>
	/// A null member writes nothing, not even the key, which is how null constructors, comparisons
	/// and catch tests are skipped. A null propertyName opens an anonymous object, as needed for
	/// array entries.
	/// </summary>
	protected virtual void WriteMemberInfo(Utf8JsonWriter writer, string? propertyName, MemberInfo value, NCObject? ncutilsObject = null, Func<Type, bool>? declaringTypeCondition = null)
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(value is null)
			return;
		if(propertyName is null)
		{
			writer.WriteStartObject();
		}
		else
		{
			writer.WriteStartObject(propertyName);
		}
		bool writeName = true;
		// Example: typeof(List<int>) gives {Name:"List`1", Namespace:"System.Collections.Generic",
		// GenericTypeArguments:[{Name:"Int32", Namespace:"System"}]}.
		if(value is Type typeInfo)
		{
			bool writeFullDefinition = true;
			// Name and Namespace come from the generic definition. Each argument is written
			// through this method again, so nested arguments such as Dictionary<string, List<int>>
			// recurse to any depth.
			if(typeInfo.IsGenericType)
			{
				Type definitionTypeInfo = typeInfo.GetGenericTypeDefinition();
				Type[] genericTypeArguments = typeInfo.GetGenericArguments();
				WriteRawProperty(writer, nameof(definitionTypeInfo.Name), definitionTypeInfo.Name);
				writer.WriteString(nameof(definitionTypeInfo.Namespace), definitionTypeInfo.Namespace);
				writer.WriteStartArray(nameof(typeInfo.GenericTypeArguments));
				for(int i = 0, l = genericTypeArguments.Length; i < l; i++)
				{
					WriteMemberInfo(writer, null, genericTypeArguments[i]);
				}
				writer.WriteEndArray();
				writeName = false;
				writeFullDefinition = false;
			}
			// Non-generic types write Name here and clear writeName so the general Name step below
			// does not repeat it.
			if(writeName)
			{
				writer.WriteString(nameof(value.Name), value.Name);
				writeName = false;
			}
			if(writeFullDefinition)
			{
				writer.WriteString(nameof(typeInfo.Namespace), typeInfo.Namespace);
			}
		}
		// Generic methods write the definition's name plus a GenericArguments array; non-generic
		// methods, fields, properties and constructors fall through to the plain Name below.
		if(value is MethodInfo methodInfo && methodInfo.IsGenericMethod)
		{
			MethodInfo definitionMethodInfo = methodInfo.GetGenericMethodDefinition();
			Type[] genericMethodArgumentTypes = methodInfo.GetGenericArguments();
			WriteRawProperty(writer, nameof(definitionMethodInfo.Name), definitionMethodInfo.Name);
			writer.WriteStartArray("GenericArguments");
			for(int i = 0, l = genericMethodArgumentTypes.Length; i < l; i++)
			{
				WriteMemberInfo(writer, null, genericMethodArgumentTypes[i]);
			}
			writer.WriteEndArray();
			writeName = false;
		}
		if(writeName)
		{
			writer.WriteString(nameof(value.Name), value.Name);
		}
		// Declaring types are written recursively, so a nested type or a member lists its
		// containing types outward. Without the generic-parameter skip, an open type such as
		// List<> would recurse without end: its argument T has List<> as DeclaringType, whose
		// arguments are T again.
		Type? declaringType = value.DeclaringType;
		if(declaringType is not null &&
			!(value is Type { IsGenericParameter: true, DeclaringMethod: null }))
		{
			// The condition filters only this member's own declaring type; the recursive call gets
			// none, so deeper levels are always written.
			if(declaringTypeCondition is null ||
				declaringTypeCondition(declaringType))
				WriteMemberInfo(writer, nameof(value.DeclaringType), declaringType);
		}
		writer.WriteEndObject();
	}

	/// <summary>
	/// Target is recorded only as its ToString text, and a static method's null Target becomes an
	/// explicit JSON null.
	/// </summary>
	protected virtual void WriteDelegate(Utf8JsonWriter writer, string propertyName, Delegate value)
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(propertyName is null)
			throw new ArgumentNullException(nameof(propertyName));
		if(value is null)
			throw new ArgumentNullException(nameof(value));
		writer.WriteStartObject(propertyName);
		WriteMemberInfo(writer, nameof(value.Method), value.Method);
		if(value.Target is not null)
		{
			writer.WriteString(nameof(value.Target), value.Target.ToString());
		}
		else
		{
			writer.WriteNull(nameof(value.Target));
		}
		writer.WriteEndObject();
	}

	/// <summary>
	/// Unlike WriteArray, this writes the array even when it is empty, and keys it "Bindings" in
	/// every case, taken from MemberInitExpression.
	/// </summary>
	protected virtual void WriteMemberBindings(Utf8JsonWriter writer, string propertyName, IReadOnlyList<MemberBinding> bindings, Type ignoredDeclarationType)
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(propertyName is null)
			throw new ArgumentNullException(nameof(propertyName));
		if(bindings is null)
			throw new ArgumentNullException(nameof(bindings));
		if(ignoredDeclarationType is null)
			throw new ArgumentNullException(nameof(ignoredDeclarationType));
		int bindingsCount = bindings.Count;
		writer.WriteStartArray(nameof(MemberInitExpression.Bindings));
		for(int i = 0; i < bindingsCount; i++)
		{
			WriteMemberBinding(writer, bindings[i], ignoredDeclarationType);
		}
		writer.WriteEndArray();
	}

	protected virtual void WriteMemberBinding(Utf8JsonWriter writer, MemberBinding binding, Type ignoredDeclarationType)
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(binding is null)
			throw new ArgumentNullException(nameof(binding));
		if(ignoredDeclarationType is null)
			throw new ArgumentNullException(nameof(ignoredDeclarationType));
		writer.WriteStartObject();
		writer.WriteString(nameof(binding.BindingType), $"{binding.BindingType}");
		// The member's DeclaringType is dropped when it equals the constructed type. For example,
		// Age on new Person { Age = 3 } is written by name only, while a member inherited from a
		// base class still names that base.
		WriteMemberInfo(writer, nameof(binding.Member), binding.Member,
			declaringTypeCondition: x => x != ignoredDeclarationType);
		// Assignment writes the value under Expression, ListBinding its collection initializers,
		// and MemberBinding its nested bindings. The same constructed type is passed down, so
		// nested members declared on other types keep their DeclaringType.
		switch(binding)
		{
			case MemberAssignment memberAssignment:
				WriteProperty(writer, nameof(memberAssignment.Expression), memberAssignment.Expression);
				break;
			case MemberListBinding memberListBinding:
				WriteElementInitializers(writer, nameof(memberListBinding.Initializers), memberListBinding.Initializers, ignoredDeclarationType);
				break;
			case MemberMemberBinding memberMemberBinding:
				WriteMemberBindings(writer, nameof(memberMemberBinding.Bindings), memberMemberBinding.Bindings, ignoredDeclarationType);
				break;
		}
		writer.WriteEndObject();
	}

	/// <summary>
	/// Each collection initializer becomes an object of its Add arguments and Add method; an empty
	/// list writes no key.
	/// </summary>
	private void WriteElementInitializers(Utf8JsonWriter writer, string propertyName, IReadOnlyList<ElementInit> initializers, Type ignoredDeclarationType)
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(propertyName is null)
			throw new ArgumentNullException(nameof(propertyName));
		if(initializers is null)
			throw new ArgumentNullException(nameof(initializers));
		if(ignoredDeclarationType is null)
			throw new ArgumentNullException(nameof(ignoredDeclarationType));
		int initializersCount = initializers.Count;
		if(initializersCount == 0)
			return;
		writer.WriteStartArray(propertyName);
		for(int i = 0; i < initializersCount; i++)
		{
			writer.WriteStartObject();
			ElementInit initializer = initializers[i];
			WriteArray(writer, nameof(initializer.Arguments), initializer.Arguments);
			WriteMemberInfo(writer, nameof(initializer.AddMethod), initializer.AddMethod,
				declaringTypeCondition: x => x != ignoredDeclarationType);
			writer.WriteEndObject();
		}
		writer.WriteEndArray();
	}

	/// <summary>
	/// Treats the void default node as empty because it does nothing; a default of a non-void type,
	/// e.g. default(int), is a real value and is not empty.
	/// </summary>
	protected virtual bool IsNullOrEmpty([NotNullWhen(false)] Expression? value)
	{
		if(value is null)
			return true;
		return value is DefaultExpression defaultExpression &&
		       defaultExpression.Type == typeof(void);
	}

	/// <summary>
	/// The value is wrapped in quotes and written raw, bypassing the writer's escaping, so a
	/// generic name such as List`1 appears with its backtick unchanged; a null value becomes JSON
	/// null.
	/// </summary>
	protected virtual void WriteRawProperty(Utf8JsonWriter writer, string propertyName, string? value)
	{
		if(writer is null)
			throw new ArgumentNullException(nameof(writer));
		if(propertyName is null)
			throw new ArgumentNullException(nameof(propertyName));
		if(value is null)
		{
			writer.WriteNull(propertyName);
			return;
		}
		writer.WritePropertyName(propertyName);
		writer.WriteRawValue("\"" + value + "\"");
	}

	/// <summary>
	/// Converter over Expression? that is returned for every Expression-derived type; its only work
	/// is wrapping the node in an object and forwarding to the owner.
	/// </summary>
	private sealed class ExpressionConverter : JsonConverter<Expression?>
	{
		private readonly CoreJsonExpressionConverter _owner;

		internal ExpressionConverter(CoreJsonExpressionConverter owner)
		{
			_owner = owner;
		}

		public override Expression? Read(ref Utf8JsonReader reader, Type? typeToConvert, JsonSerializerOptions? options)
		{
			throw new CoreMemberAccessNotSupportedException(this, nameof(Read));
		}

		public override void Write(Utf8JsonWriter writer, Expression? value, JsonSerializerOptions? options)
		{
			// Opening the object here makes CurrentDepth non-zero, so the owner's WriteExpression
			// writes its keys into this object instead of opening another.
			writer.WriteStartObject();
			_owner.WriteExpression(writer, value);
			writer.WriteEndObject();
		}
	}
}
