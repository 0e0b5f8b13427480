/*
 * Creates stream segments, with or without a base stream range, and wrapper streams around a base
 * stream, each taking tri-state read and write flags.
 */
namespace quatelor.Framework.Components;

using quatelor.Framework.Models;

public interface ICoreStreamFactory
{
    (bool AllowReading, bool AllowWriting) GetEffectiveStreamSegmentAccess(Enums.eCoreTriState canRead, Enums.eCoreTriState canWrite);
    /// <summary>
    /// Read and write access default to eCoreTriState.UseDefault. GetEffectiveStreamSegmentAccess
    /// and GetEffectiveStreamWrapperAccess turn such tri-state pairs into plain allow-read and
    /// allow-write flags.
    /// </summary>
    ICoreStreamSegment CreateSegment(Stream baseStream, long offset, long length, NCObject? p3 = null, Enums.eCoreTriState canRead = Enums.eCoreTriState.UseDefault, Enums.eCoreTriState canWrite = Enums.eCoreTriState.UseDefault);
    ICoreStreamSegment CreateSegment(NCObject? p0 = null, Enums.eCoreTriState canRead = Enums.eCoreTriState.UseDefault, Enums.eCoreTriState canWrite = Enums.eCoreTriState.UseDefault);
    (bool AllowReading, bool AllowWriting) GetEffectiveStreamWrapperAccess(Enums.eCoreTriState canRead, Enums.eCoreTriState canWrite);
    Stream CreateWrapper(Stream baseStream, NCObject? p1 = null, Enums.eCoreTriState canRead = Enums.eCoreTriState.UseDefault, Enums.eCoreTriState canWrite = Enums.eCoreTriState.UseDefault);
}
