/*
 * Declares registration hooks for the data framework's services. Every hook takes the same
 * ICoreIOCRegistry, so an implementing module adds its IOC registrations for one service per call.
 * The interface declares no priority itself; that comes from the separate module interfaces named
 * in its summary. Several hooks come in pairs, such as factories and a default factory, or a
 * factory and its adapter factory.
 */
using System;
using quatelor.Framework.Components;

namespace quatelor.Framework.BootstrapperModules
{
	/// <summary>
	/// An interface for all modules that add IOC registrations for the Framework.Data framework.<br/>
	/// <note type="important">The implementing module should use <see cref="ICoreIOCManagableModule"/>
	/// or <see cref="CoreIOCModuleBase"/> to get the priority property defined.</note>
	/// </summary>
	[CLSCompliant(true)]
	public interface IDataFrameworkBootstrapperModule
	{
		/// <summary>
		/// Every hook returns void, so a module signals failure only by throwing, and its result is
		/// whatever it leaves registered in the registry.
		/// </summary>
		void RegisterDataModelMapperFactories(ICoreIOCRegistry registry);

		void RegisterDefaultDataModelMapperFactory(ICoreIOCRegistry registry);

		void RegisterDataModelMapperProvider(ICoreIOCRegistry registry);

		void RegisterLocalDbAccessorProvider(ICoreIOCRegistry registry);

		void RegisterDbOperators(ICoreIOCRegistry registry);

		void RegisterDefaultDbOperator(ICoreIOCRegistry registry);

		void RegisterValueConverterProvider(ICoreIOCRegistry registry);

		void RegisterCommandResolver(ICoreIOCRegistry registry);

		void RegisterTableResolver(ICoreIOCRegistry registry);

		void RegisterMemberMappingResolver(ICoreIOCRegistry registry);

		void RegisterDataResultReaderResolverConfigurator(ICoreIOCRegistry registry);

		void RegisterDefaultDbBaseExecutor(ICoreIOCRegistry registry);

		void RegisterDbCommandFactory(ICoreIOCRegistry registry);

		void RegisterDbCommandFactoryAdapterFactory(ICoreIOCRegistry registry);

		void RegisterDbCommandExecutorFactory(ICoreIOCRegistry registry);

		void RegisterDbBatchFactory(ICoreIOCRegistry registry);

		void RegisterDbBatchFactoryAdapterFactory(ICoreIOCRegistry registry);

		void RegisterDbBatchExecutorFactory(ICoreIOCRegistry registry);

		void RegisterDbContextCacheAdapterFactories(ICoreIOCRegistry registry);

		void RegisterDbContextCacheFactory(ICoreIOCRegistry registry);
	}
}
