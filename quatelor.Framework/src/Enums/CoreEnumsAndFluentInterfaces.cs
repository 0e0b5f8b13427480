    using quatelor.Framework.Attributes;
    using quatelor.Framework.Components;
    using quatelor.Framework.Delegates;
    using quatelor.Framework.Models;
    using quatelor.Framework.Resources;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq.Expressions;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;

    #region NULL BEGINN

    #region GREP-1: 
    namespace quatelor.Framework.Enums
    {
        #region Enums: Core Type Resolver

        /// <summary>
        /// Enumeration of the available type resolving modes for the core type resolver.
        /// </summary>
        public enum eCoreTypeResolverMode
        {
            /// <summary>
            /// No specific type resolving mode will be used
            /// </summary>
            Default,

            /// <summary>
            /// The type resolver will use a type's assembly qualified name to resolve the target type
            /// </summary>
            AssemblyQualifiedName,

            /// <summary>
            /// The type resolver will use a type's assembly simple name to resolve the target type
            /// </summary>
            AssemblySimpleName,

            /// <summary>
            /// The type resolver will use a type's full name to resolve the target type
            /// </summary>
            TypeFullName
        }

        #endregion
        #region Enums: Core Time Source

        /// <summary>
        /// Enumeration of the available time sources.
        /// </summary>
        public enum eCoreTimeSource
        {
            /// <summary>
            /// No specific time source will be used, the .NET built-in system clock will be used instead.
            /// </summary>
            SystemClock,

            /// <summary>
            /// High precision timer will be used as time source.
            /// </summary>
            HighPrecisionTimer,
        }

        #endregion
        #region Enums: Core Data Storage

        /// <summary>
        /// Enumeration for the different flags for data size formatting.
        /// </summary>
        [Flags]
        public enum eCoreDataSizeFormat : byte
        {
            /// <summary>
            /// The default combination of formatting flags.
            /// </summary>
            Default = SI | Short,

            /// <summary>
            /// The SI flag indicates that 1000 be used for each increment of unit instead of 1024
            /// </summary>
            SI = (1 << 0),

            /// <summary>
            /// The Binary flag indicates a binary unit notation.
            /// </summary>
            Binary = (1 << 1),

            /// <summary>
            /// The Numeration flag skip the unit information in the returned string.
            /// </summary>
            Numeration = 3,

            /// <summary>
            /// The Scientific flag formats the returned string in a scientific notation to 
            /// help manage large numbers such as 1040 kb. The returned string would be 1.94E+6 KB.
            /// </summary>
            Scientific = (1 << 5),

            /// <summary>
            /// The Long flag uses long unit names.
            /// </summary>
            Long = (1 << 6),

            /// <summary>
            /// The Short flag uses short unit names.
            /// </summary>
            Short = (1 << 7),

            /// <summary>
            /// Mask of enumeration values to formatting mode
            /// </summary>
            Format = (Long | Short)
        }

        /// <summary>
        /// Enumeration data storage size units.
        /// </summary>
        public enum eCoreDataSizeUnit
        {
            /// <summary>
            /// No specific data storage size unit will be used
            /// </summary>
            None,

            /// <summary>
            /// Kilo, 1KB = 1024^(1) Bytes, or 1,024 Bytes.
            /// </summary>
            Kilo,

            /// <summary>
            /// Mega, 1MB = 1024^(2) Bytes, or 1,048,576 Bytes.
            /// </summary>
            Mega,

            /// <summary>
            /// Giga, 1GB = 1024^(3) Bytes, or 1,073,741,824 Bytes.
            /// </summary>
            Giga,

            /// <summary>
            /// Tera, 1TB = 1024^(4) Bytes, or 1,099,511,627,776 Bytes.
            /// </summary>
            Tera,

            /// <summary>
            /// Peta, 1PB = 1024^(5) Bytes, or 1,125,899,906,842,624 Bytes.
            /// </summary>
            Peta,

            /// <summary>
            /// Exa, 1EB = 1024^(6) Bytes, or 1,152,921,504,606,846,976 Bytes.
            /// </summary>
            Exa,

            /// <summary>
            /// Zetta, 1ZB = 1024^(7) Bytes, or 1,180,591,620,717,411,303,424 Bytes.
            /// </summary>
            Zetta,

            /// <summary>
            /// Yotta, 1YB = 1024^(8) Bytes, or 1,208,925,819,614,629,174,706,176 Bytes.
            /// </summary>
            Yotta,

            /// <summary>
            /// The maximum storage capacity used in this class.
            /// </summary>
            Max = Yotta
        }

        #endregion
        #region Enums: Core Variable Integer Encoding

        /// <summary>
        /// Enumeration for the available integer variable encoding options.
        /// </summary>
        public enum eCoreVarIntEncoding
        {
            /// <summary>
            /// Zero value, so a field or setting of this type that is never assigned falls back to
            /// this encoding.
            /// </summary>
            Default,
            /// <summary>
            /// Value 1. Stored or serialized values of this enum depend on this order, so new
            /// members belong after it.
            /// </summary>
            ZigZag
        }

        /// <summary>
        /// Enumeration of implementation strategies for core events.
        /// </summary>
        public enum eCoreEventImplementation
        {
            /// <summary>
            /// Zero value, so an unassigned field of this type selects this strategy.
            /// </summary>
            Weak,
            /// <summary>
            /// Value 1. Keep this order if the numbers are persisted or compared.
            /// </summary>
            Strong
        }

        #endregion
        #region Enums: Core IoC

        /// <summary>
        /// Enumeration of the available lifetimes of an IoC registration.
        /// </summary>
        public enum eCoreIOCLifetime
        {
            /// <summary>
            /// The type is not registered
            /// </summary>
            NotRegistered,

            /// <summary>
            /// A single instance is shared
            /// </summary>
            Singleton,

            /// <summary>
            /// One instance per scope is created
            /// </summary>
            Scoped,

            /// <summary>
            /// A new instance is created on each call
            /// </summary>
            Transient
        }

        /// <summary>
        /// Enumeration of the available filter flags for IoC mappings.
        /// </summary>
        [Flags]
        public enum eCoreIOCMappingFilter
        {
            /// <summary>
            /// Singleton mappings
            /// </summary>
            Singleton = (1 << 0),

            /// <summary>
            /// Transient mappings
            /// </summary>
            Transient = (1 << 1),

            /// <summary>
            /// Transient mappings
            /// </summary>
            [Obsolete("Will be removed in a future release. Use Transient instead.")]
            InstancePerCall = Transient,

            /// <summary>
            /// Scoped mappings
            /// </summary>
            Scoped = (1 << 2),

            /// <summary>
            /// Scoped mappings
            /// </summary>
            [Obsolete("Will be removed in a future release. Use Scoped instead.")]
            InstancePerScope = Scoped
        }

        /// <summary>
        /// Enumeration of the available name resolving modes for IoC mappings.
        /// </summary>
        public enum eCoreIOCNameResolving
        {
            /// <summary>
            /// Default name resolving
            /// </summary>
            Default,

            /// <summary>
            /// Only the name is used for resolving
            /// </summary>
            NameOnly,

            /// <summary>
            /// The name is used first for resolving
            /// </summary>
            NameFirst
        }

        /// <summary>
        /// Enumeration of the available route modes for IoC mappings.
        /// </summary>
        public enum eCoreIOCRouteMode
        {
            /// <summary>
            /// The route mode is determined automatically
            /// </summary>
            Auto,

            /// <summary>
            /// A single instance is shared
            /// </summary>
            Singleton,

            /// <summary>
            /// A new instance is created on each call
            /// </summary>
            Transient,

            /// <summary>
            /// A new instance is created on each call
            /// </summary>
            [Obsolete("Will be removed in a future release. Use Transient instead.")]
            InstancePerCall = Transient,

            /// <summary>
            /// One instance per scope is created
            /// </summary>
            Scoped = 3,

            /// <summary>
            /// One instance per scope is created
            /// </summary>
            [Obsolete("Will be removed in a future release. Use Scoped instead.")]
            InstancePerScope = Scoped
        }

        /// <summary>
        /// Enumeration of the available search scopes for IoC mappings.
        /// </summary>
        public enum eCoreIOCSearchScope
        {
            /// <summary>
            /// The ancestors are included in the search
            /// </summary>
            IncludeAncestors,

            /// <summary>
            /// Only the current level is searched
            /// </summary>
            CurrentLevelOnly
        }

        #endregion
        #region Enums: Core Invalid Order Expression

        /// <summary>
        /// Enumeration of the error codes of an invalid order expression.
        /// </summary>
        public enum eCoreInvalidOrderExpressionErrorCode
        {
            /// <summary>
            /// Zero value, so an unassigned error code reads as this member. The numbers 0 to 5
            /// follow declaration order, so insert new codes only at the end.
            /// </summary>
            ExpectingCallUsingTwoArguments,
            /// <summary>
            /// Value 1.
            /// </summary>
            ExpectingLambdaAsSecondArgumentOfCall,
            /// <summary>
            /// Value 2.
            /// </summary>
            ExpectingMemberExpressionAsBodyOfCall,
            /// <summary>
            /// Value 3.
            /// </summary>
            ExpectingPropertiesAsMembersOfMemberExpression,
            /// <summary>
            /// Value 4.
            /// </summary>
            MethodNotSupported,
            /// <summary>
            /// Value 5.
            /// </summary>
            ExpectingCallExpression
        }

        #endregion
        #region Enums: Core Tri State

        /// <summary>
        /// Enumeration for the core tri state types used by the core framework settings.
        /// </summary>
        public enum eCoreTriState
        {
            /// <summary>
            /// Indicates that a target setting should not be set, but a default value should be used instead
            /// </summary>
            [EnumMember(Value = null)]
            UseDefault = 0,

            /// <summary>
            /// Indicates a 'false' setting to be declared for a target setting
            /// </summary>
            [EnumMember(Value = "false")]
            False = -1,

            /// <summary>
            /// Indicates a 'true' setting to be declared for a target setting
            /// </summary>
            [EnumMember(Value = "true")]
            True = 1
        }

        #endregion
        #region Inum: Core String Utilities

        /// <summary>
        /// Defines the string match modes.
        /// </summary>
        public enum eCoreStringMatchMode
        {
            /// <summary>
            /// All match mode, where a filter will not have an effect on any specified condition
            /// </summary>
            All,

            /// <summary>
            /// Exact match mode (case insensitive), where the string's value has to match the condition expression exactly
            /// </summary>
            Exact,

            /// <summary>
            /// Exact match mode (case sensitive), where the string's value has to match the condition expression exactly
            /// </summary>
            ExactCaseSensitive,

            /// <summary>
            /// Like match mode (case insensitive), where the string's value has to contain the condition expression
            /// </summary>
            Like,

            /// <summary>
            /// Like match mode (case sensitive), where the string's value has to contain the condition expression
            /// </summary>
            LikeCaseSensitive,

            /// <summary>
            /// Regular expressions match mode (case insensitive), where the condition expression is interpreted as regular expression
            /// </summary>
            RegularExpressions,

            /// <summary>
            /// Regular expressions match mode (case sensitive), where the condition expression is interpreted as regular expression
            /// </summary>
            RegularExpressionsCaseSensitive,

            /// <summary>
            /// Glob expression match mode (case insensitive)
            /// </summary>
            Glob,

            /// <summary>
            /// Glob expression match mode (case sensitive)
            /// </summary>
            GlobCaseSensitive
        }

        /// <summary>
        /// Enumeration of the different options for changing a string's initial character strings.
        /// </summary>
        public enum eCoreStringCase
        {
            /// <summary>
            /// All characters will be uppercased, e.g. "Abc%3/&lt;*one." would become "ABC%3/&lt;*ONE."
            /// </summary>
            Upper,

            /// <summary>
            /// All characters will be lowercased, e.g. "Abc%3/&lt;*one." would become "abc%3/&lt;*one."
            /// </summary>
            Lower,

            /// <summary>
            /// The first character of each word will be uppercased and every other character of each word will be lowercased, e.g. "abC%3/&lt;*one." would become "Abc%3/&lt;*One."
            /// </summary>
            FirstUpper
        }

        #endregion
        #region Enums: Core Semaphore

        /// <summary>
        /// Mode for the task handling of a core semaphore instance.
        /// </summary>
        public enum eCoreSemaphoreMode
        {
            /// <summary>
            /// Semaphore mode is not specified, so a default value should be used instead.
            /// </summary>
            Unspecified = -1,

            /// <summary>
            /// The semaphore queue will be handled on a FIFO basis (First In First Out).
            /// </summary>
            FIFO,

            /// <summary>
            /// The semaphore gate will be handled on a LIFO basis (Last In First Out).
            /// </summary>
            LIFO
        }


        #endregion
        #region Enums: Core Logging

        /// <summary>
        /// Enumeration of the available logging levels which can be recorded for logging entries.
        /// </summary>
        [CoreEnumLocalizationResource(typeof(CoreEnumResources))]
        [CoreEnumLocalizationResourceName("LoggingLevel")]
        public enum eCoreLoggingLevel
        {
            /// <summary>
            /// Represents logging level for messages, that contains the most detailed messages. These messages may contain sensitive application data.
            /// These messages are disabled by default and should never be enabled in a production environment.
            /// </summary>
            Trace,

            /// <summary>
            /// Represents logging level for messages, that are used for interactive investigation during development. These logs should primarily contain information useful for debugging and have no long-term value. 
            /// </summary>
            Debug,

            /// <summary>
            /// Represents logging level for messages, that track the general flow of the application. These logs should have long-term value.
            /// </summary>
            Information,

            /// <summary>
            /// Represents logging level for messages, that highlight an abnormal or unexpected event in the application flow, but do not otherwise cause the application execution to stop.
            /// </summary>
            Warning,

            /// <summary>
            /// Represents logging level for messages, that highlight when the current flow of execution is stopped due to a failure. These should indicate a failure in the current activity, not an application-wide failure. 
            /// </summary>
            Error,

            /// <summary>
            /// Represents logging level for messages, that describe an unrecoverable application or system crash, or a catastrophic failure that requires immediate attention.
            /// </summary>
            Critical,

            /// <summary>
            /// Represents logging level for messages, that highlight when a system component has completely failed and cannot recover. These logs should indicate failure in a subsystem or component, not an application-wide failure. 
            /// </summary>
            Fatal,

            /// <summary>
            /// Not used for writing log messages. Specifies that no logging level should be enabled.
            /// </summary>
            None
        }

        #endregion
        #region Core Priority Enum

        /// <summary>
        /// Enumeration of the available halved priority levels of a core component.
        /// </summary>
        public enum eCorePriority2
        {
            /// <summary>
            /// Low priority
            /// </summary>
            Low = Min,

            /// <summary>
            /// High priority
            /// </summary>
            High = Max,

            /// <summary>
            /// Common priority value
            /// </summary>
            Regular = Low,

            /// <summary>
            /// Minimal available priority value
            /// </summary>
            Min = 0,

            /// <summary>
            /// Maximal available priority value
            /// </summary>
            Max = 1
        }

        /// <summary>
        /// Enumeration of the available triple staged priority levels of a core component.
        /// </summary>
        public enum eCorePriority3
        {
            /// <summary>
            /// Low priority
            /// </summary>
            Low = Min,

            /// <summary>
            /// Medium priority
            /// </summary>
            Medium = 0,

            /// <summary>
            /// High priority
            /// </summary>
            High = Max,

            /// <summary>
            /// Common priority value
            /// </summary>
            Regular = Medium,

            /// <summary>
            /// Minimal available priority value
            /// </summary>
            Min = -1,

            /// <summary>
            /// Maximal available priority value
            /// </summary>
            Max = 1
        }

        /// <summary>
        /// Enumeration of the available quintuple staged priority levels of a core component.
        /// </summary>
        public enum eCorePriority5
        {
            /// <summary>
            /// Significant low priority
            /// </summary>
            Lowest = Min,

            /// <summary>
            /// Marginal low priority
            /// </summary>
            Lower = -1,

            /// <summary>
            /// Medium priority
            /// </summary>
            Medium = 0,

            /// <summary>
            /// Marginal high priority
            /// </summary>
            Higher = 1,

            /// <summary>
            /// Significant high priority
            /// </summary>
            Highest = Max,

            /// <summary>
            /// Common priority value
            /// </summary>
            Regular = Medium,

            /// <summary>
            /// Minimal available priority value
            /// </summary>
            Min = -2,

            /// <summary>
            /// Maximal available priority value
            /// </summary>
            Max = 2
        }

        #endregion
        #region Enums: Core Task Scheduler Operator

        /// <summary>
        /// Enumeration of the available core task scheduler operators.
        /// </summary>
        public enum eCoreTaskSchedulerOperatorMode
        {
            /// <summary>
            /// A low level of system load will be targeted by the scheduler operator
            /// </summary>
            LowSystemLoad,

            /// <summary>
            /// A high level of time precision will be targeted by the scheduler operator
            /// </summary>
            HighPrecision
        }

        #endregion
        #region Enums: eCoreDispatcherPriority

        /// <summary>
        /// Enumeration to indicate the priority of the task to be scheduled to the dispatcher.
        /// </summary>
        public enum eCoreDispatcherPriority
        {
            #region Valid flags: async dispatcher tasks

            /// <summary>
            /// Invalid priority value.
            /// </summary>
            Invalid = -1,

            /// <summary>
            /// The method invocation will be scheduled when all other controls are quiescent, including when the system is idle.
            /// </summary>
            Inactive = 0,

            /// <summary>
            /// The method invocation will be scheduled when all other low priority controls are quiescent, but before ApplicationIdle and ContextIdle priority.
            /// </summary>
            SystemIdle = 1,

            /// <summary>
            /// The method invocation will be scheduled when all other low priority controls are quiescent, but before ContextIdle priority.
            /// </summary>
            ApplicationIdle = 2,

            /// <summary>
            /// The method invocation will be scheduled when all other low priority controls are quiescent.
            /// </summary>
            ContextIdle = 3,

            /// <summary>
            /// The method invocation will be scheduled with lower priority than user input events, but with
            /// higher priority than the ContextIdle, ApplicationIdle, SystemIdle and Inactive priority levels.
            /// </summary>
            Background = 4,

            /// <summary>
            /// The method invocation will be scheduled on the user interface thread at the same priority as input.
            /// This priority is for internal use only.
            /// </summary>
            Input = 5,

            /// <summary>
            /// The method invocation will be scheduled on the user interface thread at the same priority as ContentRendered.
            /// This priority is for internal use only.
            /// </summary>
            Loaded = 6,

            /// <summary>
            /// The method invocation will be scheduled on the user interface thread at the same priority as rendering.
            /// This priority is for internal use only.
            /// </summary>
            Render = 7,

            /// <summary>
            /// The method invocation will be scheduled on the user interface thread at the same priority as layout.
            /// This priority is for internal use only.
            /// </summary>
            Layout = 8,

            /// <summary>
            /// The method invocation will be scheduled on the user interface thread at the same priority as data binding.
            /// This priority is for internal use only.
            /// </summary>
            DataBind = 9,

            /// <summary>
            /// The method invocation will be scheduled on the user interface thread at the same priority as normal events.
            /// This priority is for internal use only.
            /// </summary>
            Normal = 10,

            /// <summary>
            /// The method invocation will be scheduled on the user interface thread with the highest priority possible.
            /// This priority is for internal use only.
            /// </summary>
            Send = 11,

            #endregion
        }

        /// <summary>
        /// Enumeration to indicate coalescing of tasks to be scheduled to the dispatcher.
        /// </summary>
        public enum eCoreDispatcherCoalesceMode
        {
            /// <summary>
            /// Only the most recent task is ran
            /// </summary>
            Unique,

            /// <summary>
            /// Scheduling is queued in a sequental manner. Nothing is cancelled and all tasks are ran.
            /// </summary>
            Sequence,

            /// <summary>
            /// All tasks are scheduled and only the most recent task is ran from queue.
            /// </summary>
            UniqueAndLast,
        }

        #endregion
        #region Synchronization: Async Component State

        /// <summary>
        /// Enumeration of synchronization states of an asynchronous component provider.
        /// </summary>
        [CoreEnumLocalizationResource(typeof(CoreEnumResources))]
        [CoreEnumLocalizationResourceName("AsyncComponentState")]
        public enum eCoreAsyncComponentState
        {
            /// <summary>
            /// Represents the stopped state of a service thread component.
            /// </summary>
            Stopped,

            /// <summary>
            /// Represents the starting state of a service thread component.
            /// </summary>
            Starting,

            /// <summary>
            /// Represents the running state of a service thread component.
            /// </summary>
            Running,

            /// <summary>
            /// Represents the stopping state of a service thread component.
            /// </summary>
            Stopping
        }

        #endregion
    }
    #endregion

    #region GREP-2: 
    namespace quatelor.Framework.Fluent
    {
        #region Fluent: Core Band Accessors

        /// <summary>
        /// Declares a basic fluent interface for collection branch access.
        /// </summary>
        public interface ICoreCollectionBranchAccessor
        {
            /// <summary>
            /// Creates a new branch by a <see cref="LambdaExpression"/>.
            /// </summary>
            /// <param name="conditionSelector"><see cref="LambdaExpression"/> for to identifying the condition that matches this branch.</param>
            /// <param name="priority">Indicates the branch search priority.</param>
            /// <param name="p1">Parameter 1</param>
            /// <returns>The created <see cref="ICoreCollectionSplitterBranch"/> owner token.</returns>
            ICoreOwnerToken<ICoreCollectionSplitterBranch> CreateBranch(LambdaExpression conditionSelector, NCObject p1 = default, object priority = default);

            /// <summary>
            /// Creates a new branch by <see cref="LambdaExpression"/> and key value to compare to.
            /// </summary>
            /// <param name="keySelector">Selector for the value, that should be compared against the <paramref name="expectedKey"/>.</param>
            /// <param name="expectedKey">The expected key value.</param>
            /// <param name="p2">Parameter 2</param>
            /// <param name="priority">Indicates the branch search priority.</param>
            /// <param name="keyEqualityComparer">An <see cref="IEqualityComparer{T}"/> object to perform an equality check between the given key and the key of an item.</param>
            /// <returns>The created <see cref="ICoreCollectionSplitterBranch"/> owner token.</returns>
            ICoreOwnerToken<ICoreCollectionSplitterBranch> CreateBranch(LambdaExpression keySelector, object expectedKey, NCObject p2 = default, object priority = default, object keyEqualityComparer = default);
        }

        /// <summary>
        /// Declares a basic fluent interface for collection branch access.
        /// </summary>
        /// <typeparam name="TClass">The concrete type of data items.</typeparam>
        /// <typeparam name="TInterface">The super type of data items.</typeparam>
        /// <typeparam name="TPriority">The type of of branch search priority.</typeparam>
        public interface ICoreCollectionBranchAccessor<TClass, TInterface, TPriority> where TClass : TInterface
        {
            /// <summary>
            /// Creates a new branch by a <see cref="Expression{TDelegate}"/>.
            /// </summary>
            /// <param name="conditionSelector"><see cref="Expression{TDelegate}"/> for to identifying the condition that matches this branch.</param>
            /// <param name="priority">Indicates the branch search priority.</param>
            /// <param name="p1">Parameter 1</param>
            /// <returns>The created <see cref="ICoreCollectionSplitterBranch{TInterface, TPriority}"/> owner token.</returns>
            ICoreOwnerToken<ICoreCollectionSplitterBranch<TInterface, TPriority>> CreateBranch(Expression<Func<TClass, bool>> conditionSelector, NCObject p1 = default, TPriority priority = default);

            /// <summary>
            /// Creates a new branch by <see cref="Expression{TDelegate}"/> and key value to compare to.
            /// </summary>
            /// <typeparam name="TKey">The type of the expected key value.</typeparam>
            /// <param name="keySelector">Selector for the value, that should be compared against the <paramref name="expectedKey"/>.</param>
            /// <param name="expectedKey">The expected key value.</param>
            /// <param name="p2">Parameter 2</param>
            /// <param name="priority">Indicates the branch search priority.</param>
            /// <param name="keyEqualityComparer">An <see cref="IEqualityComparer{T}"/> object to perform an equality check between the given key and the key of type <typeparamref name="TClass"/>.</param>
            /// <returns>The created <see cref="ICoreCollectionSplitterBranch{TInterface, TPriority}"/> owner token.</returns>
            ICoreOwnerToken<ICoreCollectionSplitterBranch<TInterface, TPriority>> CreateBranch<TKey>(Expression<Func<TClass, TKey>> keySelector, TKey expectedKey, NCObject p2 = default, TPriority priority = default, IEqualityComparer<TKey> keyEqualityComparer = default);
        }

        /// <summary>
        /// Declares a basic fluent interface for collection key branch access.
        /// </summary>
        public interface ICoreCollectionKeyBranchAccessor
        {
            /// <summary>
            /// Returns the value of the current key selector.
            /// </summary>
            /// <param name="item">The item.</param>
            /// <returns>The key value.</returns>
            object GetKey(object item);

            /// <summary>
            /// Tries to return the key branch for <paramref name="key"/>.
            /// </summary>
            /// <param name="key">The key value.</param>
            /// <param name="branch">The desired branch.</param>
            /// <returns>True on success, otherwise false.</returns>
            bool TryGetBranchByKey(object key, [MaybeNullWhen(false)] out ICoreCollectionKeySplitterBranch branch);

            /// <summary>
            /// Tries to return the key branch for <paramref name="item"/>.
            /// </summary>
            /// <param name="item">The item to branch search for.</param>
            /// <param name="branch">The desired branch.</param>
            /// <returns>True on success, otherwise false.</returns>
            bool TryGetBranchByItem(object item, [MaybeNullWhen(false)] out ICoreCollectionKeySplitterBranch branch);

            /// <summary>
            /// Uses a branch to identity an insert position of the new item, or create a new store for it.
            /// </summary>
            /// <param name="key">The targeted key value.</param>
            /// <returns>The created <see cref="ICoreCollectionKeySplitterBranch"/> owner token.</returns>
            ICoreOwnerToken<ICoreCollectionKeySplitterBranch> UseBranchByKey(object key);
        }

        /// <summary>
        /// Declares a basic fluent interface for collection key branch access.
        /// </summary>
        /// <typeparam name="TClass">The concrete type of data items.</typeparam>
        /// <typeparam name="TInterface">The super type of data items.</typeparam>
        /// <typeparam name="TKey">The type of of branch search key.</typeparam>
        public interface ICoreCollectionKeyBranchAccessor<in TClass, TInterface, TKey>
            where TClass : TInterface
        {
            /// <summary>
            /// Returns the value of the current key selector.
            /// </summary>
            /// <param name="item">The item.</param>
            /// <returns>The key value.</returns>
            TKey GetKey(TClass item);

            /// <summary>
            /// Tries to return the key branch for <paramref name="key"/>.
            /// </summary>
            /// <param name="key">The key value.</param>
            /// <param name="branch">The desired branch.</param>
            /// <returns>True on success, otherwise false.</returns>
            bool TryGetBranchByKey(TKey key, [MaybeNullWhen(false)] out ICoreCollectionKeySplitterBranch<TInterface, TKey> branch);

            /// <summary>
            /// Tries to return the key branch for <paramref name="item"/>.
            /// </summary>
            /// <param name="item">The item to branch search for.</param>
            /// <param name="branch">The desired branch.</param>
            /// <returns>True on success, otherwise false.</returns>
            bool TryGetBranchByItem(TClass item, [MaybeNullWhen(false)] out ICoreCollectionKeySplitterBranch<TInterface, TKey> branch);

            /// <summary>
            /// Uses a branch to identity an insert position of the new item, or create a new store for it.
            /// </summary>
            /// <param name="key">The targeted key value.</param>
            /// <returns>The created <see cref="ICoreCollectionKeySplitterBranch{TInterface, TKey}"/> owner token.</returns>
            ICoreOwnerToken<ICoreCollectionKeySplitterBranch<TInterface, TKey>> UseBranchByKey(TKey key);
        }

        #endregion
        #region Fluent: Core Command

        /// <summary>
        /// Declares a fluent interface for the <see cref="ICoreCommand"/> component.
        /// </summary>
        public interface ICoreCommandFactoryInitiator
        {
            /// <summary>
            /// Customizes the factory to be equal in the scope of <paramref name="adapter"/>.
            /// </summary>
            /// <param name="adapter">Custom adapter to wrap the execution progress.</param>
            /// <returns>Successor component.</returns>
            ICoreCommandFactoryCommandTypeSelector WithAdapter(ICoreCommandFactoryAdapter adapter);
        }

        /// <summary>
        /// Declares a fluent interface for the <see cref="ICoreCommand"/> component.
        /// </summary>
        public interface ICoreCommandFactoryCommandTypeSelector
        {
            /// <summary>
            /// Creates a <see cref="ICoreRelayCommand"/> instance.
            /// </summary>
            public ICoreCommandFactoryRelayParameterSelector RelayCommand { get; }
        }

        /// <summary>
        /// Declares a fluent interface for the <see cref="ICoreCommand"/> component.
        /// </summary>
        public interface ICoreCommandFactoryOptionsSelector<out TCommand>
            : ICoreCommandFactorySuccessor<TCommand>
            where TCommand : ICoreCommand
        {
            /// <summary>
            /// Customizes the command factory to use following <paramref name="options"/>.
            /// </summary>
            /// <param name="options">The options to use.</param>
            /// <returns>Successor component.</returns>
            ICoreCommandFactorySuccessor<TCommand> WithOptions(CoreCommandOptions options);
        }

        /// <summary>
        /// Declares a fluent interface for the <see cref="ICoreCommand"/> component.
        /// </summary>
        public interface ICoreCommandFactorySuccessor<out TCommand>
            where TCommand : ICoreCommand
        {
            /// <summary>
            /// Creates the targeted <see cref="ICoreCommand"/>. 
            /// </summary>
            /// <returns>The created <see cref="ICoreCommand"/> instance.</returns>
            /// <exception cref="InvalidOperationException">Unable to create a <see cref="ICoreCommand"/> instance.</exception>
            TCommand Create();
        }

        /// <summary>
        /// Declares a fluent interface for the <see cref="ICoreRelayCommand"/> component.
        /// </summary>
        public interface ICoreCommandFactoryRelayParameterSelector
            : ICoreCommandFactoryRelayExecuteMethodSelector
            , ICoreCommandFactoryRelayExecuteAsyncMethodSelector
        {
            /// <summary>
            /// Overrides the command parameter with an empty instance of type <typeparamref name="TParameter"/>.
            /// </summary>
            /// <typeparam name="TParameter">The command parameter type.</typeparam>
            /// <returns>Successor component.</returns>
            ICoreCommandFactoryRelayExecuteMethodSelector<TParameter> WithParameter<TParameter>();

            /// <summary>
            /// Overrides the command parameter with the result of the <paramref name="getParameter"/> function.
            /// </summary>
            /// <typeparam name="TParameter">The command parameter type.</typeparam>
            /// <param name="getParameter">The method to return an function result.</param>
            /// <returns>Successor component.</returns>
            ICoreCommandFactoryRelayExecuteMethodSelector<TParameter, ICoreStatefulCommand> WithParameter<TParameter>(procCommandParameterOverride<TParameter> getParameter);

            /// <summary>
            /// Overrides the command parameter with the result of the asynchronous <paramref name="getParameter"/> function.
            /// </summary>
            /// <typeparam name="TParameter">The command parameter type.</typeparam>
            /// <param name="getParameter">The asynchronous method to return an operation result.</param>
            /// <returns>Successor component.</returns>
            ICoreCommandFactoryRelayExecuteAsyncMethodSelector<TParameter, ICoreStatefulCommand> WithParameterAsync<TParameter>(procCommandParameterOverrideAsync<TParameter> getParameter);
        }

        /// <summary>
        /// Declares a fluent interface for the <see cref="ICoreRelayCommand"/> component.
        /// </summary>
        public interface ICoreCommandFactoryRelayExecuteMethodSelector
        {
            /// <summary>
            /// Declares the command execution function.
            /// </summary>
            /// <param name="execute"><see cref="OnExecute()"/> implementation.</param>
            /// <returns>Successor component.</returns>
            ICoreCommandFactoryRelayCanExecuteMethodSelector Execute(procCommandExecute execute);
        }

        /// <summary>
        /// Declares a fluent interface for the <see cref="ICoreRelayCommand"/> component.
        /// </summary>
        public interface ICoreCommandFactoryRelayExecuteAsyncMethodSelector
        {
            /// <summary>
            /// Declares the asynchronous command execution function.
            /// </summary>
            /// <param name="execute"><see cref="OnExecuteAsync()"/> implementation.</param>
            /// <returns>Successor component.</returns>
            ICoreCommandFactoryRelayCanExecuteAsyncMethodSelector ExecuteAsync(procCommandExecuteAsync execute);
        }

        /// <summary>
        /// Declares a fluent interface for the <see cref="ICoreRelayCommand"/> component.
        /// </summary>
        public interface ICoreCommandFactoryRelayCanExecuteMethodSelector
            : ICoreCommandFactoryOptionsSelector<ICoreStatefulCommand>
            , ICoreCommandFactorySuccessor<ICoreStatefulCommand>
        {
            /// <summary>
            /// Declares the command check function without argument.
            /// </summary>
            /// <param name="canExecute"><see cref="OnCanExecute()"/> implementation.</param>
            /// <returns>Successor component.</returns>
            ICoreCommandFactoryOptionsSelector<ICoreStatefulCommand> CanExecute(procCommandCanExecute1 canExecute);

            /// <summary>
            ///  Declares the command check function with the <see cref="ICoreCommand.Options"/> argument.
            /// </summary>
            /// <param name="canExecute"><see cref="OnCanExecute(CoreCommandFlags)"/> implementation.</param>
            /// <returns>Successor component.</returns>
            ICoreCommandFactoryOptionsSelector<ICoreStatefulCommand> CanExecute(procCommandCanExecute2 canExecute);
        }

        /// <summary>
        /// Declares a fluent interface for the <see cref="ICoreRelayCommand"/> component.
        /// </summary>
        public interface ICoreCommandFactoryRelayCanExecuteAsyncMethodSelector
            : ICoreCommandFactoryOptionsSelector<ICoreStatefulCommand>
            , ICoreCommandFactorySuccessor<ICoreStatefulCommand>
        {
            /// <summary>
            /// Declares the asynchronous command check function without argument.
            /// </summary>
            /// <param name="canExecute"><see cref="OnCanExecuteAsync()"/> implementation.</param>
            /// <returns>Successor component.</returns>
            ICoreCommandFactoryOptionsSelector<ICoreStatefulCommand> CanExecuteAsync(procCommandCanExecute1Async canExecute);

            /// <summary>
            /// Declares the command check function with the <see cref="ICoreCommand.Options"/> argument.
            /// </summary>
            /// <param name="canExecute"><see cref="OnCanExecuteAsync(CoreCommandFlags)"/> implementation.</param>
            /// <returns>Successor component.</returns>
            ICoreCommandFactoryOptionsSelector<ICoreStatefulCommand> CanExecuteAsync(procCommandCanExecute2Async canExecute);
        }

        /// <summary>
        /// Declares a fluent interface for the <see cref="ICoreRelayCommand"/> component.
        /// </summary>
        public interface ICoreCommandFactoryRelayExecuteMethodSelector<out TParameter, out TCommand>
            where TCommand : ICoreCommand
        {
            /// <summary>
            /// Declares the command execution function with the <see cref="ICoreCommand.Options"/> argument.
            /// </summary>
            /// <param name="execute"><see cref="OnExecute(CoreCommandFlags)"/> implementation.</param>
            /// <returns>Successor component.</returns>
            ICoreCommandFactoryRelayCanExecuteMethodSelector<TParameter, TCommand> Execute(procCommandExecute<TParameter> execute);
        }

        /// <summary>
        /// Declares a fluent interface for the <see cref="ICoreRelayCommand"/> component.
        /// </summary>
        public interface ICoreCommandFactoryRelayExecuteAsyncMethodSelector<out TParameter, out TCommand>
            where TCommand : ICoreCommand
        {
            /// <summary>
            /// Declares the asynchronous command execution function with the <see cref="ICoreCommand.Options"/> argument.
            /// </summary>
            /// <param name="execute"><see cref="OnExecuteAsync(CoreCommandFlags)"/> implementation.</param>
            /// <returns>Successor component.</returns>
            ICoreCommandFactoryRelayCanExecuteAsyncMethodSelector<TParameter, TCommand> ExecuteAsync(procCommandExecuteAsync<TParameter> execute);
        }

        /// <summary>
        /// Declares a fluent interface for the <see cref="ICoreRelayCommand"/> component.
        /// </summary>
        public interface ICoreCommandFactoryRelayCanExecuteMethodSelector<out TParameter, out TCommand>
            : ICoreCommandFactoryOptionsSelector<TCommand>
            , ICoreCommandFactorySuccessor<TCommand>
            where TCommand : ICoreCommand
        {
            /// <summary>
            /// Declares the command check function with the <see cref="ICoreCommand.Options"/> argument.
            /// </summary>
            /// <param name="canExecute"><see cref="OnCanExecute()"/> implementation.</param>
            /// <returns>Successor component.</returns>
            ICoreCommandFactoryOptionsSelector<TCommand> CanExecute(procCommandCanExecute1<TParameter> canExecute);

            /// <summary>
            /// Declares the command check function with the <see cref="CoreCommandFlags"/> argument.
            /// </summary>
            /// <param name="canExecute"><see cref="OnCanExecute(CoreCommandFlags)"/> implementation.</param>
            /// <returns>Successor component.</returns>
            ICoreCommandFactoryOptionsSelector<TCommand> CanExecute(procCommandCanExecute2<TParameter> canExecute);
        }

        /// <summary>
        /// Declares a fluent interface for the <see cref="ICoreRelayCommand"/> component.
        /// </summary>
        public interface ICoreCommandFactoryRelayCanExecuteAsyncMethodSelector<out TParameter, out TCommand>
            : ICoreCommandFactoryOptionsSelector<TCommand>
            , ICoreCommandFactorySuccessor<TCommand>
            where TCommand : ICoreCommand
        {
            /// <summary>
            /// Declares the asynchronous command check function with the <see cref="ICoreCommand.Options"/> argument.
            /// </summary>
            /// <param name="canExecute"><see cref="OnCanExecuteAsync()"/> implementation.</param>
            /// <returns>Successor component.</returns>
            ICoreCommandFactoryOptionsSelector<TCommand> CanExecuteAsync(procCommandCanExecute1Async<TParameter> canExecute);

            /// <summary>
            /// Declares the asynchronous command check function with the <see cref="CoreCommandFlags"/> argument.
            /// </summary>
            /// <param name="canExecute"><see cref="OnCanExecuteAsync(CoreCommandFlags)"/> implementation.</param>
            /// <returns>Successor component.</returns>
            ICoreCommandFactoryOptionsSelector<TCommand> CanExecuteAsync(procCommandCanExecute2Async<TParameter> canExecute);
        }

        #endregion
        #region Fluent: Core Bootstrapping module

        /// <summary>
        /// Declares a fluent interface with several bootstrapping extension methods to a core framework bootstrapper.
        /// </summary>
        public interface ICoreBootstrapperDependencyInitiator
        {
            /// <summary>
            /// Starts an ordering declaration for registration steps. The returned selector takes
            /// the Before and After constraints for these steps. Register and initialize steps use
            /// separate overloads, so one call cannot mix the two kinds. A call with no arguments
            /// matches both params overloads, so pass at least one step or a typed array.
            /// </summary>
            ICoreBootstrapperDependencyStepSelector<ICoreIOCRegisterStep> Call(params ICoreIOCRegisterStep[] steps);

            /// <summary>
            /// Same as the registration overload, but for initialize steps. The selector it returns
            /// is typed to ICoreIOCInitializeStep, so later constraints can name only initialize
            /// steps.
            /// </summary>
            ICoreBootstrapperDependencyStepSelector<ICoreIOCInitializeStep> Call(params ICoreIOCInitializeStep[] steps);

            /// <summary>
            /// Takes the given registration steps out of the bootstrapping sequence. Because this
            /// is a params array, an empty call is legal and names nothing.
            /// </summary>
            void Skip(params ICoreIOCRegisterStep[] steps);

            /// <summary>
            /// Names the steps to skip through selectors on another module of type TOtherModule.
            /// The constraint limits TOtherModule to reference types.
            /// </summary>
            void Skip<TOtherModule>(params Func<TOtherModule, ICoreIOCRegisterStep>[] steps) where TOtherModule : class;

            /// <summary>
            /// Takes the given initialize steps out of the sequence, like the registration
            /// overload.
            /// </summary>
            void Skip(params ICoreIOCInitializeStep[] steps);

            /// <summary>
            /// Selector form for initialize steps that belong to another module of type
            /// TOtherModule.
            /// </summary>
            void Skip<TOtherModule>(params Func<TOtherModule, ICoreIOCInitializeStep>[] steps) where TOtherModule : class;

            /// <summary>
            /// Delegate-based form of Call. A method group argument may bind to this overload
            /// rather than to the step overloads, so check which one is chosen when changing
            /// arguments.
            /// </summary>
            [Obsolete("Will be removed in a future release.")]
            ICoreBootstrapperDependencyMethodSelector<procBootstrapperRegister> Call(params procBootstrapperRegister[] methods);

            /// <summary>
            /// Delegate-based form for initialize methods. It returns the method selector, not the
            /// step selector.
            /// </summary>
            [Obsolete("Will be removed in a future release.")]
            ICoreBootstrapperDependencyMethodSelector<procBootstrapperInitialize> Call(params procBootstrapperInitialize[] methods);

            /// <summary>
            /// Delegate-based Skip for registration methods.
            /// </summary>
            [Obsolete("Will be removed in a future release.")]
            void Skip(params procBootstrapperRegister[] methods);

            /// <summary>
            /// Delegate-based Skip that selects registration methods from another module.
            /// </summary>
            [Obsolete("Will be removed in a future release.")]
            void Skip<TOtherModule>(params Func<TOtherModule, procBootstrapperRegister>[] methods) where TOtherModule : class;

            /// <summary>
            /// Delegate-based Skip for initialize methods.
            /// </summary>
            [Obsolete("Will be removed in a future release.")]
            void Skip(params procBootstrapperInitialize[] methods);

            /// <summary>
            /// Delegate-based Skip that selects initialize methods from another module.
            /// </summary>
            [Obsolete("Will be removed in a future release.")]
            void Skip<TOtherModule>(params Func<TOtherModule, procBootstrapperInitialize>[] methods) where TOtherModule : class;
        }

        /// <summary>
        /// Declares a fluent interface with several bootstrapping extension methods to a core framework bootstrapper.
        /// </summary>
        /// <typeparam name="TStep">Type type of the step/method.</typeparam>
        public interface ICoreBootstrapperDependencyStepSelector<in TStep>
            where TStep : class, ICoreIOCConfigureStep
        {
            /// <summary>
            /// Each constraint returns the same selector type, so Before and After calls can be
            /// chained. TStep is contravariant and must be a class implementing
            /// ICoreIOCConfigureStep.
            /// </summary>
            ICoreBootstrapperDependencyStepSelector<TStep> Before(params TStep[] steps);
            /// <summary>
            /// Selects the steps through an instance of another module of type TOtherModule, rather
            /// than passing step objects directly.
            /// </summary>
            ICoreBootstrapperDependencyStepSelector<TStep> Before<TOtherModule>(params Func<TOtherModule, TStep>[] steps) where TOtherModule : class;
            /// <summary>
            /// Optional counterpart of the module-based Before, for a module of type TOtherModule.
            /// </summary>
            ICoreBootstrapperDependencyStepSelector<TStep> BeforeOptional<TOtherModule>(params Func<TOtherModule, TStep>[] steps) where TOtherModule : class;
            /// <summary>
            /// Opposite direction to Before. Chained calls let one step carry both kinds of
            /// constraint.
            /// </summary>
            ICoreBootstrapperDependencyStepSelector<TStep> After(params TStep[] steps);
            /// <summary>
            /// Module-based After, with steps selected from a TOtherModule instance.
            /// </summary>
            ICoreBootstrapperDependencyStepSelector<TStep> After<TOtherModule>(params Func<TOtherModule, TStep>[] steps) where TOtherModule : class;
            /// <summary>
            /// Optional counterpart of the module-based After.
            /// </summary>
            ICoreBootstrapperDependencyStepSelector<TStep> AfterOptional<TOtherModule>(params Func<TOtherModule, TStep>[] steps) where TOtherModule : class;
        }

        /// <summary>
        /// Declares a fluent interface with several bootstrapping extension methods to a core framework bootstrapper.
        /// </summary>
        /// <typeparam name="TMethod">Type type of the step/method.</typeparam>
        [Obsolete("Will be removed in a future release.")]
        public interface ICoreBootstrapperDependencyMethodSelector<in TMethod>
            where TMethod : Delegate
        {
            /// <summary>
            /// Delegate-typed counterpart of the step selector. TMethod must be a Delegate type.
            /// </summary>
            [Obsolete("Will be removed in a future release.")]
            ICoreBootstrapperDependencyMethodSelector<TMethod> Before(params TMethod[] methods);

            /// <summary>
            /// Module-based Before for delegate methods selected from TOtherModule.
            /// </summary>
            [Obsolete("Will be removed in a future release.")]
            ICoreBootstrapperDependencyMethodSelector<TMethod> Before<TOtherModule>(params Func<TOtherModule, TMethod>[] methods) where TOtherModule : class;

            /// <summary>
            /// Optional module-based Before for delegate methods.
            /// </summary>
            [Obsolete("Will be removed in a future release.")]
            ICoreBootstrapperDependencyMethodSelector<TMethod> BeforeOptional<TOtherModule>(params Func<TOtherModule, TMethod>[] methods) where TOtherModule : class;

            /// <summary>
            /// Delegate-typed After. It returns the same selector so calls can be chained.
            /// </summary>
            [Obsolete("Will be removed in a future release.")]
            ICoreBootstrapperDependencyMethodSelector<TMethod> After(params TMethod[] methods);

            /// <summary>
            /// Module-based After for delegate methods selected from TOtherModule.
            /// </summary>
            [Obsolete("Will be removed in a future release.")]
            ICoreBootstrapperDependencyMethodSelector<TMethod> After<TOtherModule>(params Func<TOtherModule, TMethod>[] methods) where TOtherModule : class;

            /// <summary>
            /// Optional module-based After for delegate methods.
            /// </summary>
            [Obsolete("Will be removed in a future release.")]
            ICoreBootstrapperDependencyMethodSelector<TMethod> AfterOptional<TOtherModule>(params Func<TOtherModule, TMethod>[] methods) where TOtherModule : class;
        }

        /// <summary>
        /// Declares a fluent interface with several bootstrapping extension methods to a core framework bootstrapper.
        /// </summary>
        public interface ICoreBootstrapperStartupInitiator
        {
            /// <summary>
            /// Calls a registration method to perform IoC setup.
            /// </summary>
            ICoreBootstrapperStartupRegistrySelector Startup();
        }

        /// <summary>
        /// Declares a fluent interface with several bootstrapping extension methods to a core framework bootstrapper.
        /// </summary>
        public interface ICoreBootstrapperStartupRegistrySelector
        {
            /// <summary>
            /// Calls a registration method to perform IoC setup.
            /// </summary>
            /// <param name="registry">Specify a registry with type mappings.</param>
            /// <returns>ICoreOwnerToken value of the startup operations.</returns>
            ICoreBootstrapperStartupFactorySelector Register(ICoreIOCRegistry registry);

            /// <summary>
            /// Calls a registration method to perform IoC setup.
            /// </summary>
            /// <param name="registry">Specify a registry with type mappings.</param>
            /// <returns>ICoreOwnerToken value of the startup operations.</returns>
            ICoreBootstrapperStartupFactorySelector<TBuilder> Register<TBuilder>(ICoreIOCRegistry registry, TBuilder builder);
        }

        /// <summary>
        /// Declares a fluent interface with several bootstrapping extension methods to a core framework bootstrapper.
        /// </summary>
        public interface ICoreBootstrapperStartupFactorySelector
        {
            /// <summary>
            /// Calls a registration method to perform IoC setup.
            /// </summary>
            /// <param name="factory">Specify an IoC factory</param>
            /// <returns>ICoreOwnerToken value of the startup operations.</returns>
            ICoreOwnerToken Init(ICoreIOCFactory factory);

            /// <summary>
            /// Calls a registration method to perform IoC setup.
            /// </summary>
            /// <param name="factory">Specify an IoC factory</param>
            /// <param name="instance">Specify the host instance</param>
            /// <returns>ICoreOwnerToken value of the startup operations.</returns>
            ICoreOwnerToken<TInstance> Init<TInstance>(ICoreIOCFactory factory, TInstance instance);
        }

        /// <summary>
        /// Declares a fluent interface with several bootstrapping extension methods to a core framework bootstrapper.
        /// </summary>
        public interface ICoreBootstrapperStartupFactorySelector<out TBuilder>
        {
            /// <summary>
            /// Calls a registration method to perform IoC setup.
            /// </summary>
            /// <param name="buildHost">Builds the host from the builder</param>
            /// <param name="createFactory">Creates an IoC factory from the host</param>
            /// <returns>ICoreOwnerToken value of the startup operations.</returns>
            ICoreOwnerToken<THost> Init<THost>(Func<TBuilder, THost> buildHost, Func<THost, ICoreIOCFactory> createFactory, NCObject p2 = default, bool tryDisposeHost = true);
        }

        /// <summary>
        /// Declares a fluent interface with several bootstrapping extension methods to a core framework bootstrapper.
        /// </summary>
        [Obsolete("Will be removed in a future release.")]
        public interface ICoreBootstrapperModuleMethodsDetector
        {
            /// <summary>
            /// The flags choose which member visibilities are searched. With the defaults only
            /// public methods are returned, and internal and private methods must be requested
            /// explicitly.
            /// </summary>
            IEnumerable<procBootstrapperRegister> RegisterMethods(NCObject p0 = default, bool publicMethods = true, bool internalMethods = false, bool privateMethods = false);

            /// <summary>
            /// Same visibility flags and defaults as RegisterMethods, but yields initialize
            /// methods.
            /// </summary>
            IEnumerable<procBootstrapperInitialize> InitializeMethods(NCObject p0 = default, bool publicMethods = true, bool internalMethods = false, bool privateMethods = false);
        }

        #endregion
        #region Fluent: Core Dispatcher Signal Dispatcher

        /// <summary>
        /// Declares a fluent interface with several factory creation extension
        /// methods to perform prioritized signal creation and dispatching on
        /// a <see cref="ICoreDispatcher"/>.
        /// </summary>
        public interface ICoreDispatcherSignalDispatcherInitiator
        {
            /// <summary>
            /// Creates a new <see cref="ICoreDispatcherSignal"/> instance to perform a prioritized dispatching on <see cref="ICoreAsyncDispatcher"/>.
            /// </summary>
            ICoreDispatcherSignalFactoryActionSelector CreateSignal();

            /// <summary>
            /// Creates a new <see cref="ICoreDispatcherSignal{TInstance}"/> instance to perform a prioritized dispatching on <see cref="ICoreAsyncDispatcher"/>.
            /// </summary>
            ICoreDispatcherSignalFactoryActionSelector<TInstance> CreateSignalFactory<TInstance>()
                where TInstance : class;
        }

        /// <summary>
        /// Declares a fluent interface with several factory creation extension
        /// methods to perform prioritized signal creation and dispatching on
        /// a <see cref="ICoreDispatcher"/>.
        /// </summary>
        /// <typeparam name="TPriority">Type type of dispatching priority.</typeparam>
        public interface ICoreDispatcherSignalDispatcherInitiator<in TPriority>
            : ICoreDispatcherSignalDispatcherInitiator
        {
            /// <summary>
            /// Creates a new <see cref="ICoreDispatcherSignal"/> instance to perform a prioritized dispatching on <see cref="ICoreAsyncDispatcher"/>.
            /// </summary>
            ICoreDispatcherSignalFactoryActionSelector CreateSignal(TPriority priority);

            /// <summary>
            /// Creates a new <see cref="ICoreDispatcherSignal{TInstance}"/> instance to perform a prioritized dispatching on <see cref="ICoreAsyncDispatcher"/>.
            /// </summary>
            ICoreDispatcherSignalFactoryActionSelector<TInstance> CreateSignalFactory<TInstance>(TPriority priority)
                where TInstance : class;

            /// <summary>
            /// Creates a new <see cref="ICoreDispatcherSignal{TInstance}"/> instance to perform a prioritized dispatching on <see cref="ICoreAsyncDispatcher"/>.
            /// </summary>
            ICoreDispatcherSignalFactoryActionSelector<TInstance> CreateSignalFactory<TInstance>(Func<TInstance, TPriority> prioritySelector)
                where TInstance : class;
        }

        #endregion
    }
    #endregion

    #endregion NULL END
