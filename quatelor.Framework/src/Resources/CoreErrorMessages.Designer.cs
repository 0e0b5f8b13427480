namespace quatelor.Framework.Resources
{
	using System;
	
	
	/// <summary>
	///   A strongly-typed resource class, for looking up localized strings, etc.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class CoreErrorMessages
	{
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal CoreErrorMessages()
		{
		}
		
		/// <summary>
		///   Returns the cached ResourceManager instance used by this class.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.Equals(null, resourceMan))
				{
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("quatelor.Framework.Resources.CoreErrorMessages", typeof(CoreErrorMessages).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		/// <summary>
		///   Overrides the current thread's CurrentUICulture property for all
		///   resource lookups using this strongly typed resource class.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Abstract class types of type &quot;{0}&quot; are not supported at this time..
		/// </summary>
		internal static string AbstractClassTypesNotSupported_Format
		{
			get
			{
				return ResourceManager.GetString("AbstractClassTypesNotSupported_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Argument &quot;{0}&quot; cannot be empty..
		/// </summary>
		internal static string ArgumentIsEmpty_Format
		{
			get
			{
				return ResourceManager.GetString("ArgumentIsEmpty_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Argument &quot;{0}&quot; cannot be null or empty..
		/// </summary>
		internal static string ArgumentIsNullOrEmpty_Format
		{
			get
			{
				return ResourceManager.GetString("ArgumentIsNullOrEmpty_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Argument &quot;{0}&quot; cannot be null or empty or whitespace..
		/// </summary>
		internal static string ArgumentIsNullOrWhiteSpace_Format
		{
			get
			{
				return ResourceManager.GetString("ArgumentIsNullOrWhiteSpace_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Valid range is {0} to {1}..
		/// </summary>
		internal static string ArgumentOutOfRange
		{
			get
			{
				return ResourceManager.GetString("ArgumentOutOfRange", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Cannot start because the component is in the &quot;{0}&quot; state which is not supported..
		/// </summary>
		internal static string AsyncComponentCanNotStart_Format
		{
			get
			{
				return ResourceManager.GetString("AsyncComponentCanNotStart_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Can not stop because the component is in the &quot;{0}&quot; state which is not supported..
		/// </summary>
		internal static string AsyncComponentCanNotStop_Format
		{
			get
			{
				return ResourceManager.GetString("AsyncComponentCanNotStop_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to &quot;{0}&quot; was called without a previous call to &quot;{1}&quot;..
		/// </summary>
		internal static string CallingResumeWithoutSuspend_Format
		{
			get
			{
				return ResourceManager.GetString("CallingResumeWithoutSuspend_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Collection was changed after enumeration was started by calling GetEnumerator method, therefore some or all items were returned..
		/// </summary>
		internal static string CollectionChanged
		{
			get
			{
				return ResourceManager.GetString("CollectionChanged", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Collection was changed after an enumerator was given away, therefore some or all items were returned. (See &quot;{0}&quot; for more information).
		/// </summary>
		internal static string CollectionChanged_Format
		{
			get
			{
				return ResourceManager.GetString("CollectionChanged_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Collection does not contain any items..
		/// </summary>
		internal static string CollectionIsEmpty
		{
			get
			{
				return ResourceManager.GetString("CollectionIsEmpty", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Collection &quot;{0}&quot; does not contain any items..
		/// </summary>
		internal static string CollectionIsEmpty_Format
		{
			get
			{
				return ResourceManager.GetString("CollectionIsEmpty_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Collection does not support editing..
		/// </summary>
		internal static string CollectionIsReadOnly
		{
			get
			{
				return ResourceManager.GetString("CollectionIsReadOnly", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Collection &quot;{0}&quot; does not support editing..
		/// </summary>
		internal static string CollectionIsReadOnly_Format
		{
			get
			{
				return ResourceManager.GetString("CollectionIsReadOnly_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Collection does not contain any items that are not empty..
		/// </summary>
		internal static string CollectionItemIsEmpty
		{
			get
			{
				return ResourceManager.GetString("CollectionItemIsEmpty", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to All items in collection Argument &quot;{0}&quot; cannot be empty..
		/// </summary>
		internal static string CollectionItemIsEmpty_Format1
		{
			get
			{
				return ResourceManager.GetString("CollectionItemIsEmpty_Format1", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Collection &quot;{0}&quot; does not contain any items that are not empty..
		/// </summary>
		internal static string CollectionItemIsEmpty_Format2
		{
			get
			{
				return ResourceManager.GetString("CollectionItemIsEmpty_Format2", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Collection is too large..
		/// </summary>
		internal static string CollectionTooLarge
		{
			get
			{
				return ResourceManager.GetString("CollectionTooLarge", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Collection &quot;{0}&quot; is too large..
		/// </summary>
		internal static string CollectionTooLarge_Format
		{
			get
			{
				return ResourceManager.GetString("CollectionTooLarge_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Collection contains too few items..
		/// </summary>
		internal static string CollectionTooSmall
		{
			get
			{
				return ResourceManager.GetString("CollectionTooSmall", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Collection &quot;{0}&quot; contains too few items..
		/// </summary>
		internal static string CollectionTooSmall_Format
		{
			get
			{
				return ResourceManager.GetString("CollectionTooSmall_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Type cannot be constructed because it does not provide default constructor. Add a public or protected constructor with no parameters. Type: &quot;{0}&quot;.
		/// </summary>
		internal static string ConstructorMissing
		{
			get
			{
				return ResourceManager.GetString("ConstructorMissing", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Type &quot;{0}&quot; is missing default constructor. Add a default constructor (public or protected)..
		/// </summary>
		internal static string ConstructorMissing_Type_Format
		{
			get
			{
				return ResourceManager.GetString("ConstructorMissing_Type_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Method has been called in wrong thread..
		/// </summary>
		internal static string CrossThreadCall
		{
			get
			{
				return ResourceManager.GetString("CrossThreadCall", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Expected &quot;DeserializedObject&quot;..
		/// </summary>
		internal static string DeserializedObjectExpected
		{
			get
			{
				return ResourceManager.GetString("DeserializedObjectExpected", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Enumeration was modified, operation may not continue..
		/// </summary>
		internal static string EnumerationHasChanged
		{
			get
			{
				return ResourceManager.GetString("EnumerationHasChanged", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Failed to analyze the expression..
		/// </summary>
		internal static string FailedToAnalyzeExpression
		{
			get
			{
				return ResourceManager.GetString("FailedToAnalyzeExpression", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Failed to analyze the expression. {0}.
		/// </summary>
		internal static string FailedToAnalyzeExpression_Format
		{
			get
			{
				return ResourceManager.GetString("FailedToAnalyzeExpression_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Failed to parse text &quot;{0}&quot; using format &quot;{1}&quot;..
		/// </summary>
		internal static string FailedToParseTextAsDate_Format
		{
			get
			{
				return ResourceManager.GetString("FailedToParseTextAsDate_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Failed to parse text &quot;{0}&quot; using format &quot;{1}&quot;..
		/// </summary>
		internal static string FailedToParseTextAsTime_Format
		{
			get
			{
				return ResourceManager.GetString("FailedToParseTextAsTime_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Expected a generic type definition..
		/// </summary>
		internal static string GenericTypeDefinitionExpected
		{
			get
			{
				return ResourceManager.GetString("GenericTypeDefinitionExpected", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Type &quot;{0}&quot; is an unbound generic type definition and is not supported at this time. (Missing type arguments)..
		/// </summary>
		internal static string GenericTypeDefinitionsNotSupported_Format
		{
			get
			{
				return ResourceManager.GetString("GenericTypeDefinitionsNotSupported_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Infinite recursion detected. Fix the logic so that function is not called recursively with same parameters..
		/// </summary>
		internal static string InfiniteRecursionDetected
		{
			get
			{
				return ResourceManager.GetString("InfiniteRecursionDetected", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Interface types of type &quot;{0}&quot; are not supported at this time..
		/// </summary>
		internal static string InterfaceTypesNotSupported_Format
		{
			get
			{
				return ResourceManager.GetString("InterfaceTypesNotSupported_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to  {0}.
		/// </summary>
		internal static string Interop_Format
		{
			get
			{
				return ResourceManager.GetString("Interop_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Cannot convert object of type &quot;{0}&quot; to type &quot;{1}&quot;..
		/// </summary>
		internal static string InvalidCast_Format
		{
			get
			{
				return ResourceManager.GetString("InvalidCast_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Operation is not valid due to the current state of the object. (&quot;{0}&quot;)..
		/// </summary>
		internal static string InvalidOperation_Format
		{
			get
			{
				return ResourceManager.GetString("InvalidOperation_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Cannot find the object because there is no object with the specified key in the system. Specified key contained invalid or no value..
		/// </summary>
		internal static string KeyNotFound
		{
			get
			{
				return ResourceManager.GetString("KeyNotFound", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Cannot find the object because there is no object with the specified key in the current collection. Specified key contained invalid value &quot;{0}&quot;..
		/// </summary>
		internal static string KeyNotFound_Object_Format
		{
			get
			{
				return ResourceManager.GetString("KeyNotFound_Object_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Cannot find the object because there is no object with the specified key in type &quot;{0}&quot;. Specified key contained invalid value &quot;{1}&quot;..
		/// </summary>
		internal static string KeyNotFound_Type_Format
		{
			get
			{
				return ResourceManager.GetString("KeyNotFound_Type_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Lock is required..
		/// </summary>
		internal static string LockRequired
		{
			get
			{
				return ResourceManager.GetString("LockRequired", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Read lock is required..
		/// </summary>
		internal static string LockRequiredRead
		{
			get
			{
				return ResourceManager.GetString("LockRequiredRead", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Read or upgradeable lock is required..
		/// </summary>
		internal static string LockRequiredReadUpgradeable
		{
			get
			{
				return ResourceManager.GetString("LockRequiredReadUpgradeable", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Write lock is required..
		/// </summary>
		internal static string LockRequiredWrite
		{
			get
			{
				return ResourceManager.GetString("LockRequiredWrite", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Member access is not supported for type &quot;{0}&quot;..
		/// </summary>
		internal static string MemberAccessNotSupported_Format
		{
			get
			{
				return ResourceManager.GetString("MemberAccessNotSupported_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Member &quot;{0}&quot; does not exist..
		/// </summary>
		internal static string MemberNotFound_Format
		{
			get
			{
				return ResourceManager.GetString("MemberNotFound_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to An assembly does not contain embedded resource..
		/// </summary>
		internal static string MissingEmbeddedResource
		{
			get
			{
				return ResourceManager.GetString("MissingEmbeddedResource", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Assembly &quot;{0}&quot; does not contain embedded resource &quot;{1}&quot;..
		/// </summary>
		internal static string MissingEmbeddedResource_Format
		{
			get
			{
				return ResourceManager.GetString("MissingEmbeddedResource_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Could not locate entry point &quot;{0}&quot; in native library &quot;{1}&quot;..
		/// </summary>
		internal static string NativeLibraryFunctionNotFound_Format
		{
			get
			{
				return ResourceManager.GetString("NativeLibraryFunctionNotFound_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Could not load native library. Could not locate entry point &quot;{0}&quot; in native library &quot;{1}&quot;..
		/// </summary>
		internal static string NativeLibraryLoadFailed_Format
		{
			get
			{
				return ResourceManager.GetString("NativeLibraryLoadFailed_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Could not locate entry point &quot;{0}&quot; in native library &quot;{1}&quot;..
		/// </summary>
		internal static string NativeLibraryUnloadFailed_Format
		{
			get
			{
				return ResourceManager.GetString("NativeLibraryUnloadFailed_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Object is disposing or has been disposed..
		/// </summary>
		internal static string ObjectIsDisposing
		{
			get
			{
				return ResourceManager.GetString("ObjectIsDisposing", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Object &quot;{0}&quot; is in state &quot;Disposing&quot; or &quot;Disposed&quot; and cannot accept the method call..
		/// </summary>
		internal static string ObjectIsDisposing_Object_Format
		{
			get
			{
				return ResourceManager.GetString("ObjectIsDisposing_Object_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Object of type &quot;{0}&quot; is in state &quot;Disposing&quot; or &quot;Disposed&quot; and cannot accept the method call..
		/// </summary>
		internal static string ObjectIsDisposing_Type_Format
		{
			get
			{
				return ResourceManager.GetString("ObjectIsDisposing_Type_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Operation has been cancelled. &quot;{0}&quot;.
		/// </summary>
		internal static string OperationCancelled_Format
		{
			get
			{
				return ResourceManager.GetString("OperationCancelled_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Process has encountered a fatal error! &quot;{0}&quot;..
		/// </summary>
		internal static string ProcessFault1_Format
		{
			get
			{
				return ResourceManager.GetString("ProcessFault1_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Can not execute/invoke library/platform specific member when library/platform is not available. &quot;{0}&quot;..
		/// </summary>
		internal static string ProcessFault2_Format
		{
			get
			{
				return ResourceManager.GetString("ProcessFault2_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Required expected state on a object does not match the actual state.
		///{0}.
		/// </summary>
		internal static string ProcessFault3_Format
		{
			get
			{
				return ResourceManager.GetString("ProcessFault3_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The data type or format is not supported. &quot;{0}&quot;..
		/// </summary>
		internal static string ProcessFault4_Format
		{
			get
			{
				return ResourceManager.GetString("ProcessFault4_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Property &quot;{0}&quot; is read only..
		/// </summary>
		internal static string PropertyIsReadOnly_Format
		{
			get
			{
				return ResourceManager.GetString("PropertyIsReadOnly_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Property &quot;{0}&quot; is write only..
		/// </summary>
		internal static string PropertyIsWriteOnly_Format
		{
			get
			{
				return ResourceManager.GetString("PropertyIsWriteOnly_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to When using expression to call method &quot;{0}&quot;, expression must be a lambda expression..
		/// </summary>
		internal static string SetOrder_InvalidExpression_ExpectingCallExpression_Format
		{
			get
			{
				return ResourceManager.GetString("SetOrder_InvalidExpression_ExpectingCallExpression_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to SetOrder ensuring expression must be a call expression with 2 or 3 arguments..
		/// </summary>
		internal static string SetOrder_InvalidExpression_ExpectingCallUsingTwoOrThreeArguments
		{
			get
			{
				return ResourceManager.GetString("SetOrder_InvalidExpression_ExpectingCallUsingTwoOrThreeArguments", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Expecting a call expression with a lambda expression as the second argument..
		/// </summary>
		internal static string SetOrder_InvalidExpression_ExpectingLambdaAsSecondArgumentOfCall
		{
			get
			{
				return ResourceManager.GetString("SetOrder_InvalidExpression_ExpectingLambdaAsSecondArgumentOfCall", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Expecting a member expression as the body of the call expression..
		/// </summary>
		internal static string SetOrder_InvalidExpression_ExpectingMemberExpressionAsBodyOfCall
		{
			get
			{
				return ResourceManager.GetString("SetOrder_InvalidExpression_ExpectingMemberExpressionAsBodyOfCall", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Expression expecting properties as members of the member expression..
		/// </summary>
		internal static string SetOrder_InvalidExpression_ExpectingPropertiesAsMembersOfMemberExpression
		{
			get
			{
				return ResourceManager.GetString("SetOrder_InvalidExpression_ExpectingPropertiesAsMembersOfMemberExpression", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to SetOrder ensuring because the expression cannot contain method &quot;{0}&quot;..
		/// </summary>
		internal static string SetOrder_InvalidExpression_MethodNotSupported_Format
		{
			get
			{
				return ResourceManager.GetString("SetOrder_InvalidExpression_MethodNotSupported_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Member &quot;{0}&quot; is static. This feature is not supported with static members..
		/// </summary>
		internal static string StaticMemberNotSupported_Format
		{
			get
			{
				return ResourceManager.GetString("StaticMemberNotSupported_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Stream can not read. Stream &quot;{0}&quot; (Type=&quot;{1}&quot;) does not support read operation..
		/// </summary>
		internal static string StreamCanNotRead
		{
			get
			{
				return ResourceManager.GetString("StreamCanNotRead", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Stream can not seek. Stream &quot;{0}&quot; (Type=&quot;{1}&quot;) does not support seek..
		/// </summary>
		internal static string StreamCanNotSeek
		{
			get
			{
				return ResourceManager.GetString("StreamCanNotSeek", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Stream can not write. Stream &quot;{0}&quot; (Type=&quot;{1}&quot;) does not support write operation..
		/// </summary>
		internal static string StreamCanNotWrite
		{
			get
			{
				return ResourceManager.GetString("StreamCanNotWrite", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Stream is read only. Stream &quot;{0}&quot; does not support write operation..
		/// </summary>
		internal static string StreamIsReadOnly
		{
			get
			{
				return ResourceManager.GetString("StreamIsReadOnly", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Invalid operation because stream is sequence and it does not support seek, therefore this operation is not supported..
		/// </summary>
		internal static string StreamIsSequence
		{
			get
			{
				return ResourceManager.GetString("StreamIsSequence", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Stream is write only. Stream &quot;{0}&quot; does not support read operation..
		/// </summary>
		internal static string StreamIsWriteOnly
		{
			get
			{
				return ResourceManager.GetString("StreamIsWriteOnly", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Stream&apos;s length is fixed and increasing its length is not supported. Stream &quot;{0}&quot;..
		/// </summary>
		internal static string StreamLengthIsFixed
		{
			get
			{
				return ResourceManager.GetString("StreamLengthIsFixed", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Task has been cancelled. &quot;{0}&quot;.
		/// </summary>
		internal static string TaskCancelled_Format
		{
			get
			{
				return ResourceManager.GetString("TaskCancelled_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Current time source is different from that requested. Please try to access time service if it does not raise exception..
		/// </summary>
		internal static string TimeSourceDifferent
		{
			get
			{
				return ResourceManager.GetString("TimeSourceDifferent", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Requested type &quot;{0}&quot; is not supported by this operation..
		/// </summary>
		internal static string TypeNotSupported1_Format
		{
			get
			{
				return ResourceManager.GetString("TypeNotSupported1_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Requested type &quot;{0}&quot; is not supported by operation &quot;{1}&quot;..
		/// </summary>
		internal static string TypeNotSupported2_Format
		{
			get
			{
				return ResourceManager.GetString("TypeNotSupported2_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Type &quot;{0}&quot; is unknown at this time..
		/// </summary>
		internal static string TypeUnknown1_Format
		{
			get
			{
				return ResourceManager.GetString("TypeUnknown1_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Type &quot;{0}&quot; is unknown at this time. (&quot;{1}&quot;).
		/// </summary>
		internal static string TypeUnknown2_Format
		{
			get
			{
				return ResourceManager.GetString("TypeUnknown2_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Cannot insert object to the cache because key already exists..
		/// </summary>
		internal static string UniqueKeyConstraint
		{
			get
			{
				return ResourceManager.GetString("UniqueKeyConstraint", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Cannot insert object &quot;{0}&quot; to the cache because key already exists..
		/// </summary>
		internal static string UniqueKeyConstraint_Object_Format
		{
			get
			{
				return ResourceManager.GetString("UniqueKeyConstraint_Object_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Cannot insert object of type &quot;{0}&quot; to the cache because key already exists..
		/// </summary>
		internal static string UniqueKeyConstraint_Type_Format
		{
			get
			{
				return ResourceManager.GetString("UniqueKeyConstraint_Type_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Value converter does not support conversion..
		/// </summary>
		internal static string ValueConverterCannotConvert
		{
			get
			{
				return ResourceManager.GetString("ValueConverterCannotConvert", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Value converter does not support conversion back..
		/// </summary>
		internal static string ValueConverterCannotConvertBack
		{
			get
			{
				return ResourceManager.GetString("ValueConverterCannotConvertBack", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Provided value is too high. Valid range is {0} to {1}..
		/// </summary>
		internal static string ValueTooHigh_Format
		{
			get
			{
				return ResourceManager.GetString("ValueTooHigh_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Provided value is too low. Valid range is {0} to {1}..
		/// </summary>
		internal static string ValueTooLow_Format
		{
			get
			{
				return ResourceManager.GetString("ValueTooLow_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Value types of type &quot;{0}&quot; are not supported at this time..
		/// </summary>
		internal static string ValueTypesNotSupported_Format
		{
			get
			{
				return ResourceManager.GetString("ValueTypesNotSupported_Format", resourceCulture);
			}
		}
	}
}
