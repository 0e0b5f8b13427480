/*
 * Contract for copying into a target of type TTarget; TTarget is contravariant, so broader target
 * types fit.
 */
namespace quatelor.Framework.MemberTemplates;

public interface ICoreCopyTo<in TTarget> {
   void CopyTo( TTarget target );
}
