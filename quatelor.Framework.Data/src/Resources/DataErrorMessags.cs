using System.Resources;

namespace quatelor.Framework.Resources;

/// <summary>
/// The error messages of the Data framework, read from <c>DataErrorMessags.resx</c>.
/// </summary>
internal static class DataErrorMessags
{
	private static readonly ResourceManager ResourceManager = new("quatelor.Framework.Resources.DataErrorMessags", typeof(DataErrorMessags).Assembly);

	/// <summary>The member "{0}" could not be mapped automatically from "{1}.{2}" to "{3}.{4}".</summary>
	internal static string DataModelAutoMemberMappingFailed_Format => ResourceManager.GetString(nameof(DataModelAutoMemberMappingFailed_Format))!;

	/// <summary>The command requires the transaction isolation level {0}.</summary>
	internal static string IsolationLevelRequired_Format0 => ResourceManager.GetString(nameof(IsolationLevelRequired_Format0))!;

	/// <summary>The command requires the transaction isolation level {0}, but the transaction runs at {1}.</summary>
	internal static string IsolationLevelRequired_Format1 => ResourceManager.GetString(nameof(IsolationLevelRequired_Format1))!;

	/// <summary>The LocalDB instance "{0}" is running and can not be deleted.</summary>
	internal static string LocalDbCanNotDeleteRunningInstance_Format => ResourceManager.GetString(nameof(LocalDbCanNotDeleteRunningInstance_Format))!;

	/// <summary>The LocalDB instance "{0}" does not exist.</summary>
	internal static string LocalDbInstanceMissing_Format => ResourceManager.GetString(nameof(LocalDbInstanceMissing_Format))!;

	/// <summary>LocalDB is not installed.</summary>
	internal static string LocalDbNotInstalled => ResourceManager.GetString(nameof(LocalDbNotInstalled))!;

	/// <summary>LocalDB {0} is not installed.</summary>
	internal static string LocalDbNotInstalled_Format => ResourceManager.GetString(nameof(LocalDbNotInstalled_Format))!;

	/// <summary>The command must not run inside a transaction.</summary>
	internal static string TransactionNotAllowed => ResourceManager.GetString(nameof(TransactionNotAllowed))!;

	/// <summary>The command must run inside a transaction.</summary>
	internal static string TransactionRequired => ResourceManager.GetString(nameof(TransactionRequired))!;
}
