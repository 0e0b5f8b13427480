namespace quatelor.Framework.Resources
{
	using System;
	
	
	/// <summary>
	///   A strongly-typed resource class, for looking up localized strings, etc.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class CoreEnumResources
	{
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal CoreEnumResources()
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
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("quatelor.Framework.Resources.CoreEnumResources", typeof(CoreEnumResources).Assembly);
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
		///   Looks up a localized string similar to Running.
		/// </summary>
		internal static string AsyncComponentState_Running
		{
			get
			{
				return ResourceManager.GetString("AsyncComponentState_Running", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Starting.
		/// </summary>
		internal static string AsyncComponentState_Starting
		{
			get
			{
				return ResourceManager.GetString("AsyncComponentState_Starting", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Stopped.
		/// </summary>
		internal static string AsyncComponentState_Stopped
		{
			get
			{
				return ResourceManager.GetString("AsyncComponentState_Stopped", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Stopping.
		/// </summary>
		internal static string AsyncComponentState_Stopping
		{
			get
			{
				return ResourceManager.GetString("AsyncComponentState_Stopping", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Critical.
		/// </summary>
		internal static string LoggingLevel_Critical
		{
			get
			{
				return ResourceManager.GetString("LoggingLevel_Critical", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Debug.
		/// </summary>
		internal static string LoggingLevel_Debug
		{
			get
			{
				return ResourceManager.GetString("LoggingLevel_Debug", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Error.
		/// </summary>
		internal static string LoggingLevel_Error
		{
			get
			{
				return ResourceManager.GetString("LoggingLevel_Error", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Fatal.
		/// </summary>
		internal static string LoggingLevel_Fatal
		{
			get
			{
				return ResourceManager.GetString("LoggingLevel_Fatal", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Information.
		/// </summary>
		internal static string LoggingLevel_Information
		{
			get
			{
				return ResourceManager.GetString("LoggingLevel_Information", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to None.
		/// </summary>
		internal static string LoggingLevel_None
		{
			get
			{
				return ResourceManager.GetString("LoggingLevel_None", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Trace.
		/// </summary>
		internal static string LoggingLevel_Trace
		{
			get
			{
				return ResourceManager.GetString("LoggingLevel_Trace", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Warning.
		/// </summary>
		internal static string LoggingLevel_Warning
		{
			get
			{
				return ResourceManager.GetString("LoggingLevel_Warning", resourceCulture);
			}
		}
	}
}
