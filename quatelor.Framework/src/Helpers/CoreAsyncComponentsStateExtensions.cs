using quatelor.Framework.Enums;

namespace quatelor.Framework.Helpers
{
	/// <summary>
	/// extension helper for the <see cref="eCoreAsyncComponentState"/> enumeration
	/// </summary>
	public static class CoreAsyncComponentsStateExtensions
	{
		/// <summary>
		/// Gets a value indicating whether this instance is starting.
		/// </summary>
		/// <param name="state">The state.</param>
		/// <returns><c>true</c> if this instance is starting; otherwise, <c>false</c>.</returns>
		public static bool IsStarting(this eCoreAsyncComponentState state)
		{
			return state == eCoreAsyncComponentState.Starting;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is starting or running.
		/// </summary>
		/// <param name="state">The state.</param>
		/// <returns><c>true</c> if this instance is starting or running; otherwise, <c>false</c>.</returns>
		public static bool IsStartingOrRunning(this eCoreAsyncComponentState state)
		{
			return state == eCoreAsyncComponentState.Starting ||
			       state == eCoreAsyncComponentState.Running;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is running.
		/// </summary>
		/// <param name="state">The state.</param>
		/// <returns><c>true</c> if this instance is running; otherwise, <c>false</c>.</returns>
		public static bool IsRunning(this eCoreAsyncComponentState state)
		{
			return state == eCoreAsyncComponentState.Running;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is stopping.
		/// </summary>
		/// <param name="state">The state.</param>
		/// <returns><c>true</c> if this instance is stopping; otherwise, <c>false</c>.</returns>
		public static bool IsStopping(this eCoreAsyncComponentState state)
		{
			return state == eCoreAsyncComponentState.Stopping;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is stopping or stopped.
		/// </summary>
		/// <param name="state">The state.</param>
		/// <returns><c>true</c> if this instance is stopping or stopped; otherwise, <c>false</c>.</returns>
		public static bool IsStoppingOrStopped(this eCoreAsyncComponentState state)
		{
			return state == eCoreAsyncComponentState.Stopped ||
			       state == eCoreAsyncComponentState.Stopping;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is stopped.
		/// </summary>
		/// <param name="state">The state.</param>
		/// <returns><c>true</c> if this instance is stopped; otherwise, <c>false</c>.</returns>
		public static bool IsStopped(this eCoreAsyncComponentState state)
		{
			return state == eCoreAsyncComponentState.Stopped;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is pending or await state.
		/// </summary>
		/// <param name="state">The state.</param>
		/// <returns>
		///   <c>true</c> if this instance is pending or await state; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsPending(this eCoreAsyncComponentState state)
		{
			// The state is tested as a bit flag, so any value that shares a bit with Starting
			// counts as pending.
			return (state & eCoreAsyncComponentState.Starting) != 0;
		}
	}
}
