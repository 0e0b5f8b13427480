namespace quatelor.Framework.Resources
{
	using System;
	
	
	/// <summary>
	///   A strongly-typed resource class, for looking up localized strings, etc.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class CoreIOCErrorMessages
	{
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal CoreIOCErrorMessages()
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
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("quatelor.Framework.Resources.CoreIOCErrorMessages", typeof(CoreIOCErrorMessages).Assembly);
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
		///   Looks up a localized string similar to Instance factory function returned null..
		/// </summary>
		internal static string InstanceFactoryReturnedNull
		{
			get
			{
				return ResourceManager.GetString("InstanceFactoryReturnedNull", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Multiple dependency injection constructors were found in bean &quot;{0}&quot;. In order to provide Castle Windsor with a constructor you need to overwrite constructor registration and pick single constructor instead of relying on lookup..
		/// </summary>
		internal static string MultipleDependencyInjectionConstructorsFound_Format
		{
			get
			{
				return ResourceManager.GetString("MultipleDependencyInjectionConstructorsFound_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to No valid dependency injection constructor was found for type &quot;{0}&quot;. Make sure type has either single default constructor or single constructor with dependency injection attribute..
		/// </summary>
		internal static string NoDependencyInjectionConstructorFound_Format
		{
			get
			{
				return ResourceManager.GetString("NoDependencyInjectionConstructorFound_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Tried to resolve type &quot;{0}&quot; using Castle but it is registered as scoped. To resolve using scoped please use Resolve method with activation scope as argument..
		/// </summary>
		internal static string TypeIsRegisteredAsScoped1_Format
		{
			get
			{
				return ResourceManager.GetString("TypeIsRegisteredAsScoped1_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Tried to release type &quot;{0}&quot; using Castle but it is registered as scoped. Do not use Castle to release scoped items..
		/// </summary>
		internal static string TypeIsRegisteredAsScoped2_Format
		{
			get
			{
				return ResourceManager.GetString("TypeIsRegisteredAsScoped2_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Tried to resolve type &quot;{0}&quot; using Castle but it is registered as singleton. To resolve using singleton please use get Instance property of the service..
		/// </summary>
		internal static string TypeIsRegisteredAsSingleton1_Format
		{
			get
			{
				return ResourceManager.GetString("TypeIsRegisteredAsSingleton1_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Tried to release type &quot;{0}&quot; using Castle but it is registered as singleton. Do not use Castle to release singleton items..
		/// </summary>
		internal static string TypeIsRegisteredAsSingleton2_Format
		{
			get
			{
				return ResourceManager.GetString("TypeIsRegisteredAsSingleton2_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Tried to resolve type &quot;{0}&quot; using Castle but it is registered as transient. To resolve transients we strongly encourage to use constructor injection, if that is not possible use factory interface..
		/// </summary>
		internal static string TypeIsRegisteredAsTransient1_Format
		{
			get
			{
				return ResourceManager.GetString("TypeIsRegisteredAsTransient1_Format", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Tried to release type &quot;{0}&quot; using Castle but it is registered as transient. Do not use Castle to release transient items..
		/// </summary>
		internal static string TypeIsRegisteredAsTransient2_Format
		{
			get
			{
				return ResourceManager.GetString("TypeIsRegisteredAsTransient2_Format", resourceCulture);
			}
		}
	}
}
