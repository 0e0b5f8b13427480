/*
 * Holds the two options that CoreReferenceException reads: whether text from the named member gets
 * the member name as a prefix, and how type names are written. The global class keeps plain values
 * shared by every thread. The per-thread class keeps one value per thread in ThreadLocal fields,
 * and CoreReferenceException resolves that value using the global one.
 */
using System.Diagnostics;
using System.Threading;
using quatelor.Framework.Enums;


namespace quatelor.Framework.Exceptions
{	public abstract class CoreReferenceExceptionSettings
	{	public abstract eCoreTriState EmitMemberName { get; set; }
		public abstract eCoreTypeResolverMode TypeResolverMode { get; set; }
	}

	internal sealed class CoreReferenceExceptionGlobalSettings : CoreReferenceExceptionSettings
	{
		/// <summary>
		/// Plain auto-properties with no synchronization, shared by all threads.
		/// </summary>
		public override eCoreTriState EmitMemberName { get; set; }
		public override eCoreTypeResolverMode TypeResolverMode { get; set; }

		internal CoreReferenceExceptionGlobalSettings()
		{
			EmitMemberName = eCoreTriState.UseDefault;
			TypeResolverMode = eCoreTypeResolverMode.Default;
		}
	}

	internal sealed class CoreReferenceExceptionCurrentSettings : CoreReferenceExceptionSettings
	{
		private readonly ThreadLocal<eCoreTriState> _emitMemberName;
		private readonly ThreadLocal<eCoreTypeResolverMode> _typeResolverMode;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public override eCoreTriState EmitMemberName
		{	get => (_emitMemberName.IsValueCreated) ? _emitMemberName.Value : eCoreTriState.UseDefault;
			set => _emitMemberName.Value = value;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public override eCoreTypeResolverMode TypeResolverMode
		{	get => (_typeResolverMode.IsValueCreated) ? _typeResolverMode.Value : eCoreTypeResolverMode.Default;
			set => _typeResolverMode.Value = value;
		}

		internal CoreReferenceExceptionCurrentSettings()
		{
			_emitMemberName = new ThreadLocal<eCoreTriState>(() => eCoreTriState.UseDefault);
			_typeResolverMode = new ThreadLocal<eCoreTypeResolverMode>(() => eCoreTypeResolverMode.Default);
		}

		/// <summary>
		/// Disposes both ThreadLocal fields on finalization, swallowing any exception they throw.
		/// </summary>
		~CoreReferenceExceptionCurrentSettings()
		{
			try
			{	_emitMemberName.Dispose();
				_typeResolverMode.Dispose();
			}
			catch { }
		}
	}
} // ns
