/*
 * A byte-sized flag set where REINDEX is bit 0 and NONE means no bits are set.
 */
using System;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    [Flags]
    public enum RefreshFlags : byte
    {
        NONE = 0x00,
        REINDEX = 0x01,
    }
}
