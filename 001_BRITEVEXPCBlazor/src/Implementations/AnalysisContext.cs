/*
 * Mutable holder for an analysis id and a session id with their byte-array timestamps; all start
 * empty rather than null.
 */
using System;

namespace BRITEVEX.PC.Blazor.Implementations
{
    public class AnalysisContext
    {
        public Guid AnalysisId { get; set; } = Guid.Empty;
        public byte[] Timestamp { get; set; } = [];
        public Guid SessionId { get; set; } = Guid.Empty;
        public byte[] SessionTimestamp { get; set; } = [];
    }
}
