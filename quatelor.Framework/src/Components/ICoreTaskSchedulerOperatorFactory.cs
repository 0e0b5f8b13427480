/*
 * Builds a task scheduler operator for a given eCoreTaskSchedulerOperatorMode and adapter, and
 * returns it inside an ICoreOwnerToken.
 */
using quatelor.Framework.Enums;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
    public interface ICoreTaskSchedulerOperatorFactory
    {
		ICoreOwnerToken<ICoreTaskSchedulerOperator> CreateOperator(eCoreTaskSchedulerOperatorMode mode, ICoreTaskSchedulerOperatorAdapter adapter);
	}
}
