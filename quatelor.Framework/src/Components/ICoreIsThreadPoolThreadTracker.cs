/*
 * Tracks owner objects through Enter and Exit calls, queried with Contains.
 */
namespace quatelor.Framework.Components;

public interface ICoreIsThreadPoolThreadTracker
{
	void Enter(object owner);
	void Exit(object owner);
	bool Contains(object owner);
}
