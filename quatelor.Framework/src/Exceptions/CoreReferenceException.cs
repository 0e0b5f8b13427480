/*
 * Builds an exception whose text is looked up only when Message is read. The text comes from a
 * static string property, or a parameterless static method, named by a stored type name and member
 * name. The type name is written in the effective resolver mode, with commas inside names escaped
 * as backslash-comma. Later it is split on unescaped commas and resolved against the calling
 * assembly, all loaded assemblies or Type.GetType, and every hit is cached in one of two static
 * dictionaries. A non-blank text found this way is formatted with ReferenceParameters and may get
 * the member name as a prefix; otherwise the message falls back to Type.Member(parameters).
 */
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using quatelor.Framework.Enums;
using quatelor.Framework.Helpers;
using quatelor.Framework.Resources;
using JetBrains.Annotations;


namespace quatelor.Framework.Exceptions
{	public class CoreReferenceException : Exception
	{
		/// <summary>
		/// Innermost argument in GetEffectiveTypeResolverMode's chain; together with the settings
		/// it decides how GetReferenceTypeName writes the declaring type when SplitExpression
		/// builds a name.
		/// </summary>
		private const eCoreTypeResolverMode DefaultTypeResolverMode = eCoreTypeResolverMode.AssemblySimpleName;
		/// <summary>
		/// Matches a comma with no backslash before it, so commas escaped by EscapeName are not
		/// split on; for example A\,B, Asm splits only at the comma before Asm.
		/// </summary>
		private const string AssemblyNameSplitPattern = "((?<!\\\\),)";

		private static readonly ArrayPool<string> SharedStringArrayPool = ArrayPool<string>.Shared;
		private static readonly Regex AssemblyNameSplitRegEx = new Regex(AssemblyNameSplitPattern, RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase | RegexOptions.Singleline);
		/// <summary>
		/// Holds types found by scanning all loaded assemblies, keyed ordinally by trimmed full
		/// name; hits in the calling assembly and failed lookups are not stored, so a miss rescans
		/// on every call.
		/// </summary>
		private static readonly ConcurrentDictionary<string,Type> TypeByTypeFullName = new ConcurrentDictionary<string,Type>(StringComparer.Ordinal);
		/// <summary>
		/// Holds types found in an assembly chosen by simple name, keyed by the trimmed (assembly
		/// name, type name) pair; only hits are stored.
		/// </summary>
		private static readonly ConcurrentDictionary<ValueTuple<string,string>,Type> TypeByAssemblySimpleName = new ConcurrentDictionary<ValueTuple<string,string>,Type>();

		/// <summary>
		/// A single object shared by every thread; its values are passed into the resolution of the
		/// per-thread values.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static CoreReferenceExceptionSettings GlobalSettings { get; } = new CoreReferenceExceptionGlobalSettings();

		/// <summary>
		/// Per-thread settings, so a change affects only names built or messages read on the thread
		/// that made it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static CoreReferenceExceptionSettings CurrentSettings { get; } = new CoreReferenceExceptionCurrentSettings();

		/// <summary>
		/// Accepts bodies such as () =&gt; SomeType.Property or () =&gt; SomeType.Method(); any
		/// other body, a constant for instance, throws. The effective resolver mode at this moment
		/// decides the name's shape and so which resolution path Message later takes.
		/// </summary>
		public static void SplitExpression(Expression<Func<string>> expression, out string referenceTypeName, out string referenceMemberName)
		{
			if (expression == null) { throw new ArgumentNullException(nameof(expression)); }
			var body = expression.Body;

			MemberInfo member;

			if (body is MemberExpression memberExpression)
			{	member = memberExpression.Member;
			}
			else if (body is MethodCallExpression methodCallExpression)
			{	member = methodCallExpression.Method;
			}
			else
			{
				throw new CoreFailedToAnalyzeExpressionException(nameof(expression));
			}
			// A member without a declaring type yields no name and is rejected here rather than
			// stored with a null type.
			referenceTypeName = GetReferenceTypeName(member.DeclaringType) ?? throw new CoreInvalidOperationException(typeof(CoreReferenceException), nameof(SplitExpression));
			referenceMemberName = member.Name;
		}

		/// <summary>
		/// Fills the caller's array with up to three parts cut at the first two unescaped commas
		/// and returns how many were found. Example: Ns.Errors, MyAsm matches at index 9, so
		/// array[0] is Ns.Errors. With no second match, array[1] is ' MyAsm' with its leading
		/// space, which later callers trim. With a second match, array[1] is the text between the
		/// two commas and array[2] is everything after the first comma.
		/// </summary>
		[MustUseReturnValue]
		private static ArraySegment<string> SplitReferenceTypeName(string referenceTypeName,
			[ValueRange(3, Int32.MaxValue)] string[] array)
		{
			if (referenceTypeName == null) { throw new ArgumentNullException(nameof(referenceTypeName)); }
			if (array == null) { throw new ArgumentNullException(nameof(array)); }
			// Three slots are required because up to three parts are written; a pooled array may
			// be longer, which does no harm.
			if (array.Length < 3) { throw new CoreCollectionTooSmallException(nameof(array)); }

			var match = AssemblyNameSplitRegEx.Match(referenceTypeName);
			if (!match.Success)
			{	array[0] = referenceTypeName;
				return new ArraySegment<string>(array, 0, 1);
			}
			var index = match.Index;

			array[0] = referenceTypeName.Substring(0, index);
			index += match.Length;
			match = match.NextMatch();

			if (!match.Success)
			{	array[1] = referenceTypeName.Substring(index);
				return new ArraySegment<string>(array, 0, 2);
			}
			var index2 = match.Index;

			array[1] = referenceTypeName.Substring(index, (index2 - index));
			array[2] = referenceTypeName.Substring(index);
			return new ArraySegment<string>(array, 0, 3);
		}

		/// <summary>
		/// In AssemblySimpleName mode the result is escaped full name, comma, escaped assembly
		/// simple name, for example Ns.Errors, MyAsm, which splits into two parts. TypeFullName
		/// gives one part. AssemblyQualifiedName is returned unescaped. Default, or any value
		/// outside the enum, throws.
		/// </summary>
		private static string? GetReferenceTypeName(Type? referenceType)
		{
			if (referenceType == null) { return null; }
			switch (GetEffectiveTypeResolverMode())
			{	case eCoreTypeResolverMode.AssemblyQualifiedName:
					return referenceType.AssemblyQualifiedName;

				case eCoreTypeResolverMode.AssemblySimpleName:
					return EscapeName(referenceType.FullName) + ", " + EscapeName(referenceType.Assembly.GetName().Name);

				case eCoreTypeResolverMode.TypeFullName:
					return EscapeName(referenceType.FullName);

				case eCoreTypeResolverMode.Default:
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Chooses the lookup by the number of parts: one part is a full type name, two are type
		/// name and assembly simple name, and three go whole to Type.GetType. Returns false for a
		/// null name or when nothing is found.
		/// </summary>
		private static bool TryResolveReferenceType(string referenceTypeName, Assembly callingAssembly, [NotNullWhen(true)] out Type? referenceType)
		{
			if (callingAssembly == null) { throw new ArgumentNullException(nameof(callingAssembly)); }
			if (referenceTypeName == null)
			{	referenceType = null;
				return false;
			}

			// The rented array is cleared when it is returned in finally, so the two-part case
			// copies its parts out before leaving the try block.
			var referenceTypeNameSplit = SharedStringArrayPool.Rent(3);
			try
			{	var split = SplitReferenceTypeName(referenceTypeName, referenceTypeNameSplit);

				switch (split.Count)
				{	case 1:
						referenceType = GetTypeByTypeFullName(UnescapeName(referenceTypeName), callingAssembly);
						break;

					case 2:
						var array = split.Array!;
						var typeName = UnescapeName(array[0])!;
						var assemblyName = UnescapeName(array[1])!;
						referenceType = GetTypeByAssemblySimpleName(assemblyName, typeName);
						break;

					case 3:
						// An assembly-qualified name, with its version, culture and key fields,
						// always has at least two commas and ends up here.
						referenceType = Type.GetType(referenceTypeName);
						break;

					default:
						throw new FormatException(nameof(referenceTypeName));
				}
			}
			finally
			{	SharedStringArrayPool.Return(referenceTypeNameSplit, true);
			}
			return referenceType != null;
		}

		/// <summary>
		/// Looks in the calling assembly first, without caching, then in the cache, then in every
		/// loaded assembly in the order the AppDomain lists them, taking the first that defines the
		/// name.
		/// </summary>
		private static Type? GetTypeByTypeFullName(string typeFullName, Assembly callingAssembly)
		{
			typeFullName = typeFullName.Trim();

			var type = callingAssembly.GetType(typeFullName);
			if (type != null) { return type; }

			if (TypeByTypeFullName.TryGetValue(typeFullName, out type)) { return type; }

			type =
			(
				from referencedAssembly in AppDomain.CurrentDomain.GetAssemblies()
				let referencedType = referencedAssembly.GetType(typeFullName)
				where referencedType != null
				select referencedType

			).FirstOrDefault();
			if (type != null)
			{	type = TypeByTypeFullName.GetOrAdd(typeFullName, type);
			}
			return type;
		}

		private static Type? GetTypeByAssemblySimpleName(string assemblySimpleName, string typeFullName)
		{
			// Trimming removes the space after the separator comma, turning ' MyAsm' into MyAsm,
			// so cache keys and the exact simple-name comparison below match.
			assemblySimpleName = assemblySimpleName.Trim();
			typeFullName = typeFullName.Trim();

			if (TypeByAssemblySimpleName.TryGetValue((assemblySimpleName, typeFullName), out var type)) { return type; }

			type =
			(
				from referencedAssembly in AppDomain.CurrentDomain.GetAssemblies()
				where referencedAssembly.GetName().Name == assemblySimpleName
				let referencedType = referencedAssembly.GetType(typeFullName)
				where referencedType != null
				select referencedType

			).FirstOrDefault();
			if (type != null)
			{	type = TypeByAssemblySimpleName.GetOrAdd((assemblySimpleName, typeFullName), type);
			}
			return type;
		}

		/// <summary>
		/// Escapes each comma as backslash-comma so names with commas, such as generic full names,
		/// survive splitting; UnescapeName reverses this, and null stays null.
		/// </summary>
		[return: NotNullIfNotNull("name")]
		private static String? EscapeName(string? name) => name?.Replace(",", @"\,", StringComparison.Ordinal);

		[return: NotNullIfNotNull("name")]
		private static String? UnescapeName(string? name) => name?.Replace(@"\,", ",", StringComparison.Ordinal);

		/// <summary>
		/// The thread's mode is resolved using the global mode, which is itself resolved using
		/// DefaultTypeResolverMode.
		/// </summary>
		private static eCoreTypeResolverMode GetEffectiveTypeResolverMode()
		{
			return CurrentSettings.TypeResolverMode.Resolve(GlobalSettings.TypeResolverMode.Resolve(DefaultTypeResolverMode));
		}

		public string? ReferenceTypeName { get; }
		public string? ReferenceMemberName { get; }
		public string?[]? ReferenceParameters { get; }

		/// <summary>
		/// True or False on one instance overrides all settings for the prefix, while any other
		/// value defers to the settings. Of the constructors, only the expression ones set this to
		/// UseDefault.
		/// </summary>
		public eCoreTriState EmitMemberNameOverride { get; set; }

		/// <summary>
		/// Computed again on every read, using the assembly that reads Message. The same exception
		/// can therefore produce different text for different callers or after settings change, and
		/// the referenced static member runs each time.
		/// </summary>
		public override string Message
		{	get
			{
				var callingAssembly = Assembly.GetCallingAssembly();
				return ResolveMessage(callingAssembly);
			}
		}

		public CoreReferenceException(Expression<Func<string>> expression)
			: this(expression, null)
		{
		}

		/// <summary>
		/// parameters is stored as passed, not copied, so later changes to the array show in the
		/// message.
		/// </summary>
		public CoreReferenceException(Expression<Func<string>> expression, [CanBeNull, ItemCanBeNull] params string?[]? parameters)
		{
			SplitExpression(expression, out var referenceTypeName, out var referenceMemberName);

			ReferenceTypeName = referenceTypeName;
			ReferenceMemberName = referenceMemberName;
			ReferenceParameters = parameters;

			EmitMemberNameOverride = eCoreTriState.UseDefault;
		}

		public CoreReferenceException(string referenceTypeName, string referenceMemberName)
			: this(referenceTypeName, referenceMemberName, null)
		{
		}

		public CoreReferenceException(string referenceTypeName, string referenceMemberName, [CanBeNull, ItemCanBeNull] string?[]? referenceParameters)
		{
			ReferenceTypeName = referenceTypeName;
			ReferenceMemberName = referenceMemberName;
			ReferenceParameters = referenceParameters;
		}

		public CoreReferenceException(Type referenceType, string referenceMemberName)
			: this(referenceType, referenceMemberName, null)
		{
		}

		/// <summary>
		/// Stores the assembly-qualified name whatever the resolver mode, so these exceptions
		/// resolve through Type.GetType.
		/// </summary>
		public CoreReferenceException(Type referenceType, string referenceMemberName, [CanBeNull, ItemCanBeNull] params string?[]? referenceParameters)
		{
			if (referenceType == null) { throw new ArgumentNullException(nameof(referenceType)); }
			ReferenceTypeName = referenceType.AssemblyQualifiedName ?? throw new CoreInvalidOperationException(this, ".ctor");
			ReferenceMemberName = referenceMemberName;
			ReferenceParameters = referenceParameters;
		}

		/// <summary>
		/// A null or whitespace pattern, including one from an unresolved type or member, gives the
		/// plain Type.Member(parameters) text.
		/// </summary>
		[Pure]
		private string ResolveMessage(Assembly callingAssembly)
		{
			string? messagePattern = ResolveMessagePattern(callingAssembly);
			if (!String.IsNullOrWhiteSpace(messagePattern))
			{	return FormatMessageWithPattern(messagePattern);
			}
			return FormatMessageWithoutPattern();
		}

		/// <summary>
		/// Yields text only from a static property getter or a static parameterless method whose
		/// value is a string; instance members, fields and other member kinds give null.
		/// </summary>
		[Pure]
		private string? ResolveMessagePattern(Assembly callingAssembly)
		{
			var member = ResolveMember(callingAssembly);
			if (member == null) { return null; }
			switch (member)
			{	case PropertyInfo propertyInfo:
					return (propertyInfo.GetMethod?.IsStatic == true) ? propertyInfo.GetValue(null) as string : null;

				case MethodInfo methodInfo:
					return (methodInfo.IsStatic && methodInfo.GetParameters().Length == 0) ? methodInfo.Invoke(null, null) as string : null;

				default:
					return null;
			}
		}

		/// <summary>
		/// Searches only members declared on the type itself, not inherited ones, and takes the
		/// first whose name equals ReferenceMemberName.
		/// </summary>
		[Pure]
		[MustUseReturnValue]
		private MemberInfo? ResolveMember(Assembly callingAssembly)
		{
			if (!TryResolveReferenceType(ReferenceTypeName!, callingAssembly, out var refType)) { return null; }
			return refType.GetTypeInfo().DeclaredMembers.FirstOrDefault(x => x.Name == ReferenceMemberName);
		}

		/// <summary>
		/// Example: ReferenceTypeName Ns.Errors, MyAsm, member NotFound and parameters a and b give
		/// Ns.Errors.NotFound(a, b); without parameters the parentheses are left out. The type part
		/// is the first split part as stored, so escaped commas keep their backslashes.
		/// </summary>
		[Pure]
		private string FormatMessageWithoutPattern()
		{
			string typeName;
			var referenceTypeNameSplit = SharedStringArrayPool.Rent(3);
			try
			{	typeName = SplitReferenceTypeName(ReferenceTypeName!, referenceTypeNameSplit).Array![0];
			}
			finally
			{	SharedStringArrayPool.Return(referenceTypeNameSplit, true);
			}

			var message = new StringBuilder();
			message.Append(typeName);
			message.Append('.');
			message.Append(ReferenceMemberName);

			var hasParameters = false;
			var count = ((ReferenceParameters != null) ? ReferenceParameters.Length : 0);
			for (var index = 0; index < count; index++)
			{	var parameter = ReferenceParameters![index];
				if (hasParameters)
				{	message.Append(", ");
				}
				else
				{	message.Append('(');
					hasParameters = true;
				}
				// A null parameter appends nothing, leaving an empty place between separators.
				message.Append(parameter);
			}

			if (hasParameters)
			{	message.Append(')');
			}
			return message.ToString();
		}

		/// <summary>
		/// With null parameters the pattern is used literally, braces included. Any exception
		/// thrown in the try block, such as a FormatException for a placeholder without a matching
		/// parameter, returns the raw pattern without the prefix.
		/// </summary>
		[Pure]
		private string FormatMessageWithPattern(string pattern)
		{	try
			{
				// Example: pattern Value {0} is invalid, parameter x and member BadValue give
				// BadValue: Value x is invalid when the prefix is on.
				var msgString = ((ReferenceParameters == null)
					? pattern
					:	String.Format
						(	CultureInfo.CurrentCulture,
							pattern,
							ReferenceParameters.Cast<object>().ToArray()
						)
				);
				return GetEffectiveEmitMemberName() ? ReferenceMemberName + ": " + msgString : msgString;
			}
			catch
			{	return pattern;
			}
		}

		/// <summary>
		/// The instance override decides when it is True or False; otherwise the thread's
		/// EmitMemberName is resolved using the global one, which is itself resolved using true.
		/// </summary>
		private bool GetEffectiveEmitMemberName()
		{
			switch (EmitMemberNameOverride)
			{	case eCoreTriState.False: return false;
				case eCoreTriState.True: return true;
			}
			return CurrentSettings.EmitMemberName.ToBoolean(GlobalSettings.EmitMemberName.ToBoolean(true));
		}
	} // class CoreReferenceException
} // ns
